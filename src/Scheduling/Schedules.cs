// The Resources Manager's own schedules: one record books an employee or a piece of equipment
// from ScheduledStartDateTime to ScheduledCompletionDateTime on a work order, a group project, a
// service request or an inspection (or, for employees, on leave or other time). Source tells
// which. The class names are exact: SetEquipData switches on the runtime type name.
using System;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.WorkManagement;

namespace Welririx.ResourcesManager.Scheduling
{
    /// <summary>What a schedule books its resource on.</summary>
    public enum ScheduleSource
    {
        None,
        WorkOrder,
        GroupProject,
        ServiceRequest,
        Inspection,
        EmployeeLeave,
        EmployeeOther
    }

    /// <summary>What the callers use of every schedule (the booking is set on employee schedules).</summary>
    public interface ISchedule : IComponent
    {
        int ScheduleKey { get; set; }
        DateTime ScheduledStartDateTime { get; set; }
        DateTime ScheduledCompletionDateTime { get; set; }
        string WorkDescription { get; set; }
        ScheduleSource Source { get; set; }
        IWorkOrder WorkOrder { get; }
        IGroupProject GroupProject { get; }
        IServiceRequest ServiceRequestNumber { get; }
    }

    public interface IEmployeeSchedule : ISchedule
    {
        IEmployee Employee { get; }
        IEmployeeLeave EmployeeLeave { get; }
        IEmployeeOther EmployeeOther { get; }
        Result AddEmployeeSchedule();
    }

    public interface IFleetEquipmentSchedule : ISchedule
    {
        IAsset Asset { get; }
        Result AddFleetEquipmentSchedule();
    }

    public interface IPlantEquipmentSchedule : ISchedule
    {
        IAsset Asset { get; }
        Result AddPlantEquipmentSchedule();
    }

    public interface IVehicleSchedule : ISchedule
    {
        IAsset Asset { get; }
        Result AddVehicleSchedule();
    }

    public abstract class ScheduleBase : BusinessComponent, ISchedule
    {
        protected override string KeyProperty { get { return "ScheduleKey"; } }

        public int ScheduleKey { get; set; }
        public DateTime ScheduledStartDateTime { get; set; }
        public DateTime ScheduledCompletionDateTime { get; set; }
        public string WorkDescription { get; set; }
        public ScheduleSource Source { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public IGroupProject GroupProject { get; set; }
        /// <summary>The service request (the name is the callers').</summary>
        public IServiceRequest ServiceRequestNumber { get; set; }
        /// <summary>The inspection number, for Source Inspection.</summary>
        public int Inspection { get; set; }
        public IAssetType AssetType { get; set; }

        /// <summary>The resource's id as the costing and assigned grids show it.</summary>
        internal abstract string ResourceID { get; }

        /// <summary>The usage type of a cost made from this schedule.</summary>
        internal abstract string UsageType { get; }

        /// <summary>The number of the work order, group project or service request this schedule books on.</summary>
        internal int WorkNumber
        {
            get
            {
                switch (Source)
                {
                    case ScheduleSource.WorkOrder: return WorkOrder.WorkOrderNumber;
                    case ScheduleSource.GroupProject: return GroupProject.GroupProjectKey;
                    case ScheduleSource.ServiceRequest: return ServiceRequestNumber.ServiceRequestNumber;
                }
                return 0;
            }
        }

        /// <summary>True when the booking covers part of the given day.</summary>
        internal bool IsOnDay(DateTime day)
        {
            DateTime end = ScheduledCompletionDateTime < ScheduledStartDateTime ? ScheduledStartDateTime : ScheduledCompletionDateTime;
            return ScheduledStartDateTime.Date <= day.Date && day.Date <= end.Date;
        }

        /// <summary>Checks the booking and stores it under a new key.</summary>
        protected Result AddSchedule()
        {
            if (ResourceID.Trim().Length == 0)
                return new Result(-1, ResultSeverity.Error, "A schedule needs its resource.");
            if (ScheduledCompletionDateTime != NullDefault.DateTimeDefault && ScheduledCompletionDateTime < ScheduledStartDateTime)
                return new Result(-1, ResultSeverity.Error, "A schedule cannot end before it starts.");
            ScheduleKey = 0;
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class EmployeeSchedule : ScheduleBase, IEmployeeSchedule
    {
        public IEmployee Employee { get; set; }
        public IEmployeeLeave EmployeeLeave { get; set; }
        public IEmployeeOther EmployeeOther { get; set; }

        internal override string ResourceID { get { return Employee.EmployeeID; } }
        internal override string UsageType { get { return "Labor"; } }

        public Result AddEmployeeSchedule()
        {
            return AddSchedule();
        }
    }

    public abstract class EquipmentScheduleBase : ScheduleBase
    {
        public IAsset Asset { get; set; }

        internal override string ResourceID
        {
            get { return Asset.AssetKey <= 0 ? "" : Asset.ID.Trim().Length > 0 ? Asset.ID : Asset.AssetKey.ToString(); }
        }
    }

    public class FleetEquipmentSchedule : EquipmentScheduleBase, IFleetEquipmentSchedule
    {
        internal override string UsageType { get { return "Fleet Equipment"; } }

        public Result AddFleetEquipmentSchedule()
        {
            return AddSchedule();
        }
    }

    public class PlantEquipmentSchedule : EquipmentScheduleBase, IPlantEquipmentSchedule
    {
        internal override string UsageType { get { return "Plant Equipment"; } }

        public Result AddPlantEquipmentSchedule()
        {
            return AddSchedule();
        }
    }

    public class VehicleSchedule : EquipmentScheduleBase, IVehicleSchedule
    {
        internal override string UsageType { get { return "Vehicle"; } }

        public Result AddVehicleSchedule()
        {
            return AddSchedule();
        }
    }
}
