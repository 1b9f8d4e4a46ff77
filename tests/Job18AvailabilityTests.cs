using System.Collections.Generic;
using System.Linq;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 18: an employee's availability (OpenAvailabilityRule, EditAvailabilityRule ->
    /// the Resources module's availability window -> UpdateAvailabilityDelegate; DeleteAvailabilityRule).</summary>
    public class Job18AvailabilityTests
    {
        // E1 works Monday and Tuesday mornings.
        const string Records = TestSession.People + @"
[Welririx.Resources.Availability]
ResourceAvailabilityKey=2501
Employee.EmployeeID=E1
DayOfWeek=1
AlternatingWeekString=All
ShiftBeginTime=2000-01-01 07:00
ShiftEndTime=2000-01-01 12:00
[Welririx.Resources.Availability]
ResourceAvailabilityKey=2502
Employee.EmployeeID=E1
DayOfWeek=2
AlternatingWeekString=All
ShiftBeginTime=2000-01-01 07:00
ShiftEndTime=2000-01-01 12:00
";

        /// <summary>The grid's rows: "key day begin-end".</summary>
        static string[] Shown(Shell shell)
        {
            var rows = new List<string>();
            for (int n = 1; shell.Select("EmployeeAvailability_Grid1", n) == null; n++)
            {
                GridState.GridCellCollection cells = ((Grid)shell.FindControl("EmployeeAvailability_Grid1")).State.SelectedRows[0].Cells;
                rows.Add(cells["gcDayOfWeek"].Value + " " + ((System.DateTime)cells["gcShiftBegin"].Value).ToString("HH:mm")
                    + "-" + ((System.DateTime)cells["gcShiftEnd"].Value).ToString("HH:mm"));
            }
            return rows.ToArray();
        }

        [Fact]
        public void AvailabilityRowsAreAddedChangedAndRemovedInTheEmployeesGrid()
        {
            var shell = TestSession.Open("S1", Records);
            Assert.Null(shell.ExpandNode("Employees"));
            Assert.Null(shell.ClickNode("Employees.EmpSchedule.E1"));
            Assert.Equal(new[] { "1 07:00-12:00", "2 07:00-12:00" }, Shown(shell));

            Assert.Null(shell.AddRow("EmployeeAvailability_Grid1"));
            Assert.Null(shell.Answer("5", "13:00", "17:30"));
            Assert.Equal(new[] { "1 07:00-12:00", "2 07:00-12:00", "5 13:00-17:30" }, Shown(shell));

            Assert.Null(shell.Zoom("EmployeeAvailability_Grid1", 1));
            Assert.Null(shell.Answer("1", "06:00", "14:00"));
            Assert.Null(shell.DeleteRow("EmployeeAvailability_Grid1", 2));

            Assert.Equal(new[] { "1 06:00-14:00", "5 13:00-17:30" }, Shown(shell));
            var stored = new AvailabilityCollection { Employee = "E1" };
            stored.Load();
            Assert.Equal(new[] { 1, 5 }, stored.Cast<Availability>().Select(a => a.DayOfWeek).OrderBy(d => d).ToArray());
        }
    }
}
