/*
 * Opens a session as S1 over work orders dated around 2025-03-10, moves the view date with the
 * edit box and the next and previous rules, and reads which work orders the tree and grid list.
 * The window runs from just after the start of the view day to the range's end, inclusive, so an
 * order at midnight of the view day is left out and one at midnight of the end day is kept.
 * Undated open 2035 stays in every range tried and completed 2036 in none. Hiding group projects
 * swaps the root's menu rule.
 */
using System;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 4: the view date (LoadDate, OnPreviousRule, OnNextRule), the work-order window
    /// (SetViewRange1/7/14/30/All) and the group-project choice (Hide/ShowGroupProjects). The work
    /// orders' root sits behind a licence: it is opened by id and its rules are called directly.</summary>
    public class Job04ViewDateTests
    {
        // S1's work orders around Monday 2025-03-10; 2038 is his only through his group project.
        static readonly string Records = TestSession.People + @"
[Welririx.WorkManagement.GroupProject]
GroupProjectKey=2037
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2031
ScheduledDateTime=2025-03-10 00:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2032
ScheduledDateTime=2025-03-10 08:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2033
ScheduledDateTime=2025-03-11 00:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2034
ScheduledDateTime=2025-03-11 08:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2035
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2036
ScheduledDateTime=2025-03-10 09:00
CompletedDateTime=2025-03-10 10:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2038
AssignedTo.EmployeeID=E1
GroupProject.GroupProjectKey=2037
ScheduledDateTime=2025-03-10 10:00
" + TestSession.Links("GroupProjectManager", "S1", "GroupProject.GroupProjectKey", 2037)
            + TestSession.Links("WorkOrderManager", "S1", "WorkOrder.WorkOrderNumber", 2031, 2032, 2033, 2034, 2035, 2036);

        /// <summary>The work orders the tree shows, by number.</summary>
        static string[] WorkOrderNodes(Shell shell)
        {
            // Strips the "Work Orders." prefix, so "Work Orders.2035" gives "2035"; the numbers
            // all have four digits, so string order is numeric order.
            return TestSession.Children(shell, "Work Orders").Select(id => id.Substring("Work Orders.".Length)).OrderBy(n => n).ToArray();
        }

        /// <summary>
        /// Expanding the root once here lets the range and group-project rules in the tests rebuild
        /// its children for WorkOrderNodes to read.
        /// </summary>
        static Shell OpenOnMarch10()
        {
            var shell = TestSession.Open("S1", Records, "2025-03-10");
            Assert.Null(shell.ExpandNode("Work Orders"));
            return shell;
        }

        [Fact]
        public void Job04_MoveTheViewDateAndRange()
        {
            var shell = TestSession.Open("S1", Records);
            Assert.Null(shell.ExpandNode("Employees"));
            Assert.Null(shell.ExpandNode("Work Orders"));
            // With the default view date, a one-day window holds none of the dated orders, so only
            // undated 2035 is left; this range stays in force through the date moves below.
            Assert.Null(shell.Rule("SetViewRange1"));
            Assert.Equal(new[] { "2035" }, WorkOrderNodes(shell));

            // Changing the date empties the expanded nodes, as Employees shows, so Work Orders is
            // expanded again before each read.
            Assert.Null(shell.Set("ebDate", "2025-03-10"));
            Assert.Empty(TestSession.Children(shell, "Employees"));

            // From 2025-03-11 the one-day window is (03-11 00:00, 03-12 00:00]: 2034 at 08:00 is
            // in, 2033 at 00:00 starts the day and is out, and undated 2035 stays.
            Assert.Null(shell.Rule("OnNextRule"));
            Assert.Equal(new DateTime(2025, 3, 11).ToShortDateString(), ((EditBox)shell.FindControl("ebDate")).Text);
            Assert.Null(shell.ExpandNode("Work Orders"));
            Assert.Equal(new[] { "2034", "2035" }, WorkOrderNodes(shell));
            Assert.Equal(new[] { "2034", "2035" }, TestSession.GridKeys(shell, "gdWorkOrder"));

            // Two steps back from 03-11 give 03-09, whose window (03-09 00:00, 03-10 00:00] ends
            // exactly on 2031, which is therefore kept, while 2032 at 08:00 falls after it.
            Assert.Null(shell.Rule("OnPreviousRule"));
            Assert.Null(shell.Rule("OnPreviousRule"));
            Assert.Equal(new DateTime(2025, 3, 9).ToShortDateString(), ((EditBox)shell.FindControl("ebDate")).Text);
            Assert.Null(shell.ExpandNode("Work Orders"));
            Assert.Equal(new[] { "2031", "2035" }, WorkOrderNodes(shell));
        }

        [Fact]
        public void TheWindowRunsFromAfterTheViewDayToTheRangeEndAndKeepsUnscheduledOpenOrders()
        {
            var shell = OpenOnMarch10();

            // (2025-03-10 00:00, 2025-03-11 00:00]: 2031 starts the day, 2034 is after the end,
            // 2036 is completed; 2035 has no date.
            Assert.Null(shell.Rule("SetViewRange1"));
            Assert.Equal(new[] { "2032", "2033", "2035", "2038" }, WorkOrderNodes(shell));

            // Seven days run to 03-17 00:00 and so take in 2034 at 03-11 08:00.
            Assert.Null(shell.Rule("SetViewRange7"));
            Assert.Equal(new[] { "2032", "2033", "2034", "2035", "2038" }, WorkOrderNodes(shell));

            // The All range drops the date bounds, bringing back 2031 at the start of the view
            // day; completed 2036 stays out.
            Assert.Null(shell.Rule("SetViewRangeAll"));
            Assert.Equal(new[] { "2031", "2032", "2033", "2034", "2035", "2038" }, WorkOrderNodes(shell));
        }

        [Fact]
        public void HidingGroupProjectsDropsTheWorkOrdersOnlyTheyBring()
        {
            var shell = OpenOnMarch10();

            Assert.Null(shell.Rule("HideGroupProjects"));
            Assert.DoesNotContain("2038", WorkOrderNodes(shell));
            Assert.DoesNotContain("2038", TestSession.GridKeys(shell, "gdWorkOrder"));
            // Once the projects are hidden, the root's menu offers the opposite rule.
            Assert.True(TestSession.Tree(shell).FindNode("Work Orders").ContextMenu.HasRule("ShowGroupProjects"));

            Assert.Null(shell.Rule("ShowGroupProjects"));
            Assert.Contains("2038", WorkOrderNodes(shell));
            Assert.True(TestSession.Tree(shell).FindNode("Work Orders").ContextMenu.HasRule("HideGroupProjects"));
        }
    }
}
