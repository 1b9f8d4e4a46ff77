using System.Linq;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 2: browsing the tree (LoadChildrenRule -> LoadChildNodes). The licensed roots are
    /// opened by id, as the page never shows them.</summary>
    public class Job02BrowseTests
    {
        const string Records = TestSession.People + @"
[Welririx.AssetManagement.Fleet.FleetEquipment]
AssetKey=2010
ID=FE-1
[Welririx.ResourcesManager.FleetEquipmentManager]
Manager.EmployeeID=S1
CurrentManager.EmployeeID=S1
Asset.AssetKey=2010
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2011
AssignedTo.EmployeeID=S1
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2012
AssignedTo.EmployeeID=S1
CompletedDateTime=2025-03-05 11:30
[Welririx.ResourcesManager.WorkOrderManager]
Manager.EmployeeID=S1
WorkOrder.WorkOrderNumber=2011
[Welririx.ResourcesManager.WorkOrderManager]
Manager.EmployeeID=S1
WorkOrder.WorkOrderNumber=2012
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2013
Inspector.EmployeeID=S1
IsResolved=N
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2014
IsResolved=Y
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2015
Inspector.EmployeeID=E1
IsResolved=N
[Welririx.ResourcesManager.ServiceRequestManager]
Manager.EmployeeID=S1
ServiceRequest.ServiceRequestNumber=2014
[Welririx.ResourcesManager.ServiceRequestManager]
Manager.EmployeeID=S1
ServiceRequest.ServiceRequestNumber=2015
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2016
InspectionNumber=7016
AssignedTo.EmployeeID=S1
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2017
InspectionNumber=7017
AssignedTo.EmployeeID=S1
CompletedDateTime=2025-02-20 15:00
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2018
InspectionNumber=7018
AssignedTo.EmployeeID=S2
[Welririx.Inventory.StockArea]
StockAreaKey=2020
StockArea=SA1
IsActive=Y
[Welririx.Inventory.PartCatalog]
PartKey=2021
PartNumber=P-A
PartClassification.Code=PIPE
[Welririx.Inventory.PartCatalog]
PartKey=2022
PartNumber=P-B
[Welririx.Inventory.StockInformation]
StockArea.StockArea=SA1
Part.PartNumber=P-A
[Welririx.Inventory.StockInformation]
StockArea.StockArea=SA1
Part.PartNumber=P-B
[Welririx.ResourcesManager.StockAreaManager]
Manager.EmployeeID=S1
StockArea.StockAreaKey=2020
";

        static string[] Expand(Welririx.UI.Web.Shell shell, string nodeId)
        {
            Assert.Null(shell.ExpandNode(nodeId));
            return TestSession.Children(shell, nodeId).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void ExpandingANodeListsItsStoredRecordsAndFolders()
        {
            var shell = TestSession.Open("S1", Records);

            Assert.Equal(new[] { "Employees.E1", "Employees.E2", "Employees.EMPTIMEBANKNODE" }, Expand(shell, "Employees"));
            Assert.Equal(new[] { "Employees.Assigned.E1", "Employees.EmpJobClass.E1", "Employees.EmpQuals.E1", "Employees.EmpSchedule.E1", "Employees.EmpTimeBk.E1" },
                Expand(shell, "Employees.E1"));
            Assert.Equal(new[] { "Fleet Equipment.2010" }, Expand(shell, "Fleet Equipment"));
            Assert.Equal(new[] { "Fleet Equipment.Assigned.2010", "Fleet Equipment.Time Breakdown.2010" }, Expand(shell, "Fleet Equipment.2010"));
            Assert.Null(shell.ExpandNode("Work Orders"));
            Assert.Equal(new[] { "Work Orders.Assigned.2011", "Work Orders.Costs.2011" }, Expand(shell, "Work Orders.2011"));
            // Without the asset and inventory licences only labour is costed.
            Assert.Equal(new[] { "Work Orders.Costs.Labor.2011" }, Expand(shell, "Work Orders.Costs.2011"));
        }

        [Fact]
        public void WorkListsHoldOnlyOpenItemsOnceEach()
        {
            var shell = TestSession.Open("S1", Records);

            // 2011 is linked and assigned (listed once); 2012 is completed.
            Assert.Equal(new[] { "Work Orders.2011" }, Expand(shell, "Work Orders"));
            // 2013: S1 inspects it; 2015: linked; 2014: linked but resolved.
            Assert.Equal(new[] { "Services.2013", "Services.2015" }, Expand(shell, "Services"));
            // 2017 is completed, 2018 is another supervisor's.
            Assert.Equal(new[] { "Inspection.2016" }, Expand(shell, "Inspection"));
        }

        [Fact]
        public void APartWithoutAClassificationSitsUnderNone()
        {
            var shell = TestSession.Open("S1", Records);

            Assert.Equal(new[] { "Stock Area.SA1" }, Expand(shell, "Stock Area"));
            Assert.Equal(new[] { "Stock Area.Classification.SA1", "Stock Area.Part.SA1" }, Expand(shell, "Stock Area.SA1"));
            Assert.Equal(new[] { "Stock Area.Part.SA1.P-A", "Stock Area.Part.SA1.P-B" }, Expand(shell, "Stock Area.Part.SA1"));
            Assert.Equal(new[] { "Stock Area.Classification.SA1.None", "Stock Area.Classification.SA1.PIPE" }, Expand(shell, "Stock Area.Classification.SA1"));
            Assert.Equal(new[] { "Stock Area.Classification..SA1.P-B" }, Expand(shell, "Stock Area.Classification.SA1.None"));
            Assert.Equal(new[] { "Stock Area.Classification.PIPE.SA1.P-A" }, Expand(shell, "Stock Area.Classification.SA1.PIPE"));
        }
    }
}
