/*
 * Exercises an employee's time breakdown and the Time Bank node. Records holds three shifts built
 * by TestSession.Shift, plus labour of each kind of work, other time and leave, all on 2025-03-10
 * apart from one labour cost on the 11th. Most tests open E1's breakdown through
 * OpenTimeBreakdownOfE1 and use AddTime to add and save through a grid. Results are checked with
 * TestSession.Stored and the grid's rows.
 */
using System;
using System.Linq;
using Welririx.CRM;
using Welririx.Resources;
using Welririx.ResourcesManager.Scheduling;
using Welririx.UI.Web;
using Welririx.WorkManagement;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 17: an employee's time breakdown (leave and other time through
    /// EmployeeAddLeaveOtherApplet, changed by its link, labour deleted: RuleDelete*EmpTB) and the
    /// Time Bank node.</summary>
    public class Job17TimeBreakdownTests
    {
        // Monday 2025-03-10: E1 works 07:00-11:00 and 12:00-16:00, has 3 + 1.5 + 0.5 hours of work order,
        // group project and service request labour and 1 hour of other time (and 2 hours of labour on
        // the 11th); E2 works 08:00-12:00 and has 2 hours of leave.
        static readonly string Records = TestSession.People + TestSession.Shift(2431, "E1", 1, "07:00", "11:00")
            + TestSession.Shift(2432, "E1", 1, "12:00", "16:00") + TestSession.Shift(2433, "E2", 1, "08:00", "12:00") + @"
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2401
[Welririx.WorkManagement.GroupProject]
GroupProjectKey=2402
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2403
[Welririx.WorkManagement.LaborCost]
CostKey=2411
WorkOrder.WorkOrderNumber=2401
Employee.EmployeeID=E1
HoursWorked=3
ChargeDateTime=2025-03-10 08:00
ChargeDateTimeEnd=2025-03-10 11:00
[Welririx.WorkManagement.GroupProjectLaborCost]
CostKey=2412
GroupProject.GroupProjectKey=2402
Employee.EmployeeID=E1
HoursWorked=1.5
ChargeDateTime=2025-03-10 12:00
ChargeDateTimeEnd=2025-03-10 13:30
[Welririx.CRM.LaborInspectionCost]
CostKey=2413
ServiceRequest.ServiceRequestNumber=2403
Employee.EmployeeID=E1
HoursWorked=0.5
ChargeDateTimeStart=2025-03-10 15:00
ChargeDateTimeEnd=2025-03-10 15:30
[Welririx.WorkManagement.LaborCost]
CostKey=2414
WorkOrder.WorkOrderNumber=2401
Employee.EmployeeID=E1
HoursWorked=2
ChargeDateTime=2025-03-11 08:00
ChargeDateTimeEnd=2025-03-11 10:00
[Welririx.Resources.EmployeeOther]
CostKey=2415
Employee.EmployeeID=E1
LaborType.Code=TRN
WorkHours=1
ChargeDateTime=2025-03-10 11:00
ChargeDateTimeEnd=2025-03-10 12:00
[Welririx.Resources.EmployeeLeave]
CostKey=2416
Employee.EmployeeID=E2
LeaveType.Code=VAC
LeaveHours=2
LeaveDateTime=2025-03-10 08:00
LeaveDateTimeEnd=2025-03-10 10:00
";

        static Shell OpenTimeBreakdownOfE1()
        {
            var shell = TestSession.Open("S1", Records, "2025-03-10");
            // The Employees node is expanded before its E1 time breakdown child is clicked.
            Assert.Null(shell.ExpandNode("Employees"));
            Assert.Null(shell.ClickNode("Employees.EmpTimeBk.E1"));
            return shell;
        }

        /// <summary>Fills the window the grid's add opened ("id=text;...") and saves it.</summary>
        static void AddTime(Shell shell, string gridId, string saveRule, string fields)
        {
            Assert.Null(shell.AddRow(gridId));
            TestSession.Fill(shell, fields);
            Assert.Null(shell.Rule(saveRule));
            // After a successful save the shell is back on the browser page. A refused save leaves
            // the add window open and fails this check.
            Assert.Equal("ResourcesManagerBrowser.aspx", shell.ActivePage.ViewPage);
        }

        [Fact]
        public void Job17_TimeBreakdownAndTimeBank()
        {
            var shell = OpenTimeBreakdownOfE1();

            // Leave runs from the 10th 08:00 to the 12th 16:00, 24 hours over three days.
            AddTime(shell, "gd_EmployeeLeave", "AddEmployeeLeaveLaborUsage",
                "ebLeaveType=VAC;ebLeaveFrom=2025-03-10 08:00;ebLeaveTo=2025-03-12 16:00;ebLeaveHours=24");

            EmployeeLeave[] leave = TestSession.Stored<EmployeeLeave>(l => l.Employee.EmployeeID == "E1").OrderBy(l => l.LeaveDateTime).ToArray();
            Assert.Equal(new[] { 10, 11, 12 }, leave.Select(l => l.LeaveDateTime.Day).ToArray());
            // 24 hours over 3 days gives 8 per day, each piece 08:00-16:00.
            Assert.All(leave, l => Assert.Equal(8, l.LeaveHours));
            Assert.All(leave, l => Assert.Equal("08:00-16:00", l.LeaveDateTime.ToString("HH:mm") + "-" + l.LeaveDateTimeEnd.ToString("HH:mm")));
            // Each leave piece has one schedule entry with the EmployeeLeave source. Leave keys
            // are ordered by date and schedule keys by key, so the arrays match only if the keys
            // rise with the dates.
            Assert.Equal(leave.Select(l => l.CostKey).ToArray(),
                TestSession.Stored<EmployeeSchedule>(s => s.Source == ScheduleSource.EmployeeLeave).Select(s => s.EmployeeLeave.CostKey).OrderBy(k => k).ToArray());
            // The grid at view date 2025-03-10 lists only the 10th's piece.
            Assert.Equal(new object[] { leave[0].CostKey }, TestSession.Rows(shell, "gd_EmployeeLeave").Select(r => r.Cells["gcCostKey"].Value).ToArray());
        }

        [Fact]
        public void TimeIsSharedOutOverTheDaysItSpansOnly()
        {
            var shell = OpenTimeBreakdownOfE1();

            // 4 hours from the 10th 14:00 to the 11th 16:00: the two spanned days share them, and
            // no day outside the range gets a share.
            AddTime(shell, "gd_EmployeeOther", "AddEmployeeOtherLaborUsage",
                "ebLaborType=MEET;ebChargeFrom=2025-03-10 14:00;ebChargeTo=2025-03-11 16:00;ebWorkHours=4");

            EmployeeOther[] meetings = TestSession.Stored<EmployeeOther>(o => o.LaborType.Code == "MEET").OrderBy(o => o.ChargeDateTime).ToArray();
            // Each piece starts at 14:00 on its own day and carries 4 / 2 = 2 hours.
            Assert.Equal(new[] { new DateTime(2025, 3, 10, 14, 0, 0), new DateTime(2025, 3, 11, 14, 0, 0) }, meetings.Select(o => o.ChargeDateTime).ToArray());
            Assert.All(meetings, o => Assert.Equal(2, o.WorkHours));
        }

        [Fact]
        public void TheTimeBankAddsUpEachEmployeesHoursLeaveWorkOtherAndSlack()
        {
            var shell = OpenTimeBreakdownOfE1();

            Assert.Null(shell.ClickNode("Employees.EMPTIMEBANKNODE"));

            string[] columns = { "gcHours", "gcLeave", "gcWork", "gcOther", "gcSlack" };
            var bank = TestSession.Rows(shell, "gdEmployeeTimeBank").ToDictionary(r => (string)r.Cells["gcEmployeeID"].Value,
                r => columns.Select(c => Convert.ToDouble(r.Cells[c].Value)).ToArray());
            // E1: hours 4 + 4 = 8 from the two shifts, leave 0, and work 3 + 1.5 + 0.5 = 5, since
            // the 2 hours on the 11th fall outside the day. Other is 1, so slack is 8 - 0 - 5 - 1
            // = 2.
            Assert.Equal(new[] { 8, 0, 5, 1, 2.0 }, bank["E1"]);
            // E2: hours 4 from one shift, leave 2, no work or other, so slack is 4 - 2 = 2.
            Assert.Equal(new[] { 4, 2, 0, 0, 2.0 }, bank["E2"]);
        }

        [Fact]
        public void VehicleTimeAddedFromItsBreakdownShowsThere()
        {
            // Appends vehicle VH-1 (key 2441) so that its time breakdown node exists.
            var shell = TestSession.Open("S1", Records + "\n[Welririx.AssetManagement.Fleet.Vehicle]\nAssetKey=2441\nID=VH-1\n", "2025-03-10");
            Assert.Null(shell.ClickNode("Vehicle.Time Breakdown.2441"));

            AddTime(shell, "gd_WOTimeBreakdown", "RuleAddEquipUsage",
                "ebWorkOrder=2401;editBoxOperator=E1;editBoxQuantityUsed=12;editboxChargeFrom=2025-03-10;editboxChargeTo=2025-03-10");

            // GridKeys reads the first printed column of the rendered grid, which shows work order
            // 2401.
            Assert.Equal(new[] { "2401" }, TestSession.GridKeys(shell, "gd_WOTimeBreakdown"));
        }

        [Fact]
        public void OtherTimeIsChangedAndLabourDeletedFromTheBreakdown()
        {
            var shell = OpenTimeBreakdownOfE1();

            // Row 1 of the other-time grid is cost 2415, E1's 1 hour of training.
            Assert.Null(shell.Zoom("gd_EmployeeOther", 1));
            Assert.Null(shell.Set("ebWorkHours", "1.5"));
            Assert.Null(shell.Rule("AddEmployeeOtherLaborUsage"));
            Assert.Equal(1.5, TestSession.Stored<EmployeeOther>(o => o.CostKey == 2415).Single().WorkHours);
            // Still one record, so the edit replaced the hours of 2415 instead of adding a record.
            Assert.Single(TestSession.Stored<EmployeeOther>());

            // Row 1 of each labour grid is the 10th's cost: 2411, 2412 and 2413. Labour cost 2414
            // on the 11th is outside the view date and survives.
            Assert.Null(shell.DeleteRow("gd_WOEmployeeTimeBreakdown", 1));
            Assert.Null(shell.DeleteRow("gd_GPEmployeeTimeBreakdown", 1));
            Assert.Null(shell.DeleteRow("gd_SREmployeeTimeBreakdown", 1));

            Assert.Equal(new[] { 2414 }, TestSession.Stored<LaborCost>().Select(c => c.CostKey).ToArray());
            Assert.Empty(TestSession.Stored<GroupProjectLaborCost>());
            Assert.Empty(TestSession.Stored<LaborInspectionCost>());
        }
    }
}
