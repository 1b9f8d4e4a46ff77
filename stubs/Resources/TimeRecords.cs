// Stand-in for the maker's Welririx.Resources time records: an employee's leave and other
// (non-work-order) time, and their collections.
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Resources
{
    public interface IEmployeeLeave : IComponent
    {
        int CostKey { get; set; }
        IEmployee Employee { get; }
        DateTime LeaveDateTime { get; set; }
        DateTime LeaveDateTimeEnd { get; set; }
        double LeaveHours { get; set; }
        ILeaveType LeaveType { get; }
        IJobClassification JobClassification { get; }
        decimal Rate { get; set; }
        string Comments { get; set; }
        IBudgetNumber DestBudgetNumber { get; }
        IBudgetNumber SourceBudgetNumber { get; }
        Result Load(DBOperativeCollection operatives);
        Result AddCost();
        Result UpdateCost();
    }

    public interface IEmployeeLeaveCollection : IComponentCollection
    {
        string Employee { get; set; }
        new Result Clear();
    }

    /// <summary>Leave taken by an employee (key CostKey).</summary>
    public class EmployeeLeave : ChargeRecord, IEmployeeLeave
    {
        public IEmployee Employee { get; set; }
        public DateTime LeaveDateTime { get; set; }
        public DateTime LeaveDateTimeEnd { get; set; }
        public double LeaveHours { get; set; }
        public ILeaveType LeaveType { get; set; }
        public IJobClassification JobClassification { get; set; }
        public IBudgetNumber DestBudgetNumber { get; set; }
        public IBudgetNumber SourceBudgetNumber { get; set; }

        internal override DateTime ChargeFrom { get { return LeaveDateTime; } }
        internal override DateTime ChargeTo { get { return LeaveDateTimeEnd; } }
        internal override string UsageType { get { return "Leave"; } }
        internal override string Prefix { get { return "E"; } }
        internal override string Item { get { return Employee.EmployeeID; } }
        internal override string ItemDescription { get { return LeaveType.Code; } }
        internal override double Usage { get { return LeaveHours; } }
        internal override string Units { get { return "hours"; } }
    }

    public class EmployeeLeaveCollection : StoredCollection<EmployeeLeave>, IEmployeeLeaveCollection
    {
        public string Employee { get; set; }
    }

    public interface IEmployeeOther : IComponent
    {
        int CostKey { get; set; }
        IEmployee Employee { get; }
        DateTime ChargeDateTime { get; set; }
        DateTime ChargeDateTimeEnd { get; set; }
        double WorkHours { get; set; }
        IPayType PayType { get; }
        ILaborType LaborType { get; }
        IJobClassification JobClassification { get; }
        decimal Rate { get; set; }
        string Comments { get; set; }
        IBudgetNumber DestBudgetNumber { get; }
        IBudgetNumber SourceBudgetNumber { get; }
        Result AddCost();
        Result UpdateCost();
    }

    public interface IEmployeeOtherCollection : IComponentCollection
    {
        string Employee { get; set; }
        new Result Clear();
    }

    /// <summary>Other time of an employee, such as training or meetings (key CostKey).</summary>
    public class EmployeeOther : ChargeRecord, IEmployeeOther
    {
        public IEmployee Employee { get; set; }
        public DateTime ChargeDateTime { get; set; }
        public DateTime ChargeDateTimeEnd { get; set; }
        public double WorkHours { get; set; }
        public IPayType PayType { get; set; }
        public ILaborType LaborType { get; set; }
        public IJobClassification JobClassification { get; set; }
        public IBudgetNumber DestBudgetNumber { get; set; }
        public IBudgetNumber SourceBudgetNumber { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
        internal override DateTime ChargeTo { get { return ChargeDateTimeEnd; } }
        internal override string UsageType { get { return "Other"; } }
        internal override string Prefix { get { return "O"; } }
        internal override string Item { get { return Employee.EmployeeID; } }
        internal override string ItemDescription { get { return LaborType.Code; } }
        internal override double Usage { get { return WorkHours; } }
        internal override string Units { get { return "hours"; } }
    }

    public class EmployeeOtherCollection : StoredCollection<EmployeeOther>, IEmployeeOtherCollection
    {
        public string Employee { get; set; }
    }
}
