/*
 * Tests E1's availability grid. Records gives E1 shifts on days 1 and 2 from 07:00 to 12:00. The
 * test adds a day-5 row by answering the window the add opens, changes row 1 and deletes row 2. It
 * then checks both the grid, read through Shown, and the stored Availability records.
 */
using System;
using System.Linq;
using Welririx.Resources;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 18: an employee's availability (OpenAvailabilityRule, EditAvailabilityRule ->
    /// the Resources module's availability window -> UpdateAvailabilityDelegate; DeleteAvailabilityRule).</summary>
    public class Job18AvailabilityTests
    {
        // E1 works Monday and Tuesday mornings.
        static readonly string Records = TestSession.People + TestSession.Shift(2501, "E1", 1, "07:00", "12:00") + TestSession.Shift(2502, "E1", 2, "07:00", "12:00");

        /// <summary>The grid's rows: "day begin-end".</summary>
        static string[] Shown(Shell shell)
        {
            // Shift times are stored on a fixed date, so only "HH:mm" is shown; the day is the
            // DayOfWeek number.
            return TestSession.Rows(shell, "EmployeeAvailability_Grid1").Select(r => r.Cells["gcDayOfWeek"].Value + " "
                + ((DateTime)r.Cells["gcShiftBegin"].Value).ToString("HH:mm") + "-" + ((DateTime)r.Cells["gcShiftEnd"].Value).ToString("HH:mm")).ToArray();
        }

        [Fact]
        public void Job18_EmployeeAvailability()
        {
            var shell = TestSession.Open("S1", Records);
            Assert.Null(shell.ExpandNode("Employees"));
            Assert.Null(shell.ClickNode("Employees.EmpSchedule.E1"));
            Assert.Equal(new[] { "1 07:00-12:00", "2 07:00-12:00" }, Shown(shell));

            Assert.Null(shell.AddRow("EmployeeAvailability_Grid1"));
            // Answer gives day, begin and end to the window the add opened.
            Assert.Null(shell.Answer("5", "13:00", "17:30"));
            Assert.Equal(new[] { "1 07:00-12:00", "2 07:00-12:00", "5 13:00-17:30" }, Shown(shell));

            Assert.Null(shell.Zoom("EmployeeAvailability_Grid1", 1));
            // Row 1 (day 1) becomes 06:00-14:00. Row 2 is then the day-2 shift, which is deleted.
            Assert.Null(shell.Answer("1", "06:00", "14:00"));
            Assert.Null(shell.DeleteRow("EmployeeAvailability_Grid1", 2));

            Assert.Equal(new[] { "1 06:00-14:00", "5 13:00-17:30" }, Shown(shell));
            // The store keeps only days 1 and 5, matching the grid.
            Assert.Equal(new[] { 1, 5 }, TestSession.Stored<Availability>(a => a.Employee.EmployeeID == "E1").Select(a => a.DayOfWeek).OrderBy(d => d).ToArray());
        }
    }
}
