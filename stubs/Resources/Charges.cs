// Stand-in for the maker's Welririx.Resources charge plumbing: budget numbers, pay types, the base of
// every cost record (labour, equipment, vehicle and material charges of work orders, group
// projects, service requests and inspections, employee leave and other time), the fields every
// module's labour cost has (ILaborCharge) and the cost summary tables.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;

namespace Welririx.Resources
{
    public interface IBudgetNumber : IComponent
    {
        int BudgetNumberKey { get; set; }
        string Code { get; set; }
    }

    /// <summary>Key BudgetNumberKey, ID Code.</summary>
    public class BudgetNumber : CodeComponent, IBudgetNumber
    {
        public int BudgetNumberKey { get; set; }

        protected override string KeyProperty { get { return "BudgetNumberKey"; } }
    }

    public interface IPayType : IComponent
    {
        string Code { get; set; }
    }

    /// <summary>Kept with its charge.</summary>
    public class PayType : CodeComponent, IPayType
    {
    }

    public interface ILeaveType : IComponent
    {
        string Code { get; set; }
    }

    /// <summary>Kept with its leave record.</summary>
    public class LeaveType : CodeComponent, ILeaveType
    {
    }

    public interface ILaborType : IComponent
    {
        string Code { get; set; }
    }

    /// <summary>Kept with its other-time record.</summary>
    public class LaborType : CodeComponent, ILaborType
    {
    }

    /// <summary>Base of every cost record: key CostKey.</summary>
    public abstract class ChargeRecord : StoredComponent
    {
        public int CostKey { get; set; }
        public string Comments { get; set; }
        public decimal Rate { get; set; }

        protected override string KeyProperty { get { return "CostKey"; } }

        /// <summary>The span the charge covers; an unset end is NullDefault.DateTimeDefault.</summary>
        internal abstract DateTime ChargeFrom { get; }
        internal virtual DateTime ChargeTo { get { return ChargeFrom; } }

        /// <summary>Adds the charge; its end may not lie before its start.</summary>
        public Result AddCost()
        {
            Result check = CheckSpan();
            return check.IsSuccess ? Add() : check;
        }

        public Result UpdateCost()
        {
            Result check = CheckSpan();
            return check.IsSuccess ? Update() : check;
        }

        Result CheckSpan()
        {
            if (ChargeTo != NullDefault.DateTimeDefault && ChargeTo < ChargeFrom)
                return new Result(-1, ResultSeverity.Error, "The charge ends before it starts");
            return Result.Success;
        }
    }

    /// <summary>
    /// A charge to work, with source and destination budget numbers (null when none), and what its
    /// row of a cost summary shows.
    /// </summary>
    public abstract class WorkCharge : ChargeRecord
    {
        public IBudgetNumber SourceBudgetKey { get; set; }
        public IBudgetNumber DestinationBudgetKey { get; set; }

        /// <summary>"Labor", "Fleet Equipment", "Plant Equipment", "Vehicle" or "Materials".</summary>
        internal abstract string UsageType { get; }
        internal abstract string Item { get; }
        internal abstract string ItemDescription { get; }
        internal abstract double Usage { get; }
        internal abstract string Units { get; }

        /// <summary>A query on an inspection cost's Source compares the one-letter source code (S, P, C, F).</summary>
        public override object GetProperty(string path)
        {
            var inspection = this as IInspectionCharge;
            return inspection != null && path == "Source" ? AssetInspection.SourceCode(inspection.Source) : base.GetProperty(path);
        }
    }

    /// <summary>Use over a span that ends at ChargeDateTimeEnd (the start's name differs by module).</summary>
    public abstract class SpanCharge : WorkCharge
    {
        public DateTime ChargeDateTimeEnd { get; set; }

        internal override DateTime ChargeTo { get { return ChargeDateTimeEnd; } }
    }

    /// <summary>The fields of a labour cost that every module's labour cost has.</summary>
    public interface ILaborCharge : IComponent
    {
        IEmployee Employee { get; }
        IJobClassification JobClassification { get; }
        IPayType PayType { get; }
        double HoursWorked { get; set; }
        string Comments { get; set; }
        DateTime ChargeDateTimeEnd { get; set; }
        decimal Rate { get; set; }
        IBudgetNumber SourceBudgetKey { get; set; }
        IBudgetNumber DestinationBudgetKey { get; set; }
        Result CalculateHoursWorked(double hours, double days, double percentageHours, ref double result);
    }

    /// <summary>Hours an employee worked.</summary>
    public abstract class LaborCharge : SpanCharge
    {
        public IEmployee Employee { get; set; }
        public IJobClassification JobClassification { get; set; }
        public IPayType PayType { get; set; }
        public double HoursWorked { get; set; }

        internal override string UsageType { get { return "Labor"; } }
        internal override string Item { get { return Employee.EmployeeID; } }
        internal override string ItemDescription { get { return PayType.Code; } }
        internal override double Usage { get { return HoursWorked; } }
        internal override string Units { get { return "hours"; } }

