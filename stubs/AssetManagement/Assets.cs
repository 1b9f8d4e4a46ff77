// Stand-in for the maker's Welririx.AssetManagement module: assets (the common part of fleet
// equipment, plant equipment and vehicles), asset types and the equipment and vehicle type codes.
using System.Collections.Generic;
using System.Linq;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.AssetManagement
{
    public interface IAsset : IComponent
    {
        int AssetKey { get; set; }
        string ID { get; set; }
        IAssetType AssetType { get; }
    }

    /// <summary>A piece of equipment whose use is metered.</summary>
    public interface IEquipmentAsset : IAsset
    {
        double TotalUsage { get; set; }
    }

    /// <summary>
    /// Key AssetKey, ID ID. Fleet equipment, plant equipment and vehicles derive from it, so an asset
    /// loaded by key finds any of them (their keys never overlap).
    /// </summary>
    public class Asset : StoredComponent, IAsset
    {
        public int AssetKey { get; set; }
        public new string ID { get; set; }
        public string UnitDesc { get; set; }
        public IAssetType AssetType { get; set; }
        public double TotalUsage { get; set; }

        protected override string KeyProperty { get { return "AssetKey"; } }
        protected override string IDProperty { get { return "ID"; } }
    }

    public interface IAssetType : IComponent
    {
        int AssetType { get; set; }
        string Description { get; }
        string FullDisplayName { get; }
    }

    public interface IAssetTypeCollection : IComponentCollection
    {
        IEnumerable<IAssetType> PurchasedAssetTypes { get; }
    }

    /// <summary>Holds the AssetType number for AssetType (a class cannot declare a member of its own name).</summary>
    public abstract class AssetTypeRecord : StoredComponent
    {
        public int AssetType { get; set; }
    }

    /// <summary>Key AssetType (the asset type number).</summary>
    public class AssetType : AssetTypeRecord, IAssetType
    {
        public string Description { get; set; }
        public string FullDisplayName { get; set; }
        /// <summary>Whether the site bought the module for this asset type.</summary>
        public bool IsPurchased { get; set; }

        protected override string KeyProperty { get { return "AssetType"; } }
    }

    public class AssetTypeCollection : StoredCollection<AssetType>, IAssetTypeCollection
    {
        /// <summary>The loaded asset types that are purchased.</summary>
        public IEnumerable<IAssetType> PurchasedAssetTypes
        {
            get { return Items.Cast<AssetType>().Where(t => t.IsPurchased).Cast<IAssetType>().ToList(); }
        }
    }

    public interface IEquipmentType : IComponent
    {
        string Description { get; }
    }

    /// <summary>Kept with its charge.</summary>
    public class EquipmentType : CodeComponent, IEquipmentType
    {
    }

    public interface IVehicleType : IComponent
    {
        string Code { get; set; }
        string Description { get; }
    }

    /// <summary>Kept with its charge.</summary>
    public class VehicleType : CodeComponent, IVehicleType
    {
    }
}
