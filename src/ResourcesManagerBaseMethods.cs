/*
 * Static helpers that wrap one business component's Add, Update or Delete in its own transaction,
 * committing when every step succeeded and rolling back otherwise. The two-argument forms first
 * call Inquire on a main component and act on the child only when that succeeds and finds data.
 * The add form also copies the main record's EmployeeID into the child's Employee.EmployeeID
 * before adding it.
 */
using System;
using Welririx.CRM;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public struct ResourcesManagerBaseMethods
    {
        /// <summary>
        /// Example: if Inquire on boMain reports no data found, the child is neither changed nor
        /// added, and that Inquire result is returned.
        /// </summary>
        public static Result AddTransaction(IComponent boMain, IComponent boChild)
        {
            Result result = boMain.Inquire();
            if (result.IsSuccess && (!result.IsNoDataFound))
            {
                boChild.SetProperty("Employee.EmployeeID", boMain.GetProperty("EmployeeID"));
                result += AddTransaction(boChild);
            }
            return result;
        }

        public static Result UpdateTransaction(IComponent boMain, IComponent boChild)
        {
            Result result = boMain.Inquire();
            if (result.IsSuccess && (!result.IsNoDataFound))
            {
                result += UpdateTransaction(boChild);
            }
            return result;
        }

        public static Result DeleteTransaction(IComponent boMain, IComponent boChild)
        {
            Result result = boMain.Inquire();
            if (result.IsSuccess && (!result.IsNoDataFound))
            {
                result += DeleteTransaction(boChild);
            }
            return result;
        }
        public static Result AddTransaction(IComponent boItem)
        {
            // A failed BeginTransaction skips Add but still leads to RollBackTransaction. Each
            // step's Result is combined with +=, so the caller sees every failure.
            Result result = boItem.BeginTransaction();
            if (result.IsSuccess)
            {
                result += boItem.Add();
            }
            if (result.IsSuccess)
            {
                result += boItem.CommitTransaction();
            }
            else
            {
                result += boItem.RollBackTransaction();
            }
            return result;
        }

        public static Result UpdateTransaction(IComponent boItem)
        {
            Result result = boItem.BeginTransaction();
            if (result.IsSuccess)
            {
                result += boItem.Update();
            }
            if (result.IsSuccess)
            {
                result += boItem.CommitTransaction();
            }
            else
            {
                result += boItem.RollBackTransaction();
            }
            return result;
        }

        /// <summary>
        /// Like the one-argument form, but an exception thrown by Update is shown in an error box
        /// on the page and turned into a Result with code -1 and Error severity. The rollback
        /// branch then runs instead of the exception escaping.
        /// </summary>
        public static Result UpdateTransaction(VisualContext VContext, IComponent boItem)
        {
            Result result = boItem.BeginTransaction();
            if (result.IsSuccess)
            {
                try
                {
                    result += boItem.Update();
                }
                catch (Exception ex)
                {
                    VisualApplet.OpenErrorBox(ex, VContext.Page);
                    result += new Result(-1, ResultSeverity.Error, ex.Message);
                }
            }
            if (result.IsSuccess)
            {
                result += boItem.CommitTransaction();
            }
            else
            {
                result += boItem.RollBackTransaction();
            }
            return result;
        }

        /// <summary>
        /// Delete follows the same order: begin, act, then commit or roll back.
        /// </summary>
        public static Result DeleteTransaction(IComponent boItem)
        {
            Result result = boItem.BeginTransaction();
            if (result.IsSuccess)
            {
                result += boItem.Delete();
            }
            if (result.IsSuccess)
            {
                result += boItem.CommitTransaction();
            }
            else
            {
                result += boItem.RollBackTransaction();
            }
            return result;
        }


    }

    
}
