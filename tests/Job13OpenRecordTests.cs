/*
 * Checks that the viewer and calendar rules open the other module's window for the right record.
 * The window is kept with its moniker and arguments. LastViewer formats the latest such window as
 * "moniker(arg, arg)" so one string comparison checks both.
 */
using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 13: opening a record in the other module's viewer (OpenViewerRule, GridOpenViewerRule,
    /// RuleUpdateEmp, OpenEmployeeCalendar). The Work Orders root is behind a licence: it is opened by id.</summary>
    public class Job13OpenRecordTests
    {
        /// <summary>
        /// The records are static readonly, not const, because they are built with a
        /// TestSession.Links call.
        /// </summary>
        static readonly string Records = TestSession.People + @"
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2241
Description=Fix leak
" + TestSession.Links("WorkOrderManager", "S1", "WorkOrder.WorkOrderNumber", 2241);

        static string LastViewer(Shell shell)
        {
            OtherModuleWindow w = shell.Windows.OfType<OtherModuleWindow>().Last();
            // Each argument goes through ToString, so a bool shows as True or False.
            return w.Moniker + "(" + string.Join(", ", w.Args.Select(a => a.ToString()).ToArray()) + ")";
        }

        [Fact]
        public void Job13_OpenARecord()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");

            Assert.Null(shell.Menu("Employees.E1", "OpenViewerRule"));
            Assert.Equal("Welririx.Resources.EmployeeViewerApplet(E1)", LastViewer(shell));

            Assert.Null(shell.Menu("Employees.E1", "OpenEmployeeCalendar"));
            // The calendar gets the employee ID and a false flag.
            Assert.Equal("Welririx.Core.Scheduling.ScheduleCalendarApplet(E1, False)", LastViewer(shell));

            shell.ClickNode("Employees");
            // The grid rule takes the row's employee ID as its argument.
            Assert.Null(shell.Rule("RuleUpdateEmp", "E2"));
            Assert.Equal("Welririx.Resources.EmployeeViewerApplet(E2)", LastViewer(shell));

            shell.ExpandNode("Work Orders");
            Assert.Null(shell.Menu("Work Orders.2241", "OpenViewerRule"));
            Assert.Equal("Welririx.WorkManagement.WorkOrderViewerApplet(2241)", LastViewer(shell));
            Assert.Null(shell.Rule("GridOpenViewerRule", "2241"));
            // The grid viewer opens a second work order viewer window, so two are counted.
            Assert.Equal(2, shell.Windows.OfType<OtherModuleWindow>().Count(w => w.Moniker.EndsWith("WorkOrderViewerApplet")));
        }
    }
}
