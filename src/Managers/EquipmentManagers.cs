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
    /// <summary>What the callers use of every equipment link.</summary>
    public interface IAssetManagerLink : IComponent
    {
        IEmployee Manager { get; }
        IEmployee CurrentManager { get; }
        IAsset Asset { get; }
        Result Load(DBOperativeCollection operatives);
        void Clear();
    }

    public interface IFleetEquipmentManager : IAssetManagerLink
    {
        int EquipmentManagerKey { get; }
        Result AddFleetEquipmentManager();
    }

    public interface IPlantEquipmentManager : IAssetManagerLink
    {
        int EquipmentManagerKey { get; }
        Result AddPlantEquipmentManager();
    }

    public interface IVehicleManager : IAssetManagerLink
    {
        int VehicleManagerKey { get; }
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

    /// <summary>A lendable asset link; the Add... methods store it under a new key.</summary>
    public abstract class AssetManagerLinkBase : LoanableManagerLinkBase, IAssetManagerLink
    {
        public IAsset Asset { get; set; }
    }

    public class FleetEquipmentManager : AssetManagerLinkBase, IFleetEquipmentManager
    {
        protected override string KeyProperty { get { return "EquipmentManagerKey"; } }

        public int EquipmentManagerKey { get; set; }

        public Result AddFleetEquipmentManager()
        {
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class PlantEquipmentManager : AssetManagerLinkBase, IPlantEquipmentManager
    {
        protected override string KeyProperty { get { return "EquipmentManagerKey"; } }

        public int EquipmentManagerKey { get; set; }

        public Result AddPlantEquipmentManager()
        {
            return ResourcesManagerBaseMethods.AddTransaction(this);
        }
    }

    public class VehicleManager : AssetManagerLinkBase, IVehicleManager
    {
        protected override string KeyProperty { get { return "VehicleManagerKey"; } }

        public int VehicleManagerKey { get; set; }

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
