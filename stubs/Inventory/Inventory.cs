// Stand-in for the maker's Welririx.Inventory module: stock areas, the part catalogue, stock
// information (a part held in a stock area), issue and reserve transactions.
using System;
using Welririx.CRM;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.WorkManagement;

namespace Welririx.Inventory
{
    public interface IStockArea : IComponent
    {
        int StockAreaKey { get; set; }
        string StockArea { get; set; }
        /// <summary>True for a stored stock area that is open (active).</summary>
        bool HasStockAreaAccess();
    }

    public interface IStockAreaCollection : IComponentCollection
    {
    }

    /// <summary>Holds the StockArea ID for StockArea (a class cannot declare a member of its own name).</summary>
    public abstract class StockAreaRecord : StoredComponent
    {
        public string StockArea { get; set; }
    }

    /// <summary>Key StockAreaKey, ID StockArea.</summary>
    public class StockArea : StockAreaRecord, IStockArea
    {
        public int StockAreaKey { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }

        protected override string KeyProperty { get { return "StockAreaKey"; } }
        protected override string IDProperty { get { return "StockArea"; } }

        public bool HasStockAreaAccess()
        {
            Row stored = FindRow();
            if (stored == null) return false;
            var area = new StockArea();
            area.FromRow(stored);
            return area.IsActive;
        }
    }

    public class StockAreaCollection : StoredCollection<StockArea>, IStockAreaCollection
    {
    }

    public interface IPartCatalog : IComponent
    {
        int PartKey { get; }
        string PartNumber { get; set; }
        IPartClassification PartClassification { get; }
        /// <summary>The part's stock information; Load(query) fills it.</summary>
        IStockInformationCollection PartStockInformation { get; }
    }

    /// <summary>Key PartKey, ID PartNumber.</summary>
    public class PartCatalog : StoredComponent, IPartCatalog
    {
        IStockInformationCollection stockInformation;

        public int PartKey { get; set; }
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasure { get; set; }
        public IPartClassification PartClassification { get; set; }

        protected override string KeyProperty { get { return "PartKey"; } }
        protected override string IDProperty { get { return "PartNumber"; } }

        public IStockInformationCollection PartStockInformation
        {
            get { return stockInformation ?? (stockInformation = new StockInformationCollection()); }
        }
    }

    public interface IPartClassification : IComponent
    {
        string Code { get; }
    }

    /// <summary>Kept with its part (ID Code).</summary>
    public class PartClassification : CodeComponent, IPartClassification
    {
    }

    public interface IStockInformation : IComponent
    {
        IPartCatalog Part { get; }
    }

    public interface IStockInformationCollection : IComponentCollection
    {
        int MaxCollectionRecords { get; set; }
        /// <summary>Filter: the stock area key.</summary>
        int StockArea { get; set; }
    }

    /// <summary>A part held in a stock area (key StockInformationKey).</summary>
    public class StockInformation : StoredComponent, IStockInformation
    {
        public int StockInformationKey { get; set; }
        public IStockArea StockArea { get; set; }
        public IPartCatalog Part { get; set; }
        public double QuantityOnHand { get; set; }
        /// <summary>1 once deleted, else 0.</summary>
        public int IsDeleted { get; set; }

        protected override string KeyProperty { get { return "StockInformationKey"; } }
    }

    public class StockInformationCollection : StoredCollection<StockInformation>, IStockInformationCollection
    {
        public int StockArea { get; set; }
    }

    public interface IIssueTransactionCollection : IComponentCollection
    {
    }

    /// <summary>Parts issued from stock to a work order, group project or service request (key TransactionKey).</summary>
    public class IssueTransaction : StoredComponent
    {
        public int TransactionKey { get; set; }
        public IStockInformation StockInformation { get; set; }
        public IPartCatalog Part { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public IGroupProject GroupProject { get; set; }
        public IServiceRequest ServiceRequestNumber { get; set; }
        public double Quantity { get; set; }
        public DateTime TransactionDateTime { get; set; }

        protected override string KeyProperty { get { return "TransactionKey"; } }
    }

    public class IssueTransactionCollection : StoredCollection<IssueTransaction>, IIssueTransactionCollection
    {
    }

    public interface IPartReserveTransactionCollection : IComponentCollection
    {
        /// <summary>Filter: the part key.</summary>
        int Part { get; set; }
        /// <summary>Filter: the stock area key.</summary>
        int StockArea { get; set; }
    }

    /// <summary>Parts reserved in a stock area for a work order (key TransactionKey).</summary>
    public class PartReserveTransaction : StoredComponent
    {
        public int TransactionKey { get; set; }
        public IPartCatalog Part { get; set; }
        public IStockArea StockArea { get; set; }
        public IWorkOrder WorkOrder { get; set; }
        public double Quantity { get; set; }
        public DateTime ReserveDateTime { get; set; }

        protected override string KeyProperty { get { return "TransactionKey"; } }
    }

    public class PartReserveTransactionCollection : StoredCollection<PartReserveTransaction>, IPartReserveTransactionCollection
    {
        public int Part { get; set; }
        public int StockArea { get; set; }
    }
}
