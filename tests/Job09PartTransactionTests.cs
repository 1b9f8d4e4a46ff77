using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 9: part transactions from a part node's menu (IssueTransaction, ReserveTransaction,
    /// ReceiptTransaction, AdjustTransaction, TransferTransaction). The Stock Area root is behind a
    /// licence: it is opened by id.</summary>
    public class Job09PartTransactionTests
    {
        // S1 keeps MAIN, which holds part P-1.
        const string Records = TestSession.People + TestSession.MainStockArea + @"
[Welririx.Inventory.PartCatalog]
PartKey=2202
PartNumber=P-1
PartClassification.Code=PIPE
[Welririx.Inventory.StockInformation]
StockInformationKey=2203
StockArea.StockArea=MAIN
Part.PartNumber=P-1
QuantityOnHand=10
";

        [Fact]
        public void Job09_PartTransactions()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Stock Area");
            shell.ExpandNode("Stock Area.MAIN");
            shell.ExpandNode("Stock Area.Part.MAIN");

            var rules = new[] { "IssueTransaction", "ReserveTransaction", "ReceiptTransaction", "AdjustTransaction", "TransferTransaction" };
            foreach (string rule in rules)
                Assert.Null(shell.Menu("Stock Area.Part.MAIN.P-1", rule));

            var windows = shell.Windows.OfType<OtherModuleWindow>().ToArray();
            Assert.All(windows, w => Assert.Equal("Welririx.Inventory.Transactions.TransactionsApplet", w.Moniker));
            Assert.Equal(new[] { "Issue", "Reserve", "Receipt", "Adjustment", "Transfer" }, windows.Select(w => (string)w.Args[1]));
            Assert.All(windows, w => Assert.Equal(new object[] { "MAIN", w.Args[1], "P-1" }, w.Args));
        }
    }
}
