// Stand-in for the maker's Welririx.WorkManagement costs: the labour, fleet equipment, plant
// equipment, vehicle and material (part) costs charged to a work order or a group project, and their
// collections.
using System;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;

namespace Welririx.WorkManagement
{
    #region interfaces
    /// <summary>The fields every work order cost has.</summary>
    public interface IWorkOrderCharge : IComponent
    {
        int CostKey { get; set; }
        IWorkOrder WorkOrder { get; }
        ITaskDefinition Task { get; }
    }

    /// <summary>The fields every group project cost has.</summary>
    public interface IGroupProjectCharge : IComponent
    {
        int CostKey { get; set; }
        IGroupProject GroupProject { get; }
    }

    public interface ILaborCost : IWorkOrderCharge, ILaborCharge
    {
        DateTime ChargeDateTime { get; set; }
        Result AddCost();
    }

    public interface IGroupProjectLaborCost : IGroupProjectCharge, ILaborCharge
    {
        DateTime ChargeDateTime { get; set; }
    }

    public interface IFleetEquipmentCost : IWorkOrderCharge
    {
        IFleetEquipment EquipmentUnit { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IPlantEquipmentCost : IWorkOrderCharge
    {
        IPlantEquipment EquipmentUnit { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IVehicleCost : IWorkOrderCharge
    {
        IVehicle Vehicle { get; }
        IVehicleType VehicleType { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IMaterialCost : IWorkOrderCharge
    {
        IPartCatalog Part { get; }
        double QuantityUsed { get; set; }
    }

    public interface IGroupProjectFleetEquipmentCost : IGroupProjectCharge
    {
        IFleetEquipment EquipmentUnit { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IGroupProjectPlantEquipmentCost : IGroupProjectCharge
    {
        IPlantEquipment EquipmentUnit { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IGroupProjectVehicleCost : IGroupProjectCharge
    {
        IVehicle Vehicle { get; }
        IVehicleType VehicleType { get; }
        DateTime ChargeDateTime { get; }
    }

    public interface IGroupProjectPartCost : IGroupProjectCharge
    {
        IPartCatalog Part { get; }
        double QuantityUsed { get; set; }
    }

    public interface ILaborCostCollection : IComponentCollection
    {
        string Employee { get; set; }
    }

    public interface IGroupProjectLaborCostCollection : IComponentCollection
    {
        string Employee { get; set; }
    }

    public interface IFleetEquipmentCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
    }

    public interface IGroupProjectFleetEquipmentCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
    }

    public interface IPlantEquipmentCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
        new Result Clear();
    }

    public interface IGroupProjectPlantEquipmentCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
        new Result Clear();
    }

    public interface IVehicleCostCollection : IComponentCollection
    {
        int Vehicle { get; set; }
    }

    public interface IGroupProjectVehicleCostCollection : IComponentCollection
    {
        int Vehicle { get; set; }
    }
    #endregion

    #region work order costs (key CostKey)
    public class LaborCost : LaborCharge, ILaborCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public ITaskDefinition Task { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class FleetEquipmentCost : EquipmentCharge<IFleetEquipment>, IFleetEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public ITaskDefinition Task { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class PlantEquipmentCost : EquipmentCharge<IPlantEquipment>, IPlantEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public ITaskDefinition Task { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class VehicleCost : VehicleCharge, IVehicleCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public ITaskDefinition Task { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class MaterialCost : MaterialCharge, IMaterialCost
    {
        public IWorkOrder WorkOrder { get; set; }
        public ITaskDefinition Task { get; set; }
    }
    #endregion

    #region group project costs (key CostKey)
    public class GroupProjectLaborCost : LaborCharge, IGroupProjectLaborCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IGroupProject GroupProject { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class GroupProjectFleetEquipmentCost : EquipmentCharge<IFleetEquipment>, IGroupProjectFleetEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IGroupProject GroupProject { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class GroupProjectPlantEquipmentCost : EquipmentCharge<IPlantEquipment>, IGroupProjectPlantEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IGroupProject GroupProject { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class GroupProjectVehicleCost : VehicleCharge, IGroupProjectVehicleCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IGroupProject GroupProject { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class GroupProjectPartCost : MaterialCharge, IGroupProjectPartCost
    {
        public IGroupProject GroupProject { get; set; }
    }
    #endregion

    #region collections: each filters on its own properties (employee ID or asset key)
    public class LaborCostCollection : StoredCollection<LaborCost>, ILaborCostCollection
    {
        public string Employee { get; set; }
    }

    public class GroupProjectLaborCostCollection : StoredCollection<GroupProjectLaborCost>, IGroupProjectLaborCostCollection
    {
        public string Employee { get; set; }
    }

    public class FleetEquipmentCostCollection : StoredCollection<FleetEquipmentCost>, IFleetEquipmentCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class GroupProjectFleetEquipmentCostCollection : StoredCollection<GroupProjectFleetEquipmentCost>, IGroupProjectFleetEquipmentCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class PlantEquipmentCostCollection : StoredCollection<PlantEquipmentCost>, IPlantEquipmentCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class GroupProjectPlantEquipmentCostCollection : StoredCollection<GroupProjectPlantEquipmentCost>, IGroupProjectPlantEquipmentCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class VehicleCostCollection : StoredCollection<VehicleCost>, IVehicleCostCollection
    {
        public int Vehicle { get; set; }
    }

    public class GroupProjectVehicleCostCollection : StoredCollection<GroupProjectVehicleCost>, IGroupProjectVehicleCostCollection
    {
        public int Vehicle { get; set; }
    }
    #endregion
}
