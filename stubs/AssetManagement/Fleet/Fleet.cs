// Stand-in for the maker's Welririx.AssetManagement.Fleet module: fleet equipment and vehicles.
namespace Welririx.AssetManagement.Fleet
{
    public interface IFleetEquipment : IEquipmentAsset
    {
    }

    /// <summary>Key AssetKey, ID ID (see Asset).</summary>
    public class FleetEquipment : Asset, IFleetEquipment
    {
    }

    public interface IVehicle : IEquipmentAsset
    {
    }

    /// <summary>Key AssetKey, ID ID (see Asset).</summary>
    public class Vehicle : Asset, IVehicle
    {
    }
}