        /// <summary>
        /// The hours of one piece of a charge split over days: hours * percentageHours / 100, or all
        /// the hours when there is nothing to prorate over (days 0).
        /// </summary>
        public Result CalculateHoursWorked(double hours, double days, double percentageHours, ref double result)
        {
            if (percentageHours < 0 || percentageHours > 100)
                return new Result(-1, ResultSeverity.Error, "The percentage must lie between 0 and 100");
            result = days <= 0 ? hours : Math.Round(hours * percentageHours / 100.0, 4);
            return Result.Success;
        }
    }

    /// <summary>Units of use of a piece of fleet or plant equipment.</summary>
    public abstract class EquipmentCharge<TUnit> : SpanCharge where TUnit : class, IEquipmentAsset
    {
        public TUnit EquipmentUnit { get; set; }
        public IEquipmentType EquipmentType { get; set; }
        public IEmployee Operator { get; set; }
        public double QuantityUsed { get; set; }

        internal override string UsageType { get { return typeof(TUnit) == typeof(IFleetEquipment) ? "Fleet Equipment" : "Plant Equipment"; } }
        internal override string Item { get { return EquipmentUnit.ID; } }
        internal override string ItemDescription { get { return EquipmentType.Description + " " + ((Asset)(object)EquipmentUnit).UnitDesc; } }
        internal override double Usage { get { return QuantityUsed; } }
        internal override string Units { get { return "units"; } }
    }

    /// <summary>Units of use of a vehicle.</summary>
    public abstract class VehicleCharge : SpanCharge
    {
        public IVehicle Vehicle { get; set; }
        public IVehicleType VehicleType { get; set; }
        public IEmployee Operator { get; set; }
        public double QuantityUsed { get; set; }

        internal override string UsageType { get { return "Vehicle"; } }
        internal override string Item { get { return Vehicle.ID; } }
        internal override string ItemDescription { get { return VehicleType.Description + " " + ((Asset)Vehicle).UnitDesc; } }
        internal override double Usage { get { return QuantityUsed; } }
        internal override string Units { get { return "units"; } }
    }

    /// <summary>A quantity of a part used on one day.</summary>
    public abstract class MaterialCharge : WorkCharge
    {
        public IPartCatalog Part { get; set; }
        public double QuantityUsed { get; set; }
        public DateTime ChargeDateTime { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
        internal override string UsageType { get { return "Materials"; } }
        internal override string Item { get { return Part.PartNumber; } }
        internal override string ItemDescription { get { return ((PartCatalog)Part).Description; } }
        internal override double Usage { get { return QuantityUsed; } }
        internal override string Units { get { return ((PartCatalog)Part).UnitOfMeasure; } }
    }

    /// <summary>The summary table of a work order, group project or service request.</summary>
    internal static class CostSummary
    {
        static readonly string[] Columns =
            { "Ordinal", "CostKey", "Key", "ChargeFrom", "ChargeEnd", "UsageType", "Item", "Description", "Usage", "Units", "Comments" };
        static readonly Type[] Types =
            { typeof(string), typeof(int), typeof(int), typeof(DateTime), typeof(DateTime), typeof(string), typeof(string), typeof(string), typeof(double), typeof(string), typeof(string) };

        /// <summary>
        /// Adds to ds a table of the stored costs of the given kinds (empty collections of labour,
        /// fleet, plant, vehicle and material costs) whose ownerPath is key, one row each in order
        /// of their start, with the columns prefix + Columns (and, for a work order,
        /// gcSummaryActivity, gcSummaryHistKey, gcSummaryTask, gcSummaryTaskKey filled by extra), then
        /// gcEmployeeName, a labour cost's employee name (its Description is the pay type, as in the
        /// module's inspection summary). The ordinal is the first letter of the usage type and the
        /// cost key (L, F, P, V, M). A non-empty usageType keeps only the rows of that usage type.
        /// </summary>
        internal static Result Build(ref DataSet ds, string prefix, string ownerPath, int key, string usageType,
            Func<WorkCharge, object[]> extra, params IComponentCollection[] kinds)
        {
            if (ds == null) ds = new DataSet();
            DataTable table = ds.Tables.Add();
            for (int i = 0; i < Columns.Length; i++)
                table.Columns.Add(prefix + Columns[i], Types[i]);
            if (extra != null)
            {
                table.Columns.Add("gcSummaryActivity", typeof(string));
                table.Columns.Add("gcSummaryHistKey", typeof(int));
                table.Columns.Add("gcSummaryTask", typeof(string));
                table.Columns.Add("gcSummaryTaskKey", typeof(int));
            }
            table.Columns.Add("gcEmployeeName", typeof(string));
            var costs = kinds.SelectMany(kind => StoredComponent.LoadWhere(kind, ownerPath, key).Cast<WorkCharge>());
            foreach (WorkCharge c in costs.OrderBy(c => c.ChargeFrom))
            {
                if (!string.IsNullOrEmpty(usageType) && c.UsageType != usageType) continue;
                var values = new List<object>
                {
                    c.UsageType.Substring(0, 1) + c.CostKey, c.CostKey, key, c.ChargeFrom, c.ChargeTo, c.UsageType,
                    c.Item, c.ItemDescription.Trim(), c.Usage, c.Units, c.Comments
                };
                if (extra != null) values.AddRange(extra(c));
                values.Add(c is LaborCharge ? ((LaborCharge)c).Employee.Name : "");
                table.Rows.Add(values.ToArray());
            }
            return Result.Success;
        }
    }
}
