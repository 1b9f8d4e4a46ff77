/*
 * Checks trusted supervisors. A supervisor adds a trust through a popup, and it is stored as a
 * TrustedSupervisorManager with IsInquireOnly as "Y" or "N". The trusted supervisor then picks the
 * truster in ddbSupervisors to see the truster's tree. A read-only trust hides every command and
 * the Trusted Supervisors node, and a full trust lets the list be changed. The drop-down offers
 * only supervisors who trust the signed-in user.
 */
using System.Linq;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 14: trusted supervisors (OnAddTrustSupervisor / OnAddListRule ->
    /// TrustedSupervisorPopApplet; RuleDeleteTrustedSupervisor; OnSelectSupervisor).</summary>
    public class Job14TrustedSupervisorTests
    {
        /// <summary>The people, S1 trusting S2 (read-only when inquireOnly is "Y").</summary>
        static string Trusting(string inquireOnly)
        {
            // The records end with a newline, so the caller can append more of them.
            return TestSession.People + @"
[Welririx.ResourcesManager.TrustedSupervisorManager]
Manager.EmployeeID=S1
TrustedSupervisor.EmployeeID=S2
IsInquireOnly=" + inquireOnly + "\n";
        }

        [Fact]
        public void Job14_TrustedSupervisors()
        {
            var shell = TestSession.Open("S1", TestSession.People);
            shell.ClickNode("Trusted Supervisors");

            Assert.Null(shell.AddRow("gdTrustedSupervisors"));
            Assert.Null(shell.Select("gdSupervisors", 1));   // S2, the only other supervisor
            Assert.Null(shell.Set("cbInquireOnly", "false"));
            // The grid add opens the popup: pick S2, leave the inquire-only box off, and save the
            // trust.
            Assert.Null(shell.Rule("OnTrustSupervisors"));

            TrustedSupervisorManager trust = TestSession.Stored<TrustedSupervisorManager>().Single();
            Assert.Equal("S2", trust.TrustedSupervisor.EmployeeID);
            // An unticked inquire-only box is stored as "N".
            Assert.Equal("N", trust.IsInquireOnly);
            var grid = (Grid)shell.FindControl("gdTrustedSupervisors");
            // The row is selected first, because its cells are read through SelectedRows.
            shell.Select("gdTrustedSupervisors", 1);
            Assert.Equal("S2", grid.State.SelectedRows[0].Cells["gcEmployeeID"].Value);
            // The grid shows the stored "N" as false.
            Assert.Equal(false, grid.State.SelectedRows[0].Cells["gcInquireOnly"].Value);

            Assert.Null(shell.DeleteRow("gdTrustedSupervisors", 1));

            Assert.Empty(TestSession.Stored<TrustedSupervisorManager>());
            // Select returns non-null when the row does not exist, which here proves the grid is
            // empty.
            Assert.NotNull(shell.Select("gdTrustedSupervisors", 1));   // no row left
        }

        [Fact]
        public void AReadOnlyTrustShowsTheOtherSupervisorsTreeWithoutCommands()
        {
            var shell = TestSession.Open("S2", Trusting("Y"));

            // S2, trusted read-only, switches the tree to S1's list.
            Assert.Null(shell.Set("ddbSupervisors", "S1"));
            shell.ExpandNode("Employees");

            Assert.Equal(new[] { "Employees.E1", "Employees.E2", "Employees.EMPTIMEBANKNODE" }, TestSession.Children(shell, "Employees"));
            Assert.Empty(TestSession.MenuRules(shell, "Employees"));
            Assert.Empty(TestSession.MenuRules(shell, "Employees.E1"));
            var grid = (Grid)shell.FindControl("EmployeeGrid1");
            Assert.False(grid.CanAdd);
            Assert.False(grid.CanDelete);
            // Both menus are empty and the grid forbids add and delete, and the Trusted
            // Supervisors node is absent while viewing another's tree.
            Assert.Null(TestSession.Tree(shell).FindNode("Trusted Supervisors"));
        }

        [Fact]
        public void AFullTrustLetsTheTrustedSupervisorChangeTheOtherList()
        {
            var shell = TestSession.Open("S2", Trusting("N"));
            shell.Set("ddbSupervisors", "S1");
            shell.ExpandNode("Employees");

            Assert.Contains("OnAddListRule", TestSession.MenuRules(shell, "Employees"));
            // With full trust, S2 can delete from S1's list.
            Assert.Null(shell.Menu("Employees.E1", "OnDeleteRule"));

            Assert.Equal(new[] { "Employees.E2", "Employees.EMPTIMEBANKNODE" }, TestSession.Children(shell, "Employees"));

            Assert.Null(shell.Set("ddbSupervisors", "S2"));
            shell.ExpandNode("Employees");
            // Switching back to S2's own tree shows only the time bank node.
            Assert.Equal(new[] { "Employees.EMPTIMEBANKNODE" }, TestSession.Children(shell, "Employees"));
        }

        [Fact]
        public void TheSupervisorDropDownOffersOnlyWhoTrustsTheUserEvenWithAnEmptyID()
        {
            // An employee stored without an ID signs in under the empty ID; S1 trusts S2, not him.
            var shell = TestSession.Open("", Trusting("Y") + "[Welririx.Resources.Employee]\nContact.Identity.FirstName=Ned\n");

            var supervisors = (DropDownBox)shell.FindControl("ddbSupervisors");
            // The only item is the user's own entry with the empty ID; S1 is not offered because
            // S1 trusts S2, not this user.
            Assert.Equal(new[] { "" }, supervisors.Items.Cast<DropDownItem>().Select(i => i.Value).ToArray());
        }
    }
}
