// The Resources Manager's own manager links: a record saying that a supervisor (the owning
// Manager) keeps a resource or a piece of work in his list. Loanable links also hold the
// CurrentManager, the supervisor who holds the resource now (a loan changes it, a revoke or a
// return sets it back to the Manager). Links live in the in-memory store like every business
// component; keys are given from 3 up. Each link collection declares its own Manager filter: the
// collection base filters by the properties declared on the concrete collection class.
using System;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public abstract class ManagerLinkBase : BusinessComponent
    {
        /// <summary>The supervisor who keeps the resource or the work in his list.</summary>
        public IEmployee Manager { get; set; }

        /// <summary>
        /// Loads the first link that the query accepts. Paths start with the class name
        /// ("EmployeeManager.Manager.EmployeeID"); no match gives NoDataFound and IsLoaded false.
        /// </summary>
        public virtual Result Load(DBOperativeCollection operatives)
        {
            foreach (Row row in Store.Rows(GetType()))
            {
                BusinessComponent candidate = (BusinessComponent)Activator.CreateInstance(GetType());
                candidate.FromRow(row);
                if (operatives == null || operatives.Matches(path => candidate.GetProperty(path.Substring(path.IndexOf('.') + 1))))
                {
                    FromRow(row);
                    IsLoaded = true;
                    return Result.Success;
                }
            }
            IsLoaded = false;
            return Result.NoDataFound;
        }

        /// <summary>Loads the link matching the key, or else the properties the caller set.</summary>
        public override Result Load()
        {
            Result result = base.Load();
            if (result.IsNoDataFound) IsLoaded = false;
            return result;
        }

        /// <summary>Back to a new link: no key, fresh sub-components, empty values.</summary>
        public virtual void Clear()
        {
            object fresh = Activator.CreateInstance(GetType());
            foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
                    p.SetValue(this, p.GetValue(fresh, null), null);
            }
            Key = 0;
            IsLoaded = false;
        }
    }

    /// <summary>A link whose resource can be lent: a new link is held by its owner.</summary>
    public abstract class LoanableManagerLinkBase : ManagerLinkBase
    {
        /// <summary>The supervisor who holds the resource now.</summary>
        public IEmployee CurrentManager { get; set; }

        public override Result Add()
        {
            if (CurrentManager.EmployeeID.Trim().Length == 0)
                CurrentManager.EmployeeID = Manager.EmployeeID;
            return base.Add();
        }
    }
}
