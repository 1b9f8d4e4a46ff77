/*
 * Builds a store of people, one fleet unit, a stock area, work orders, service requests,
 * inspections and parts, opens a session as S1 and expands tree nodes by id, comparing the ids of
 * each node's children. The work lists must hold only open items that S1 is assigned, inspects or
 * is linked to, each once, and parts are grouped under their stock area both directly and by
 * classification.
 */
using System.Linq;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 2: browsing the tree (LoadChildrenRule -> LoadChildNodes). The licensed roots are
    /// opened by id, as the page never shows them.</summary>
    public class Job02BrowseTests
    {
        /// <summary>
        /// S1 reaches 2011 and 2012 both by assignment and by link, 2014 and 2015 only by link, and
        /// 2013 only as inspector, so each work list mixes the ways an item can reach S1; P-B is
        /// given no classification on purpose.
        /// </summary>
        static readonly string Records = TestSession.People + TestSession.FleetUnit + TestSession.MainStockArea + @"
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2011
AssignedTo.EmployeeID=S1
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2012
AssignedTo.EmployeeID=S1
CompletedDateTime=2025-03-05 11:30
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
[Welririx.Inventory.PartCatalog]
PartKey=2021
PartNumber=P-A
PartClassification.Code=PIPE
[Welririx.Inventory.PartCatalog]
PartKey=2022
PartNumber=P-B
[Welririx.Inventory.StockInformation]
StockArea.StockArea=MAIN
Part.PartNumber=P-A
[Welririx.Inventory.StockInformation]
StockArea.StockArea=MAIN
Part.PartNumber=P-B
" + TestSession.Links("WorkOrderManager", "S1", "WorkOrder.WorkOrderNumber", 2011, 2012)
            + TestSession.Links("ServiceRequestManager", "S1", "ServiceRequest.ServiceRequestNumber", 2014, 2015);

        /// <summary>
        /// Sorting the child ids makes the comparison independent of the order in which the tree
        /// builds them; the null check requires ExpandNode to report nothing back.
        /// </summary>
        static string[] Expand(Welririx.UI.Web.Shell shell, string nodeId)
        {
            Assert.Null(shell.ExpandNode(nodeId));
            return TestSession.Children(shell, nodeId).OrderBy(id => id).ToArray();
        }

        [Fact]
        public void Job02_BrowseTheTree()
        {
            var shell = TestSession.Open("S1", Records);

            Assert.Equal(new[] { "Employees.E1", "Employees.E2", "Employees.EMPTIMEBANKNODE" }, Expand(shell, "Employees"));
            Assert.Equal(new[] { "Employees.Assigned.E1", "Employees.EmpJobClass.E1", "Employees.EmpQuals.E1", "Employees.EmpSchedule.E1", "Employees.EmpTimeBk.E1" },
                Expand(shell, "Employees.E1"));
            Assert.Equal(new[] { "Fleet Equipment.2045" }, Expand(shell, "Fleet Equipment"));
            Assert.Equal(new[] { "Fleet Equipment.Assigned.2045", "Fleet Equipment.Time Breakdown.2045" }, Expand(shell, "Fleet Equipment.2045"));
            // The Work Orders root is expanded by id first, so that its order 2011 is in the tree
            // to be expanded.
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

            // MAIN comes from TestSession.MainStockArea, and the stock information of both parts
            // names it.
            Assert.Equal(new[] { "Stock Area.MAIN" }, Expand(shell, "Stock Area"));
            Assert.Equal(new[] { "Stock Area.Classification.MAIN", "Stock Area.Part.MAIN" }, Expand(shell, "Stock Area.MAIN"));
            Assert.Equal(new[] { "Stock Area.Part.MAIN.P-A", "Stock Area.Part.MAIN.P-B" }, Expand(shell, "Stock Area.Part.MAIN"));
            Assert.Equal(new[] { "Stock Area.Classification.MAIN.None", "Stock Area.Classification.MAIN.PIPE" }, Expand(shell, "Stock Area.Classification.MAIN"));
            // P-B has no classification code, so its id has an empty segment where PIPE stands in
            // the P-A id below, giving two dots in a row, while its parent node is named None.
            Assert.Equal(new[] { "Stock Area.Classification..MAIN.P-B" }, Expand(shell, "Stock Area.Classification.MAIN.None"));
            Assert.Equal(new[] { "Stock Area.Classification.PIPE.MAIN.P-A" }, Expand(shell, "Stock Area.Classification.MAIN.PIPE"));
        }
    }
}
