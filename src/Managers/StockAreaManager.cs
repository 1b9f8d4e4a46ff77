// The Resources Manager's own stock-area links: the stock areas a supervisor manages
// (Manager = the supervisor, StockArea = the area).
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Inventory;
using Welririx.Resources;

namespace Welririx.ResourcesManager
{
    public interface IStockAreaManager : IComponent
    {
        IEmployee Manager { get; }
        IStockArea StockArea { get; set; }
        Result Load(DBOperativeCollection operatives);
    }

    public interface IStockAreaManagerCollection : IComponentCollection
    {
        string Manager { get; set; }
    }

    /// <summary>The stock-area link as the stock-area pop-up handles it.</summary>
    public abstract class StockAreaManagerBase : ManagerLinkBase, IStockAreaManager
    {
        protected override string KeyProperty { get { return "StockAreaManagerKey"; } }

        public int StockAreaManagerKey { get; set; }
        public IStockArea StockArea { get; set; }
    }

    public class StockAreaManager : StockAreaManagerBase
    {
    }

    /// <summary>The links of the Manager (an employee id); LoadByID loads them.</summary>
    public class StockAreaManagerCollection : ComponentCollection<StockAreaManager>, IStockAreaManagerCollection
    {
        public string Manager { get; set; }
    }
}
