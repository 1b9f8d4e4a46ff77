// Stand-in for the maker's Welririx.AssetManagement.Plant module: plant equipment.
namespace Welririx.AssetManagement.Plant
{
    public interface IPlantEquipment : IEquipmentAsset
    {
    }

    /// <summary>Key AssetKey, ID ID (see Asset).</summary>
    public class PlantEquipment : Asset, IPlantEquipment
    {
    }
}
