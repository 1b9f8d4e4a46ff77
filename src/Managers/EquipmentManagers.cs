// The Resources Manager's own equipment links: the fleet equipment, plant equipment and vehicles
// a supervisor keeps in his list (Manager = owner, CurrentManager = who holds the asset now,
// Asset = the asset). The collection classes keep exactly these full names: SetEquipCompList
// switches on the runtime type name.
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public interface IFleetEquipmentManager : IComponent
    {
        int EquipmentManagerKey { get; }
        IEmployee Manager { get; }
        IEmployee CurrentManager { get; }
        IAsset Asset { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
        Result AddFleetEquipmentManager();
    }

    public interface IPlantEquipmentManager : IComponent
    {
        int EquipmentManagerKey { get; }
        IEmployee Manager { get; }
        IEmployee CurrentManager { get; }
        IAsset Asset { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
        Result AddPlantEquipmentManager();
    }

    public interface IVehicleManager : IComponent
    {
        int VehicleManagerKey { get; }
        IEmployee Manager { get; }
        IEmployee CurrentManager { get; }
        IAsset Asset { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
        Result AddVehicleManager();
    }

    public interface IFleetEquipmentManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    public interface IPlantEquipmentManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    public interface IVehicleManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    public class FleetEquipmentManager : LoanableManagerLinkBase, IFleetEquipmentManager
    {
        protected override string KeyProperty { get { return "EquipmentManagerKey"; } }

        public int EquipmentManagerKey { get; set; }
        public IEmployee Manager { get; set; }
        public IEmployee CurrentManager { get; set; }
        public IAsset Asset { get; set; }

        protected override IEmployee OwningManager { get { return Manager; } }
        protected override IEmployee HoldingManager { get { return CurrentManager; } }

        /// <summary>Stores the link (asset, manager, current manager) under a new key.</summary>
        public Result AddFleetEquipmentManager()
        {
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class PlantEquipmentManager : LoanableManagerLinkBase, IPlantEquipmentManager
    {
        protected override string KeyProperty { get { return "EquipmentManagerKey"; } }

        public int EquipmentManagerKey { get; set; }
        public IEmployee Manager { get; set; }
        public IEmployee CurrentManager { get; set; }
        public IAsset Asset { get; set; }

        protected override IEmployee OwningManager { get { return Manager; } }
        protected override IEmployee HoldingManager { get { return CurrentManager; } }

        public Result AddPlantEquipmentManager()
        {
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class VehicleManager : LoanableManagerLinkBase, IVehicleManager
    {
        protected override string KeyProperty { get { return "VehicleManagerKey"; } }

        public int VehicleManagerKey { get; set; }
        public IEmployee Manager { get; set; }
        public IEmployee CurrentManager { get; set; }
        public IAsset Asset { get; set; }

        protected override IEmployee OwningManager { get { return Manager; } }
        protected override IEmployee HoldingManager { get { return CurrentManager; } }

        public Result AddVehicleManager()
        {
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class FleetEquipmentManagerCollection : ComponentCollection<FleetEquipmentManager>, IFleetEquipmentManagerCollection
    {
        public string Manager { get; set; }
    }

    public class PlantEquipmentManagerCollection : ComponentCollection<PlantEquipmentManager>, IPlantEquipmentManagerCollection
    {
        public string Manager { get; set; }
    }

    public class VehicleManagerCollection : ComponentCollection<VehicleManager>, IVehicleManagerCollection
    {
        public string Manager { get; set; }
    }
}
