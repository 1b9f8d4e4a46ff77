/*
 * Checks booking employees and equipment on work orders through the schedule popup. The first page
 * takes the work number, the hours and the date range. Its Next shows the free slots, which are
 * the shift or chosen hours minus existing schedules and leave. Picking a slot and a time within
 * it books a schedule, which then shows in the assigned grid and can be deleted there. Every test
 * opens S1's session on the day the records use, so the free time is worked out for that day.
 */
using System;
using System.Linq;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 15: scheduling resources (RuleAddEmp*Schedule, RuleAddEquip*Schedule,
    /// RuleAddAssignLabor -> SchedulePopApplet -> OnScheduleResource; RuleDel*Schedule). The work
    /// orders' and equipment roots sit behind licences: their nodes are opened by id.</summary>
    public class Job15ScheduleTests
    {
        // Monday 2025-03-10: E1 works 07:00-15:30, is booked on 2301 08:00-12:00 and on leave from
        // 13:00 for one hour (the stored end is later); E2 works 08:00-12:00, booked on 2302 09:00-10:00.
        // S1 keeps work order 2301 and fleet unit 2045 (booked 09:00-11:00); 2302 is S2's.
        static readonly string Records = TestSession.People + TestSession.FleetUnit
            + TestSession.Shift(2331, "E1", 1, "07:00", "15:30") + TestSession.Shift(2332, "E2", 1, "08:00", "12:00") + @"
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2301
Description=Repair hydrant
AssignedTo.EmployeeID=S1
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2302
Description=Replace breaker
AssignedTo.EmployeeID=S2
[Welririx.Resources.EmployeeLeave]
CostKey=2321
Employee.EmployeeID=E1
LeaveHours=1
LeaveDateTime=2025-03-10 13:00
LeaveDateTimeEnd=2025-03-10 15:30
[Welririx.ResourcesManager.Scheduling.EmployeeSchedule]
ScheduleKey=2311
Employee.EmployeeID=E1
WorkOrder.WorkOrderNumber=2301
Source=WorkOrder
ScheduledStartDateTime=2025-03-10 08:00
ScheduledCompletionDateTime=2025-03-10 12:00
[Welririx.ResourcesManager.Scheduling.EmployeeSchedule]
ScheduleKey=2312
Employee.EmployeeID=E1
EmployeeLeave.CostKey=2321
Source=EmployeeLeave
ScheduledStartDateTime=2025-03-10 13:00
ScheduledCompletionDateTime=2025-03-10 15:30
[Welririx.ResourcesManager.Scheduling.EmployeeSchedule]
ScheduleKey=2313
Employee.EmployeeID=E2
WorkOrder.WorkOrderNumber=2302
Source=WorkOrder
ScheduledStartDateTime=2025-03-10 09:00
ScheduledCompletionDateTime=2025-03-10 10:00
[Welririx.ResourcesManager.Scheduling.FleetEquipmentSchedule]
ScheduleKey=2342
Asset.AssetKey=2045
WorkOrder.WorkOrderNumber=2301
Source=WorkOrder
ScheduledStartDateTime=2025-03-10 09:00
ScheduledCompletionDateTime=2025-03-10 11:00
";

        /// <summary>
        /// Opens as S1 with the session day fixed to the records' day and expands Employees.
        /// </summary>
        static Shell OpenOnMarch10()
        {
            var shell = TestSession.Open("S1", Records, "2025-03-10");
            Assert.Null(shell.ExpandNode("Employees"));
            return shell;
        }

        static string Span(GridState.GridRow row, string from, string to)
        {
            // Both cells must hold DateTime values; for example, 12:00 and 12:45 give
            // "12:00-12:45".
            return ((DateTime)row.Cells[from].Value).ToString("HH:mm") + "-" + ((DateTime)row.Cells[to].Value).ToString("HH:mm");
        }

        /// <summary>A free slot listed: "[who ]HH:mm-HH:mm".</summary>
        static string Slot(GridState.GridRow row)
        {
            // On one resource's page the name cell is null, so a slot reads "07:00-08:00"; on a
            // work order's labour page it reads "E1 07:00-08:00".
            return (row.Cells["gcNameKey"] == null ? "" : row.Cells["gcNameKey"].Value + " ") + Span(row, "gcStartTime", "gcEndTime");
        }

        /// <summary>The free slots listed, sorted.</summary>
        static string[] FreeSlots(Shell shell)
        {
            // The ordinal sort puts "E1" before "E2" and earlier times first, whatever the
            // culture.
            return TestSession.Rows(shell, "gdSchedules").Select(Slot).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        /// <summary>On the free-time page: picks the listed slot, books from-to in it.</summary>
        static void Book(Shell shell, string slot, string from, string to)
        {
            // FindIndex counts from 0, while grid rows are selected counting from 1, hence the +
            // 1.
            int row = TestSession.Rows(shell, "gdSchedules").FindIndex(r => Slot(r) == slot);
            Assert.True(row >= 0, "no free slot " + slot);
            Assert.Null(shell.Select("gdSchedules", row + 1));
            Assert.Null(shell.Set("ebFromTime", from));
            Assert.Null(shell.Set("ebToTime", to));
            Assert.Null(shell.Rule("OnScheduleResource"));
        }

        /// <summary>The first page of the schedule window: work number (when it is typed), hours, dates; Next.</summary>
        static string Criteria(Shell shell, string workNumber, string from, string to)
        {
            // A null number leaves the field as opened, for a popup started from a work order's
            // own labour node.
            if (workNumber != null) Assert.Null(shell.Set("ebNumber", workNumber));
            Assert.Null(shell.Set("ebStartTime", from));
            Assert.Null(shell.Set("ebEndTime", to));
            // The range is two days, joined by a semicolon.
            Assert.Null(shell.Set("srDateRange", "2025-03-10;2025-03-11"));
            // The result of Next is returned so callers can check for null or stay on the first
            // page.
            return shell.Rule("OnInfoPageNext");
        }

        static EmployeeSchedule[] Schedules(string employeeId)
        {
            return TestSession.Stored<EmployeeSchedule>(s => s.Employee.EmployeeID == employeeId).OrderBy(s => s.ScheduledStartDateTime).ToArray();
        }

        [Fact]
        public void Job15_ScheduleResources()
        {
            var shell = OpenOnMarch10();
            Assert.Null(shell.ClickNode("Employees.Assigned.E1"));

            Assert.Null(shell.AddRow("gd_WOAssigned"));
            Assert.Null(Criteria(shell, "2301", "07:00", "17:00"));
            // With hours 07:00-17:00, E1's slots are still cut to the shift, and 12:00-12:45 fits
            // the 12:00-13:00 slot.
            Book(shell, "12:00-13:00", "12:00", "12:45");

            EmployeeSchedule booked = Schedules("E1").Single(s => s.ScheduledStartDateTime == new DateTime(2025, 3, 10, 12, 0, 0));
            Assert.Equal(new DateTime(2025, 3, 10, 12, 45, 0), booked.ScheduledCompletionDateTime);
            Assert.Equal(2301, booked.WorkOrder.WorkOrderNumber);
            Assert.Equal(ScheduleSource.WorkOrder, booked.Source);
            // The assigned grid now lists the old 08:00-12:00 booking and the new one.
            Assert.Equal(new[] { "08:00-12:00", "12:00-12:45" }, TestSession.Rows(shell, "gd_WOAssigned").Select(r => Span(r, "gcStart", "gcEnd")).ToArray());

            // The new row is found by its schedule key, so the delete does not rely on row order.
            int row = TestSession.Rows(shell, "gd_WOAssigned").FindIndex(r => (int)r.Cells["gcScheduleKey"].Value == booked.ScheduleKey);
            Assert.Null(shell.DeleteRow("gd_WOAssigned", row + 1));
            // The node is clicked again to refresh the grid after the delete.
            Assert.Null(shell.ClickNode("Employees.Assigned.E1"));

            Assert.DoesNotContain(Schedules("E1"), s => s.ScheduleKey == booked.ScheduleKey);
            Assert.Equal(new[] { "08:00-12:00" }, TestSession.Rows(shell, "gd_WOAssigned").Select(r => Span(r, "gcStart", "gcEnd")).ToArray());
        }

        [Fact]
        public void FreeSlotsLeaveOutBookedWorkAndTheLeaveHoursAndOnlyMyWorkCanBeBooked()
        {
            var shell = OpenOnMarch10();
            Assert.Null(shell.ClickNode("Employees.Assigned.E1"));
            Assert.Null(shell.AddRow("gd_WOAssigned"));

            Assert.Null(Criteria(shell, "2302", "", ""));
            // 2302 is S2's, so it is refused and the popup stays on its first page.
            Assert.Contains("MessageBox (OK): Invalid Work Order", shell.Messages);
            Assert.Equal("ResourceSchedulePopup.aspx", shell.ActivePage.ViewPage);

            Assert.Null(Criteria(shell, "2301", "", ""));
            // With empty hours the shift sets the bounds: 07:00-15:30, minus 08:00-12:00 booked,
            // minus one leave hour from 13:00 (LeaveHours, not the stored end of 15:30), leaves
            // 07:00-08:00, 12:00-13:00 and 14:00-15:30.
            Assert.Equal(new[] { "07:00-08:00", "12:00-13:00", "14:00-15:30" }, FreeSlots(shell));

            // A time outside the chosen slot books nothing.
            Book(shell, "07:00-08:00", "07:30", "08:30");
            // 08:30 runs past the 08:00 end of the slot, so nothing is stored and the slot page
            // stays open.
            Assert.Equal(2, Schedules("E1").Length);
            Assert.Equal("SchedulePage2.aspx", shell.ActivePage.ViewPage);
        }

        [Fact]
        public void LabourBookedOnAWorkOrderShowsThatWorkOrdersSchedulesEvenAfterAnEmployeeView()
        {
            var shell = OpenOnMarch10();
            Assert.Null(shell.ClickNode("Employees.Assigned.E2"));
            Assert.Null(shell.ExpandNode("Work Orders"));
            Assert.Null(shell.ExpandNode("Work Orders.2301"));
            Assert.Null(shell.ExpandNode("Work Orders.Assigned.2301"));
            // E2's page is viewed first, then the labour node of work order 2301 is reached.
            Assert.Null(shell.ClickNode("Work Orders.Assigned.Labor.2301"));

            Assert.Null(shell.AddRow("gEmpSchedule"));
            Assert.Null(Criteria(shell, null, "07:00", "17:00"));
            // The labour page lists every employee's slots: E2's 08:00-12:00 shift minus
            // 09:00-10:00 booked gives 08:00-09:00 and 10:00-12:00.
            Assert.Equal(new[] { "E1 07:00-08:00", "E1 12:00-13:00", "E1 14:00-15:30", "E2 08:00-09:00", "E2 10:00-12:00" }, FreeSlots(shell));
            Book(shell, "E2 10:00-12:00", "10:00", "11:00");

            // The new booking takes work order 2301 from the labour node, not anything left from
            // the earlier E2 view.
            Assert.Equal(2301, Schedules("E2").Single(s => s.ScheduledStartDateTime.Hour == 10).WorkOrder.WorkOrderNumber);
            // The labour grid holds only 2301's schedules, E1's existing one and E2's new one, and
            // leaves out E2's 2302 booking.
            Assert.Equal(new[] { "E1 08:00-12:00", "E2 10:00-11:00" },
                TestSession.Rows(shell, "gEmpSchedule").Select(r => r.Cells["gcEmployeeID"].Value + " " + Span(r, "gcStart", "gcEnd")).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void EquipmentIsBookedAroundItsSchedulesAndItsScheduleDeleted()
        {
            var shell = OpenOnMarch10();
            Assert.Null(shell.ExpandNode("Fleet Equipment"));
            Assert.Null(shell.ClickNode("Fleet Equipment.Assigned.2045"));

            Assert.Null(shell.AddRow("gd_WOAssigned"));
            Assert.Null(Criteria(shell, "2301", "08:00", "17:00"));
            // The unit has no shift, so the chosen 08:00-17:00 minus its 09:00-11:00 booking gives
            // two slots.
            Assert.Equal(new[] { "08:00-09:00", "11:00-17:00" }, FreeSlots(shell));
            Book(shell, "11:00-17:00", "13:00", "14:00");

            // Equipment rows use the gcStartDate and gcEndDate cells, not gcStart and gcEnd.
            Assert.Equal(new[] { "09:00-11:00", "13:00-14:00" }, TestSession.Rows(shell, "gd_WOAssigned").Select(r => Span(r, "gcStartDate", "gcEndDate")).OrderBy(s => s).ToArray());
            // The row starting at 13:00 is the new booking.
            int row = TestSession.Rows(shell, "gd_WOAssigned").FindIndex(r => ((DateTime)r.Cells["gcStartDate"].Value).Hour == 13);
            Assert.Null(shell.DeleteRow("gd_WOAssigned", row + 1));
            Assert.Null(shell.ClickNode("Fleet Equipment.Assigned.2045"));

            // Only the new schedule is deleted; schedule 2342 stays.
            Assert.Equal(new[] { 2342 }, TestSession.Stored<FleetEquipmentSchedule>(s => s.Asset.AssetKey == 2045).Select(s => s.ScheduleKey).ToArray());
            Assert.Equal(new[] { "09:00-11:00" }, TestSession.Rows(shell, "gd_WOAssigned").Select(r => Span(r, "gcStartDate", "gcEndDate")).ToArray());
        }
    }
}
