// Stand-in for the maker's Welririx.Resources time records: an employee's leave and other
// (non-work-order) time, and their collections.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
    /// <summary>The fields leave and other time have.</summary>
    public interface IEmployeeTime : IComponent
    {
        int CostKey { get; set; }
        IEmployee Employee { get; }
        IJobClassification JobClassification { get; }
        decimal Rate { get; set; }
        string Comments { get; set; }
        IBudgetNumber DestBudgetNumber { get; }
        IBudgetNumber SourceBudgetNumber { get; }
        Result AddCost();
        Result UpdateCost();
    }

    /// <summary>Time an employee spent off work orders (key CostKey).</summary>
    public abstract class EmployeeTime : ChargeRecord
    {
        public IEmployee Employee { get; set; }
        public IJobClassification JobClassification { get; set; }
        public IBudgetNumber DestBudgetNumber { get; set; }
        public IBudgetNumber SourceBudgetNumber { get; set; }
    }

    public interface IEmployeeLeave : IEmployeeTime
    {
        DateTime LeaveDateTime { get; set; }
        DateTime LeaveDateTimeEnd { get; set; }
        double LeaveHours { get; set; }
        ILeaveType LeaveType { get; }
        Result Load(DBOperativeCollection operatives);
    }

    public interface IEmployeeLeaveCollection : IComponentCollection
    {
        string Employee { get; set; }
        new Result Clear();
    }

    /// <summary>Leave taken by an employee.</summary>
    public class EmployeeLeave : EmployeeTime, IEmployeeLeave
    {
        public DateTime LeaveDateTime { get; set; }
        public DateTime LeaveDateTimeEnd { get; set; }
        public double LeaveHours { get; set; }
        public ILeaveType LeaveType { get; set; }

        internal override DateTime ChargeFrom { get { return LeaveDateTime; } }
        internal override DateTime ChargeTo { get { return LeaveDateTimeEnd; } }

        /// <summary>Loads the first stored leave that the query matches; NoDataFound when none does.</summary>
        public Result Load(DBOperativeCollection operatives)
        {
            var found = new EmployeeLeaveCollection();
            found.Load(operatives);
            if (found.Count == 0) return Result.NoDataFound;
            CostKey = ((EmployeeLeave)found[0]).CostKey;
            return Load();
        }
    }

    public class EmployeeLeaveCollection : StoredCollection<EmployeeLeave>, IEmployeeLeaveCollection
    {
        public string Employee { get; set; }
    }

    public interface IEmployeeOther : IEmployeeTime
    {
        DateTime ChargeDateTime { get; set; }
        DateTime ChargeDateTimeEnd { get; set; }
        double WorkHours { get; set; }
        IPayType PayType { get; }
        ILaborType LaborType { get; }
    }

    public interface IEmployeeOtherCollection : IComponentCollection
    {
        string Employee { get; set; }
        new Result Clear();
    }

    /// <summary>Other time of an employee, such as training or meetings.</summary>
    public class EmployeeOther : EmployeeTime, IEmployeeOther
    {
        public DateTime ChargeDateTime { get; set; }
        public DateTime ChargeDateTimeEnd { get; set; }
        public double WorkHours { get; set; }
        public IPayType PayType { get; set; }
        public ILaborType LaborType { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
        internal override DateTime ChargeTo { get { return ChargeDateTimeEnd; } }
    }

    public class EmployeeOtherCollection : StoredCollection<EmployeeOther>, IEmployeeOtherCollection
    {
        public string Employee { get; set; }
    }
}
