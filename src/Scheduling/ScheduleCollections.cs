// The Resources Manager's own schedule lists: the schedules of one resource (Employee or Asset),
// of one work order (WorkOrder), of one inspection (AssetType, Source, Inspection), of one piece
// of work on a day (GetScheduleWithNumDate), the assigned grids of a piece of equipment
// (GetAssigned...) and the costing rows made from schedules (GetCostingData).
using System;
using System.Data;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.ResourcesManager.Scheduling
{
    /// <summary>What the callers use of every schedule list.</summary>
    public interface IScheduleCollection : IComponentCollection
    {
        int WorkOrder { get; set; }
        int AssetType { get; set; }
        string Source { get; set; }
        int Inspection { get; set; }
        Result GetScheduleWithNumDate(string workType, int workNumber, DateTime viewDate);
        Result GetCostingData(ref DataSet data);
    }

    public interface IEmployeeScheduleCollection : IScheduleCollection
    {
        string Employee { get; set; }
    }

    public interface IFleetEquipmentScheduleCollection : IScheduleCollection
    {
        int Asset { get; set; }
        Result GetAssignedWorkOrderFleetEquip(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedGroupProjectFleetEquip(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedServiceRequestFleetEquip(ref DataSet data, int assetKey, DateTime day);
    }

    public interface IPlantEquipmentScheduleCollection : IScheduleCollection
    {
        int Asset { get; set; }
        Result GetAssignedWorkOrderPlantEquip(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedGroupProjectPlantEquip(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedServiceRequestPlantEquip(ref DataSet data, int assetKey, DateTime day);
    }

    public interface IVehicleScheduleCollection : IScheduleCollection
    {
        int Asset { get; set; }
        Result GetAssignedWorkOrderVehicle(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedGroupProjectVehicle(ref DataSet data, int assetKey, DateTime day);
        Result GetAssignedServiceRequestVehicle(ref DataSet data, int assetKey, DateTime day);
    }

    /// <summary>
    /// Shared loading. The resource filter (Employee, Asset) is declared on each concrete list and
    /// applied by the collection base; the work filters below are applied here: WorkOrder (a work
    /// order number) and the inspection (Inspection number and AssetType). Source is the
    /// inspection's source letter (S, P, C, F); a schedule does not keep it, so the inspection is
    /// told apart by its number and asset type.
    /// </summary>
    public abstract class ScheduleCollectionBase<T> : ComponentCollection<T>, IScheduleCollection where T : ScheduleBase, new()
    {
        public int WorkOrder { get; set; }
        public int AssetType { get; set; }
        public string Source { get; set; }
        public int Inspection { get; set; }

        /// <summary>
        /// Loads the schedules the filters set since the last load ask for. The filters hold for
        /// that one load: the browser keeps one list for its employee, work and inspection views,
        /// and a filter one view set must not narrow the next view's load.
        /// </summary>
        public override Result Load(DBOperativeCollection operatives)
        {
            Result result = base.Load(operatives);
            if (result.IsSuccess)
            {
                Items.RemoveAll(item => !Accepts((T)item));
                result = Loaded();
            }
            ResetFilters();
            return result;
        }

        void ResetFilters()
        {
            WorkOrder = 0;
            AssetType = 0;
            Source = null;
            Inspection = 0;
            foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(this, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null, null);
            }
        }

        bool Accepts(T item)
        {
            if (WorkOrder > 0 && item.WorkOrder.WorkOrderNumber != WorkOrder)
                return false;
            if (Inspection > 0)
            {
                if (item.Source != ScheduleSource.Inspection || item.Inspection != Inspection)
                    return false;
                if (AssetType > 0 && Converter.CastToInt(item.GetProperty("AssetType.AssetType")) != AssetType)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The schedules booked on one piece of work ("WorkOrder", "GroupProject" or
        /// "ServiceRequest" and its number) that cover the view date.
        /// </summary>
        public Result GetScheduleWithNumDate(string workType, int workNumber, DateTime viewDate)
        {
            return LoadStored(item => BookedOn(item, workType, workNumber) && item.IsOnDay(viewDate));
        }

        static bool BookedOn(T item, string workType, int workNumber)
        {
            switch (workType)
            {
                case "WorkOrder": return item.WorkOrder.WorkOrderNumber == workNumber;
                case "GroupProject": return item.GroupProject.GroupProjectKey == workNumber;
                case "ServiceRequest": return item.ServiceRequestNumber.ServiceRequestNumber == workNumber;
            }
            return false;
        }

        /// <summary>Lists the stored schedules that the test accepts.</summary>
        protected Result LoadStored(Func<T, bool> accepts)
        {
            Items.Clear();
            foreach (Row row in Store.Rows(typeof(T)))
            {
                T item = new T();
                item.FromRow(row);
                if (accepts(item)) Items.Add(item);
            }
            return Loaded();
        }

        Result Loaded()
        {
            IsLoaded = Items.Count > 0;
            return Items.Count > 0 ? Result.Success : Result.NoDataFound;
        }

        /// <summary>
        /// Adds one costing row per schedule in the list to the first table: the resource, its
        /// usage type, the booked span and its length in hours, not yet costed.
        /// </summary>
        public Result GetCostingData(ref DataSet data)
        {
            if (data == null) data = new DataSet();
            if (data.Tables.Count == 0) data.Tables.Add();
            DataTable table = data.Tables[0];
            EnsureColumns(table, new[] { "gcOrdinal", "gcTaskKey", "gcUsageType", "gcID", "gcDescription", "gcUnitType", "gcJobClass" }, typeof(string));
            EnsureColumns(table, new[] { "gcTotalUsage" }, typeof(double));
            EnsureColumns(table, new[] { "gcFromTime", "gcToTime" }, typeof(DateTime));
            EnsureColumns(table, new[] { "gcIsCosted" }, typeof(bool));
            EnsureColumns(table, new[] { "gcScheduleKey" }, typeof(int));
            foreach (T item in Items)
            {
                DataRow row = table.NewRow();
                row["gcOrdinal"] = item.UsageType.Substring(0, 1) + item.ScheduleKey;
                row["gcTaskKey"] = "";
                row["gcUsageType"] = item.UsageType;
                row["gcID"] = item.ResourceID;
                row["gcDescription"] = item.WorkDescription;
                row["gcUnitType"] = "Hours";
                row["gcJobClass"] = "";
                row["gcTotalUsage"] = Hours(item);
                row["gcFromTime"] = item.ScheduledStartDateTime;
                row["gcToTime"] = item.ScheduledCompletionDateTime;
                row["gcIsCosted"] = false;
                row["gcScheduleKey"] = item.ScheduleKey;
                table.Rows.Add(row);
            }
            return Result.Success;
        }

        static double Hours(T item)
        {
            if (item.ScheduledCompletionDateTime <= item.ScheduledStartDateTime) return 0;
            return Math.Round((item.ScheduledCompletionDateTime - item.ScheduledStartDateTime).TotalHours, 2);
        }

        static void EnsureColumns(DataTable table, string[] names, Type type)
        {
            foreach (string name in names)
            {
                if (!table.Columns.Contains(name)) table.Columns.Add(name, type);
            }
        }
    }

    /// <summary>The equipment lists also fill the assigned grids of one asset on one day.</summary>
    public abstract class EquipmentScheduleCollectionBase<T> : ScheduleCollectionBase<T> where T : EquipmentScheduleBase, new()
    {
        /// <summary>
        /// Keeps the asset's schedules of one kind (work order, group project or service request)
        /// that cover the day, and gives them as a table for the assigned grids: gcScheduleKey
        /// (the grid key), gcStartDate, gcEndDate, gcType (the Source), gcID (the work's number)
        /// and gcDescription (the schedule's work description).
        /// </summary>
        protected Result GetAssigned(ScheduleSource source, ref DataSet data, int assetKey, DateTime day)
        {
            Result result = LoadStored(item => item.Asset.AssetKey == assetKey && item.Source == source && item.IsOnDay(day));

            data = new DataSet();
            DataTable table = data.Tables.Add();
            table.Columns.Add("gcScheduleKey", typeof(int));
            table.Columns.Add("gcStartDate", typeof(DateTime));
            table.Columns.Add("gcEndDate", typeof(DateTime));
            table.Columns.Add("gcType", typeof(string));
            table.Columns.Add("gcID", typeof(string));
            table.Columns.Add("gcDescription", typeof(string));
            foreach (T item in Items)
            {
                table.Rows.Add(new object[]
                {
                    item.ScheduleKey, item.ScheduledStartDateTime, item.ScheduledCompletionDateTime,
                    item.Source.ToString(), item.WorkNumber.ToString(), item.WorkDescription
                });
            }
            return result;
        }
    }

    public class EmployeeScheduleCollection : ScheduleCollectionBase<EmployeeSchedule>, IEmployeeScheduleCollection
    {
        /// <summary>The employee id whose schedules Load brings.</summary>
        public string Employee { get; set; }
    }

    public class FleetEquipmentScheduleCollection : EquipmentScheduleCollectionBase<FleetEquipmentSchedule>, IFleetEquipmentScheduleCollection
    {
        /// <summary>The asset key whose schedules Load brings.</summary>
        public int Asset { get; set; }

        public Result GetAssignedWorkOrderFleetEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.WorkOrder, ref data, assetKey, day);
        }

        public Result GetAssignedGroupProjectFleetEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.GroupProject, ref data, assetKey, day);
        }

        public Result GetAssignedServiceRequestFleetEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.ServiceRequest, ref data, assetKey, day);
        }
    }

    public class PlantEquipmentScheduleCollection : EquipmentScheduleCollectionBase<PlantEquipmentSchedule>, IPlantEquipmentScheduleCollection
    {
        public int Asset { get; set; }

        public Result GetAssignedWorkOrderPlantEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.WorkOrder, ref data, assetKey, day);
        }

        public Result GetAssignedGroupProjectPlantEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.GroupProject, ref data, assetKey, day);
        }

        public Result GetAssignedServiceRequestPlantEquip(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.ServiceRequest, ref data, assetKey, day);
        }
    }

    public class VehicleScheduleCollection : EquipmentScheduleCollectionBase<VehicleSchedule>, IVehicleScheduleCollection
    {
        public int Asset { get; set; }

        public Result GetAssignedWorkOrderVehicle(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.WorkOrder, ref data, assetKey, day);
        }

        public Result GetAssignedGroupProjectVehicle(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.GroupProject, ref data, assetKey, day);
        }

        public Result GetAssignedServiceRequestVehicle(ref DataSet data, int assetKey, DateTime day)
        {
            return GetAssigned(ScheduleSource.ServiceRequest, ref data, assetKey, day);
        }
    }
}
