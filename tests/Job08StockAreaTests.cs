/*
 * Checks how S1 keeps the Stock Area branch, whose nodes are named by the area itself. Areas are
 * added through OnAddListRule answered with a name, or through the stock-area popup. That popup
 * can be filled either by its lookup or by typing, and it refuses an area already in the list with
 * a message. Results are checked through the stored StockAreaManager links and the tree.
 */
using System.Linq;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 8: keeping my stock areas (OnAddListRule -> the stock-area picker -> OnAddStockArea,
    /// StockAreaPopApplet; OnDeleteRule). The Stock Area root is behind a licence: it is opened by id.</summary>
    public class Job08StockAreaTests
    {
        // S1 keeps MAIN; EAST is nobody's.
        const string Records = TestSession.People + TestSession.MainStockArea + @"
[Welririx.Inventory.StockArea]
StockAreaKey=2202
StockArea=EAST
IsActive=Y
";

        /// <summary>
        /// The names of the areas linked to the supervisor, sorted so the checks do not depend on
        /// storage order.
        /// </summary>
        static string[] AreasOf(string supervisor)
        {
            return TestSession.Stored<StockAreaManager>(l => l.Manager.EmployeeID == supervisor).Select(l => l.StockArea.StockArea).OrderBy(a => a).ToArray();
        }

        [Fact]
        public void Job08_KeepMyStockAreas()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Stock Area");

            Assert.Null(shell.Rule("OnAddListRule"));
            Assert.Null(shell.Answer("EAST"));

            // MAIN comes with the shared records, so EAST joins it.
            Assert.Equal(new[] { "EAST", "MAIN" }, AreasOf("S1"));
            Assert.Contains("Stock Area.EAST", TestSession.Children(shell, "Stock Area"));

            Assert.Null(shell.Menu("Stock Area.EAST", "OnDeleteRule"));

            Assert.Equal(new[] { "MAIN" }, AreasOf("S1"));
            Assert.DoesNotContain("Stock Area.EAST", TestSession.Children(shell, "Stock Area"));
        }

        [Fact]
        public void ThePopupAddsTheAreaFoundAndRefusesOneAlreadyInMyList()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Stock Area");
            // The popup is opened directly, with S1 as the supervisor it adds for.
            Assert.Null(shell.OpenChild("Welririx.ResourcesManager.StockAreaPopApplet", "S1"));

            Assert.Null(shell.Rule("OpenStockAreaPopup"));
            Assert.Null(shell.Answer("EAST"));
            // The lookup fills the popup with EAST, and the update rule saves it and returns to
            // the browser page.
            Assert.Null(shell.Rule("UpdateStockAreaManagerRule"));

            Assert.Equal(new[] { "EAST", "MAIN" }, AreasOf("S1"));
            Assert.Equal("ResourcesManagerBrowser.aspx", shell.ActivePage.ViewPage);
            Assert.Contains("Stock Area.EAST", TestSession.Children(shell, "Stock Area"));

            Assert.Null(shell.OpenChild("Welririx.ResourcesManager.StockAreaPopApplet", "S1"));
            // This time the area is typed into the popup, not looked up.
            Assert.Null(shell.Set("ebStockArea", "MAIN"));
            Assert.Null(shell.Rule("UpdateStockAreaManagerRule"));

            // MAIN is already S1's, so the save is refused and the list stays unchanged.
            Assert.Contains(shell.Messages, m => m.Contains("duplicate Stock Area"));
            Assert.Equal(new[] { "EAST", "MAIN" }, AreasOf("S1"));
        }
    }
}
