/*
 * Opens a session as S1 over work orders, a group project, a service request, an inspection,
 * stock, a trusted supervisor and employee classification records, clicks one node and checks the
 * text of the information panel. The theory checks that a named control is shown with an expected
 * fragment of its content and that no message was raised; the fact checks which work orders a
 * group project lists from a given view date.
 */
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 3: clicking a node (OnClickNodeRule -> UpdateInfoPanel) shows its view with the
    /// grid filled: lists, equipment, stock areas and parts, employees, trusted supervisors.</summary>
    public class Job03InfoTests
    {
        /// <summary>
        /// 2051 to 2054 belong to project 2042 with different schedules and completion, while 2055
        /// has 2051's schedule but no project, so the project view must filter on both the project
        /// and the date.
        /// </summary>
        static readonly string Records = TestSession.People + TestSession.FleetUnit + TestSession.MainStockArea + @"
[Welririx.WorkManagement.GroupProject]
GroupProjectKey=2042
ProjectDescription=Main renewal
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2041
AssignedTo.EmployeeID=S1
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2051
GroupProject.GroupProjectKey=2042
ScheduledDateTime=2025-03-11 08:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2052
GroupProject.GroupProjectKey=2042
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2053
GroupProject.GroupProjectKey=2042
ScheduledDateTime=2025-03-09 08:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2054
GroupProject.GroupProjectKey=2042
ScheduledDateTime=2025-03-11 09:00
CompletedDateTime=2025-03-11 12:00
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2055
ScheduledDateTime=2025-03-11 08:00
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2043
Inspector.EmployeeID=S1
IsResolved=N
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2044
InspectionNumber=7044
AssignedTo.EmployeeID=S1
[Welririx.Inventory.PartCatalog]
PartKey=2047
PartNumber=P-A
[Welririx.Inventory.StockInformation]
StockArea.StockArea=MAIN
Part.PartNumber=P-A
QuantityOnHand=40
[Welririx.ResourcesManager.TrustedSupervisorManager]
Manager.EmployeeID=S1
TrustedSupervisor.EmployeeID=S2
IsInquireOnly=Y
[Welririx.Resources.JobClassification]
Code=PLMB
[Welririx.Resources.Qualification]
Code=CDL
[Welririx.Resources.EmployeeJobClassification]
Employee.EmployeeID=E1
JobClassification.Code=PLMB
[Welririx.Resources.EmployeeQualification]
Employee.EmployeeID=E1
Qualification.Code=CDL
" + TestSession.Links("GroupProjectManager", "S1", "GroupProject.GroupProjectKey", 2042);

        /// <summary>
        /// Each row gives the node to click, a control that must appear in the panel and text it
        /// must show; the trusted supervisor row expects True for IsInquireOnly=Y, and the part row
        /// expects the 40 on hand at MAIN.
        /// </summary>
        [Theory]
        [InlineData("Employees", "EmployeeGrid1", "| 1 | E1 |")]
        [InlineData("Employees.E1", "gbEmployee", "ebName (Name) = \"Eve One\"")]
        [InlineData("Employees.EmpJobClass.E1", "EmployeeJobClassifications_Grid1", "| 1 | PLMB |")]
        [InlineData("Employees.EmpQuals.E1", "EmployeeQualification_Grid1", "| 1 | CDL |")]
        [InlineData("Work Orders", "gdWorkOrder", "| 1 | 2041 |")]
        [InlineData("Group Projects", "gdGroupProject", "| 1 | 2042 | Main renewal |")]
        [InlineData("Services", "gdSearch", "| 1 | 2043 |")]
        [InlineData("Inspection", "gdInspections", "| 1 | 7044 |")]
        [InlineData("Fleet Equipment", "gResourceEquipment", "| 1 | 2045 | FE-1 | Loader | S1 | Sam Super |")]
        [InlineData("Fleet Equipment.2045", "gbAssetInfo", "ebAssetID (ID) = \"FE-1\"")]
        [InlineData("Stock Area", "gdStockAreaInfo", "| 1 | MAIN |")]
        [InlineData("Stock Area.Part.MAIN.P-A", "gdStockInformation", "| 1 | MAIN | 40 |")]
        [InlineData("Trusted Supervisors", "gdTrustedSupervisors", "| 1 | S2 | Other | Sue | True |")]
        public void Job03_SeeANodesInformation(string node, string control, string shown)
        {
            var shell = TestSession.Open("S1", Records);

            Assert.Null(shell.ClickNode(node));

            string panel = TestSession.Panel(shell);
            // The spaces on both sides stop the name from matching inside a longer control name.
            Assert.Contains(" " + control + " ", panel);
            Assert.Contains(shown, panel);
            Assert.Empty(shell.Messages);
        }

        [Fact]
        public void AGroupProjectShowsItsOwnOpenWorkOrdersFromTheViewDate()
        {
            // The third argument sets the view date; 2052 has no ScheduledDateTime yet is still
            // listed, so an open order without a date is kept.
            var shell = TestSession.Open("S1", Records, "2025-03-10");

            Assert.Null(shell.ClickNode("Group Projects.2042"));

            // 2053 is scheduled before the view date, 2054 is completed, 2055 is in no project.
            Assert.Equal(new[] { "2051", "2052" }, TestSession.GridKeys(shell, "gdWorkOrder"));
        }
    }
}
