// Stand-in for the maker's Welririx.Inventory.MaterialsManagement module: purchase order line items
// and purchase requests (requisition lines) of a part.
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Inventory.MaterialsManagement
{
    public interface IPurchaseOrderLineItemCollection : IComponentCollection
    {
        Result Load(DBOperativeCollection items, DBOperativeCollection restrictions, DBOperativeCollection order,
            bool distinct, bool brief, object scope);
    }

    /// <summary>Key PurchaseOrderKey, ID ReferenceNumber.</summary>
    public class PurchaseOrder : StoredComponent
    {
        public int PurchaseOrderKey { get; set; }
        public string ReferenceNumber { get; set; }

        protected override string KeyProperty { get { return "PurchaseOrderKey"; } }
        protected override string IDProperty { get { return "ReferenceNumber"; } }
    }

    /// <summary>A part ordered on a purchase order (key LineItemKey).</summary>
    public class PurchaseOrderLineItem : StoredComponent
    {
        public int LineItemKey { get; set; }
        public PurchaseOrder PurchaseOrder { get; set; }
        public IPartCatalog PartCatalog { get; set; }
        public double QuantityOrdered { get; set; }
        public double QuantityReceived { get; set; }

        protected override string KeyProperty { get { return "LineItemKey"; } }
    }

    public class PurchaseOrderLineItemCollection : StoredCollection<PurchaseOrderLineItem>, IPurchaseOrderLineItemCollection
    {
    }

    public interface IPurchaseOrderRequestCollection : IComponentCollection
    {
        Result Load(DBOperativeCollection items, DBOperativeCollection restrictions, DBOperativeCollection order,
            bool distinct, bool brief, object scope);
    }

    /// <summary>Key RequisitionKey; status "O" open, "C" closed, "M" moved to a purchase order.</summary>
    public class Requisition : StoredComponent
    {
        public int RequisitionKey { get; set; }
        public string RequisitionStatus { get; set; }

        protected override string KeyProperty { get { return "RequisitionKey"; } }
    }

    /// <summary>A part asked for on a requisition (key LineItemSingleKey).</summary>
    public class RequisitionLine : StoredComponent
    {
        public int LineItemSingleKey { get; set; }
        public Requisition Requisition { get; set; }
        public IPartCatalog Part { get; set; }
        public double Quantity { get; set; }

        protected override string KeyProperty { get { return "LineItemSingleKey"; } }
    }

    /// <summary>A purchase request for a requisition line (key RequestKey).</summary>
    public class PurchaseOrderRequest : StoredComponent
    {
        public int RequestKey { get; set; }
        public RequisitionLine RequisitionLine { get; set; }

        protected override string KeyProperty { get { return "RequestKey"; } }
    }

    public class PurchaseOrderRequestCollection : StoredCollection<PurchaseOrderRequest>, IPurchaseOrderRequestCollection
    {
    }
}
