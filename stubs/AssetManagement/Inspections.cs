// Stand-in for the maker's Welririx.AssetManagement inspections: the common inspection record, its
// collection, the inspection types, the per-asset-type monikers (BaseClassUtil) and the labour,
// equipment and vehicle costs charged to an inspection.
using System;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Resources;

namespace Welririx.AssetManagement
{
    /// <summary>Where an inspection comes from; ASSETUI marks costs entered from the inspection screens.</summary>
    public enum AssetInspectionSource { Service, Component, Condition, Feature, ASSETUI }

    public interface IAssetInspection : IComponent
    {
        int CommonInspectionKey { get; set; }
        int InspectionNumber { get; }
        string InspectionType { get; }
        DateTime ScheduledDateTime { get; }
        IEmployee AssignedTo { get; }
        IAssetType AssetType { get; }
        AssetInspectionSource Source { get; }
    }

    public interface IAssetInspectionCollection : IComponentCollection
    {
        Result Load(object unused, DBOperativeCollection operatives);
    }

    /// <summary>Key CommonInspectionKey. The inspection number is unique over the asset types.</summary>
    public class AssetInspection : StoredComponent, IAssetInspection
    {
        public int CommonInspectionKey { get; set; }
        public int InspectionNumber { get; set; }
        public string InspectionType { get; set; }
        public DateTime ScheduledDateTime { get; set; }
        public DateTime CompletedDateTime { get; set; }
        public IEmployee AssignedTo { get; set; }
        public IAssetType AssetType { get; set; }
        public AssetInspectionSource Source { get; set; }

        protected override string KeyProperty { get { return "CommonInspectionKey"; } }

        /// <summary>The one-letter source code the cost records are filed under.</summary>
        internal static string SourceCode(AssetInspectionSource source)
        {
            switch (source)
            {
                case AssetInspectionSource.Component: return "P";
                case AssetInspectionSource.Condition: return "C";
                case AssetInspectionSource.Feature: return "F";
                default: return "S";
            }
        }
    }

    public class AssetInspectionCollection : StoredCollection<AssetInspection>, IAssetInspectionCollection
    {
    }

    /// <summary>An inspection type (key InspectionTypeKey), found by its name InspectionType.</summary>
    public class AssetInspectionType : StoredComponent
    {
        public int InspectionTypeKey { get; set; }
        public string InspectionType { get; set; }

        protected override string KeyProperty { get { return "InspectionTypeKey"; } }
    }

    /// <summary>The monikers that belong to an asset type's inspections.</summary>
    public static class BaseClassUtil
    {
        static bool Known(int assetType)
        {
            return assetType > 0 && Store.Find(typeof(AssetType), assetType) != null;
        }

        /// <summary>The viewer of a stored asset type's inspections, or "" for an unknown type.</summary>
        public static string GetAssetInspectionAppletMoniker(int assetType, string source)
        {
            return Known(assetType) ? "Welririx.AssetManagement.AssetInspectionViewerApplet" : "";
        }

        /// <summary>
        /// The component of a stored asset type's inspection table, or "" for an unknown type. The
        /// stand-in keeps every asset type's inspections in the common AssetInspection table.
        /// </summary>
        public static string GetAssetInspectionTableMoniker(int assetType, string source)
        {
            return Known(assetType) ? "Welririx.AssetManagement.AssetInspection" : "";
        }

        /// <summary>
        /// The component of a stored asset type's inspection types, or "" for an unknown type. The
        /// stand-in keeps every asset type's inspection types in the common AssetInspectionType table.
        /// </summary>
        public static string GetAssetInspectionTypeTableMoniker(int assetType, string source)
        {
            return Known(assetType) ? "Welririx.AssetManagement.AssetInspectionType" : "";
        }
    }

    #region inspection costs
    /// <summary>The fields that file a cost under an inspection.</summary>
    public interface IInspectionCharge : IComponent
    {
        int CostKey { get; set; }
        IAssetType AssetType { get; }
        int InspectionKey { get; set; }
        AssetInspectionSource Source { get; set; }
        int InspectionType { get; set; }
    }

    public interface IAssetInspectionLaborCost : IInspectionCharge, ILaborCharge
    {
        DateTime ChargeDateTime { get; set; }
    }

    public interface IAssetInspectionFleetEquipmentCost : IInspectionCharge
    {
        IFleetEquipment EquipmentUnit { get; }
    }

    public interface IAssetInspectionPlantEquipmentCost : IInspectionCharge
    {
        IPlantEquipment EquipmentUnit { get; }
    }

    public interface IAssetInspectionVehicleCost : IInspectionCharge
    {
        IVehicle Vehicle { get; }
        IVehicleType VehicleType { get; }
    }

    public interface IAssetInspectionLaborCostCollection : IComponentCollection { }
    public interface IAssetInspectionFleetEquipmentCostCollection : IComponentCollection { }
    public interface IAssetInspectionPlantEquipmentCostCollection : IComponentCollection { }
    public interface IAssetInspectionVehicleCostCollection : IComponentCollection { }

    /// <summary>Key CostKey. A query on Source compares the one-letter source code (see WorkCharge).</summary>
    public class AssetInspectionLaborCost : LaborCharge, IAssetInspectionLaborCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IAssetType AssetType { get; set; }
        public int InspectionKey { get; set; }
        public AssetInspectionSource Source { get; set; }
        public int InspectionType { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    /// <summary>Key CostKey. A query on Source compares the one-letter source code (see WorkCharge).</summary>
    public class AssetInspectionFleetEquipmentCost : EquipmentCharge<IFleetEquipment>, IAssetInspectionFleetEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IAsset Asset { get; set; }
        public IAssetType AssetType { get; set; }
        public int InspectionKey { get; set; }
        public AssetInspectionSource Source { get; set; }
        public int InspectionType { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    /// <summary>Key CostKey. A query on Source compares the one-letter source code (see WorkCharge).</summary>
    public class AssetInspectionPlantEquipmentCost : EquipmentCharge<IPlantEquipment>, IAssetInspectionPlantEquipmentCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IAsset Asset { get; set; }
        public IAssetType AssetType { get; set; }
        public int InspectionKey { get; set; }
        public AssetInspectionSource Source { get; set; }
        public int InspectionType { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    /// <summary>Key CostKey. A query on Source compares the one-letter source code (see WorkCharge).</summary>
    public class AssetInspectionVehicleCost : VehicleCharge, IAssetInspectionVehicleCost
    {
        public DateTime ChargeDateTime { get; set; }
        public IAsset Asset { get; set; }
        public IAssetType AssetType { get; set; }
        public int InspectionKey { get; set; }
        public AssetInspectionSource Source { get; set; }
        public int InspectionType { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTime; } }
    }

    public class AssetInspectionLaborCostCollection : StoredCollection<AssetInspectionLaborCost>, IAssetInspectionLaborCostCollection { }
    public class AssetInspectionFleetEquipmentCostCollection : StoredCollection<AssetInspectionFleetEquipmentCost>, IAssetInspectionFleetEquipmentCostCollection { }
    public class AssetInspectionPlantEquipmentCostCollection : StoredCollection<AssetInspectionPlantEquipmentCost>, IAssetInspectionPlantEquipmentCostCollection { }
    public class AssetInspectionVehicleCostCollection : StoredCollection<AssetInspectionVehicleCost>, IAssetInspectionVehicleCostCollection { }
    #endregion
}
