/*
 * Checks how S1 keeps the Work Orders and Group Projects branches. Work is added through
 * OnAddListRule answered with a number, or through the work order popup opened for a given
 * supervisor, and removed through the node menu or the grid. Duplicates are judged per supervisor.
 * A record linked to two supervisors keeps the other one's link when one removes it.
 */
using System.Linq;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 10: keeping my work (OnAddListRule on Work Orders / Group Projects / Services ->
    /// the lookups -> ReturnFromAdd*; OnDeleteRule, RuleDelete*List). The work roots are behind a
    /// licence: they are opened by id.</summary>
    public class Job10WorkListTests
    {
        // S1 keeps work order 2211 and group project 2214, which S2 keeps too; 2212 is nobody's.
        static readonly string Records = TestSession.People + @"
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2211
Description=Fix leak
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2212
Description=Paint hydrant
[Welririx.WorkManagement.GroupProject]
GroupProjectKey=2214
ProjectDescription=Main renewal
" + TestSession.Links("WorkOrderManager", "S1", "WorkOrder.WorkOrderNumber", 2211)
            + TestSession.Links("GroupProjectManager", "S1", "GroupProject.GroupProjectKey", 2214)
            + TestSession.Links("GroupProjectManager", "S2", "GroupProject.GroupProjectKey", 2214);

        /// <summary>
        /// The supervisor's work order numbers, sorted ascending.
        /// </summary>
        static int[] WorkOrdersOf(string supervisor)
        {
            return TestSession.Stored<WorkOrderManager>(l => l.Manager.EmployeeID == supervisor).Select(l => l.WorkOrder.WorkOrderNumber).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// The supervisors linked to the group project, sorted.
        /// </summary>
        static string[] GroupProjectManagers(int key)
        {
            return TestSession.Stored<GroupProjectManager>(l => l.GroupProject.GroupProjectKey == key).Select(l => l.Manager.EmployeeID).OrderBy(m => m).ToArray();
        }

        [Fact]
        public void Job10_KeepMyWork()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Work Orders");

            Assert.Null(shell.Rule("OnAddListRule"));
            Assert.Null(shell.Answer("2212"));
            Assert.Null(shell.Rule("OnAddListRule"));
            // Adding 2212 a second time must not make a second link, so it shows once below.
            Assert.Null(shell.Answer("2212"));

            Assert.Equal(new[] { 2211, 2212 }, WorkOrdersOf("S1"));
            Assert.Contains("Work Orders.2212", TestSession.Children(shell, "Work Orders"));

            // Deleting the node removes S1's link to 2212 but leaves 2211.
            Assert.Null(shell.Menu("Work Orders.2212", "OnDeleteRule"));

            Assert.Equal(new[] { 2211 }, WorkOrdersOf("S1"));
            Assert.DoesNotContain("Work Orders.2212", TestSession.Children(shell, "Work Orders"));
        }

        [Fact]
        public void TheWorkOrderPopupChecksDuplicatesForTheSupervisorItAddsFor()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Work Orders");

            Assert.Null(shell.OpenChild("Welririx.ResourcesManager.WorkOrderPopApplet", "S2"));
            // 2211 is S1's but not S2's, so adding it for S2 is not a duplicate and no such
            // message shows.
            Assert.Null(shell.Answer("2211"));

            Assert.Equal(new[] { 2211 }, WorkOrdersOf("S2"));
            Assert.DoesNotContain(shell.Messages, m => m.Contains("duplicate Work Order"));
        }

        [Fact]
        public void RemovingAGroupProjectFromMyGridKeepsAnotherSupervisorsLink()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Group Projects");
            // Clicking the branch fills gdGroupProject, where row 1 is 2214.
            shell.ClickNode("Group Projects");

            Assert.Null(shell.DeleteRow("gdGroupProject", 1));

            // Only S1's link is removed; S2's link to the same project stays.
            Assert.Equal(new[] { "S2" }, GroupProjectManagers(2214));
        }
    }
}
