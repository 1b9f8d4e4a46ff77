// Stand-in for the maker's Welririx.WorkManagement module: work orders, group projects (whose work
// orders are the stored work orders that name them), their collections, code objects and cost
// summaries.
using System;
using System.Data;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
    public interface IWorkOrder : IComponent
    {
        int WorkOrderNumber { get; set; }
        string Milestone { get; }
        IActivity Activity { get; }
        IAssetType AssetType { get; }
        IEmployee AssignedTo { get; }
        DateTime InitiatedDateTime { get; }
        DateTime ScheduledDateTime { get; }
        DateTime StartDateTime { get; }
        DateTime DueDateTime { get; }
        DateTime CompletedDateTime { get; }
        IMaintenanceType MaintenanceType { get; }
        IPriority Priority { get; }
        IProblem Problem { get; }
        IAddress Address { get; }
        IGroupProject GroupProject { get; }
        /// <summary>The work order's stored labour costs.</summary>
        ILaborCostCollection LaborCosts { get; }
        /// <summary>Adds the summary of the work order's stored costs to ds (columns gcSummary...).</summary>
        Result SummarizeWorkManagementCosts(ref DataSet ds, string usageType);
    }

    public interface IWorkOrderCollection : IComponentCollection
    {
        string AssignedTo { get; set; }
        Result LoadByAssignedTo(string employeeId);
        Result Load(DBOperativeCollection items, DBOperativeCollection restrictions, DBOperativeCollection order);
        void Sort(Comparison<IComponent> comparison);
    }

    /// <summary>Key WorkOrderNumber.</summary>
    public class WorkOrder : StoredComponent, IWorkOrder
    {
        public int WorkOrderNumber { get; set; }
        public string Description { get; set; }
        /// <summary>The phase the work order is in, e.g. "Scheduled".</summary>
        public string Milestone { get; set; }
        public IActivity Activity { get; set; }
        public IAssetType AssetType { get; set; }
        public IEmployee AssignedTo { get; set; }
        public DateTime InitiatedDateTime { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public DateTime DueDateTime { get; set; }
        public DateTime CompletedDateTime { get; set; }
        public IMaintenanceType MaintenanceType { get; set; }
        public IPriority Priority { get; set; }
        public IProblem Problem { get; set; }
        public IAddress Address { get; set; }
        public IGroupProject GroupProject { get; set; }

        protected override string KeyProperty { get { return "WorkOrderNumber"; } }

        public ILaborCostCollection LaborCosts
        {
            get { return LoadWhere(new LaborCostCollection(), "X.WorkOrder.WorkOrderNumber", WorkOrderNumber); }
        }

        /// <summary>
        /// One row per stored labour, fleet, plant, vehicle and material cost of this work order:
        /// gcSummary{Ordinal, CostKey, Key, ChargeFrom, ChargeEnd, UsageType, Item, Description, Usage,
        /// Units, Comments, Activity, HistKey, Task, TaskKey}.
        /// </summary>
        public Result SummarizeWorkManagementCosts(ref DataSet ds, string usageType)
        {
            return CostSummary.Build(ref ds, "gcSummary", "X.WorkOrder.WorkOrderNumber", WorkOrderNumber, usageType, c =>
            {
                ITaskDefinition task = ((IWorkOrderCharge)c).Task;
                return new object[] { Activity.ActivityCode, WorkOrderNumber, task.Code, task.TaskDefinitionKey };
            }, new ComponentCollection<LaborCost>(), new ComponentCollection<FleetEquipmentCost>(), new ComponentCollection<PlantEquipmentCost>(),
                new ComponentCollection<VehicleCost>(), new ComponentCollection<MaterialCost>());
        }
    }

    public class WorkOrderCollection : StoredCollection<WorkOrder>, IWorkOrderCollection
    {
        /// <summary>Filter: the employee ID the work orders are assigned to.</summary>
        public string AssignedTo { get; set; }

        /// <summary>The work orders assigned to AssignedTo, or to employeeId when AssignedTo is empty.</summary>
        public Result LoadByAssignedTo(string employeeId)
        {
            if (string.IsNullOrEmpty(AssignedTo)) AssignedTo = employeeId ?? "";
            return Load();
        }
    }

    public interface IGroupProject : IComponent
    {
        int GroupProjectKey { get; set; }
        string ProjectDescription { get; }
        /// <summary>The stored work orders of this group project.</summary>
        IWorkOrderCollection WorkOrders { get; }
        /// <summary>The group project's stored labour costs.</summary>
        IGroupProjectLaborCostCollection GroupProjectLaborCosts { get; }
        /// <summary>Adds the summary of the group project's stored costs to ds (columns gcSummary...).</summary>
        Result SummarizeCosts(ref DataSet ds, string usageType);
    }

    public interface IGroupProjectCollection : IComponentCollection
    {
    }

    /// <summary>Key GroupProjectKey.</summary>
    public class GroupProject : StoredComponent, IGroupProject
    {
        public int GroupProjectKey { get; set; }
        public string ProjectDescription { get; set; }

        protected override string KeyProperty { get { return "GroupProjectKey"; } }

        public IWorkOrderCollection WorkOrders
        {
            get { return LoadWhere(new WorkOrderCollection(), "WorkOrder.GroupProject.GroupProjectKey", GroupProjectKey); }
        }

        public IGroupProjectLaborCostCollection GroupProjectLaborCosts
        {
            get { return LoadWhere(new GroupProjectLaborCostCollection(), "X.GroupProject.GroupProjectKey", GroupProjectKey); }
        }

        /// <summary>
        /// One row per stored labour, fleet, plant, vehicle and part cost of this group project:
        /// gcSummary{Ordinal, CostKey, Key, ChargeFrom, ChargeEnd, UsageType, Item, Description, Usage,
        /// Units, Comments} (no activity or task columns).
        /// </summary>
        public Result SummarizeCosts(ref DataSet ds, string usageType)
        {
            return CostSummary.Build(ref ds, "gcSummary", "X.GroupProject.GroupProjectKey", GroupProjectKey, usageType, null,
                new ComponentCollection<GroupProjectLaborCost>(), new ComponentCollection<GroupProjectFleetEquipmentCost>(),
                new ComponentCollection<GroupProjectPlantEquipmentCost>(), new ComponentCollection<GroupProjectVehicleCost>(),
                new ComponentCollection<GroupProjectPartCost>());
        }
    }

    public class GroupProjectCollection : StoredCollection<GroupProject>, IGroupProjectCollection
    {
    }

    #region code objects
    public interface IActivity : IComponent
    {
        string ActivityCode { get; }
    }

    /// <summary>The work done (ID ActivityCode) and the task it is charged to; kept with its work order.</summary>
    public class Activity : StoredComponent, IActivity
    {
        public string ActivityCode { get; set; }
        public string Description { get; set; }
        public ITaskDefinition TaskDefnActKey { get; set; }

        protected override string IDProperty { get { return "ActivityCode"; } }
    }

    public interface ITaskDefinition : IComponent
    {
        int TaskDefinitionKey { get; }
        string Code { get; }
    }

    /// <summary>A task work is charged to (key TaskDefinitionKey); kept with its activity or charge.</summary>
    public class TaskDefinition : CodeComponent, ITaskDefinition
    {
        public int TaskDefinitionKey { get; set; }

        protected override string KeyProperty { get { return "TaskDefinitionKey"; } }
    }

    public interface IMaintenanceType : IComponent
    {
        string Code { get; }
    }

    public class MaintenanceType : CodeComponent, IMaintenanceType
    {
    }

    public interface IPriority : IComponent
    {
        string Code { get; }
    }

    public class Priority : CodeComponent, IPriority
    {
    }

    public interface IProblem : IComponent
    {
        string Code { get; }
    }

    public class Problem : CodeComponent, IProblem
    {
    }

    public interface IAddress : IComponent
    {
        IArea Area { get; }
        ISubDivision SubDivisionCode { get; }
    }

    /// <summary>Where the work is; kept with its work order.</summary>
    public class Address : StoredComponent, IAddress
    {
        public string Street { get; set; }
        public IArea Area { get; set; }
        public ISubDivision SubDivisionCode { get; set; }

        public override string ToString()
        {
            return Street;
        }
    }

    public interface IArea : IComponent
    {
        string Code { get; }
    }

    public class Area : CodeComponent, IArea
    {
    }

    public interface ISubDivision : IComponent
    {
        string Code { get; }
    }

    public class SubDivision : CodeComponent, ISubDivision
    {
    }
    #endregion
}
