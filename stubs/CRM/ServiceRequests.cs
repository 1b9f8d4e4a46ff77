// Stand-in for the maker's Welririx.CRM module: service requests, their collection and cost summary,
// and the labour, equipment, vehicle and material costs charged to a service request.
using System;
using System.Data;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.Plant;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;

namespace Welririx.CRM
{
    public interface IServiceRequest : IComponent
    {
        int ServiceRequestNumber { get; set; }
        IEmployee Inspector { get; }
        IRequestType RequestType { get; }
        IRequestPriority Priority { get; }
        IAsset Asset { get; }
        DateTime InitiatedDateTime { get; }
        DateTime InspectedDateTime { get; }
        /// <summary>Adds the summary of the request's stored costs to ds (columns gcSummarySR...).</summary>
        Result SummarizeServiceRequestCosts(ref DataSet ds, string usageType);
    }

    public interface IServiceRequestCollection : IComponentCollection
    {
    }

    /// <summary>Key ServiceRequestNumber.</summary>
    public class ServiceRequest : StoredComponent, IServiceRequest
    {
        public int ServiceRequestNumber { get; set; }
        public string Description { get; set; }
        public IEmployee Inspector { get; set; }
        public IRequestType RequestType { get; set; }
        public IRequestPriority Priority { get; set; }
        public IAsset Asset { get; set; }
        public DateTime InitiatedDateTime { get; set; }
        public DateTime InspectedDateTime { get; set; }
        /// <summary>"Y" once resolved, else "N".</summary>
        public string IsResolved { get; set; }

        protected override string KeyProperty { get { return "ServiceRequestNumber"; } }

        /// <summary>
        /// One row per stored labour, equipment, vehicle and material cost of this request, columns
        /// gcSummarySR{Ordinal, CostKey, Key, ChargeFrom, ChargeEnd, UsageType, Item, Description, Usage,
        /// Units, Comments}; the ordinal is the kind letter (L, F, P, V, M) and the cost key.
        /// </summary>
        public Result SummarizeServiceRequestCosts(ref DataSet ds, string usageType)
        {
            return CostSummary.Build(ref ds, "gcSummarySR", "X.ServiceRequest.ServiceRequestNumber", ServiceRequestNumber, usageType, null,
                new ComponentCollection<LaborInspectionCost>(), new ComponentCollection<FleetEquipmentInspectionCost>(),
                new ComponentCollection<PlantEquipmentInspectionCost>(), new ComponentCollection<VehicleInspectionCost>(),
                new ComponentCollection<MaterialInspectionCost>());
        }
    }

    public class ServiceRequestCollection : StoredCollection<ServiceRequest>, IServiceRequestCollection
    {
    }

    public interface IRequestType : IComponent
    {
        string RequestType { get; }
    }

    /// <summary>Holds the RequestType code for RequestType (a class cannot declare a member of its own name).</summary>
    public abstract class RequestTypeRecord : StoredComponent
    {
        public string RequestType { get; set; }
    }

    /// <summary>Kept with its request (ID RequestType).</summary>
    public class RequestType : RequestTypeRecord, IRequestType
    {
        public string Description { get; set; }

        protected override string IDProperty { get { return "RequestType"; } }
    }

    public interface IRequestPriority : IComponent
    {
        string Code { get; }
    }

    /// <summary>Kept with its request.</summary>
    public class RequestPriority : CodeComponent, IRequestPriority
    {
    }

    #region service request costs
    /// <summary>The fields every service request cost has.</summary>
    public interface IServiceRequestCharge : IComponent
    {
        int CostKey { get; set; }
        IServiceRequest ServiceRequest { get; }
    }

    public interface ILaborInspectionCost : IServiceRequestCharge, ILaborCharge
    {
        DateTime ChargeDateTimeStart { get; set; }
    }

    public interface IFleetEquipmentInspectionCost : IServiceRequestCharge
    {
        IFleetEquipment EquipmentUnit { get; }
        DateTime ChargeDateTimeStart { get; }
    }

    public interface IPlantEquipmentInspectionCost : IServiceRequestCharge
    {
        IPlantEquipment EquipmentUnit { get; }
        DateTime ChargeDateTimeStart { get; }
    }

    public interface IVehicleInspectionCost : IServiceRequestCharge
    {
        IVehicle Vehicle { get; }
        IVehicleType VehicleType { get; }
        DateTime ChargeDateTimeStart { get; }
    }

    public interface IMaterialInspectionCost : IServiceRequestCharge
    {
        IPartCatalog Part { get; }
        double QuantityUsed { get; set; }
    }

    public interface ILaborInspectionCostCollection : IComponentCollection
    {
        string Employee { get; set; }
    }

    public interface IFleetEquipmentInspectionCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
    }

    public interface IPlantEquipmentInspectionCostCollection : IComponentCollection
    {
        int EquipmentUnit { get; set; }
        new Result Clear();
    }

    public interface IVehicleInspectionCostCollection : IComponentCollection
    {
        int Vehicle { get; set; }
    }

    /// <summary>Key CostKey.</summary>
    public class LaborInspectionCost : LaborCharge, ILaborInspectionCost
    {
        public DateTime ChargeDateTimeStart { get; set; }
        public IServiceRequest ServiceRequest { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTimeStart; } }
    }

    /// <summary>Key CostKey.</summary>
    public class FleetEquipmentInspectionCost : EquipmentCharge<IFleetEquipment>, IFleetEquipmentInspectionCost
    {
        public DateTime ChargeDateTimeStart { get; set; }
        public IServiceRequest ServiceRequest { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTimeStart; } }
    }

    /// <summary>Key CostKey.</summary>
    public class PlantEquipmentInspectionCost : EquipmentCharge<IPlantEquipment>, IPlantEquipmentInspectionCost
    {
        public DateTime ChargeDateTimeStart { get; set; }
        public IServiceRequest ServiceRequest { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTimeStart; } }
    }

    /// <summary>Key CostKey.</summary>
    public class VehicleInspectionCost : VehicleCharge, IVehicleInspectionCost
    {
        public DateTime ChargeDateTimeStart { get; set; }
        public IServiceRequest ServiceRequest { get; set; }

        internal override DateTime ChargeFrom { get { return ChargeDateTimeStart; } }
    }

    /// <summary>Key CostKey.</summary>
    public class MaterialInspectionCost : MaterialCharge, IMaterialInspectionCost
    {
        public IServiceRequest ServiceRequest { get; set; }
    }

    public class LaborInspectionCostCollection : StoredCollection<LaborInspectionCost>, ILaborInspectionCostCollection
    {
        public string Employee { get; set; }
    }

    public class FleetEquipmentInspectionCostCollection : StoredCollection<FleetEquipmentInspectionCost>, IFleetEquipmentInspectionCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class PlantEquipmentInspectionCostCollection : StoredCollection<PlantEquipmentInspectionCost>, IPlantEquipmentInspectionCostCollection
    {
        public int EquipmentUnit { get; set; }
    }

    public class VehicleInspectionCostCollection : StoredCollection<VehicleInspectionCost>, IVehicleInspectionCostCollection
    {
        public int Vehicle { get; set; }
    }
    #endregion
}
