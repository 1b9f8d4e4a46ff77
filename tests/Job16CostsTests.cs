/*
 * Drives the cost windows of work orders, inspections, group projects and service requests through
 * a Shell. Each test loads Records (sometimes with Inspection) at view date 2025-03-10 and clicks
 * a cost node. AddCost then presses the grid's add, types "control=value" pairs and runs the save
 * rule. Results are read back three ways: grid rows through TestSession.Rows, the work order's
 * cost summary through StoredCosts, and stored records through TestSession.Stored. Refused saves
 * are checked by the ending of a shell message and by the cost window staying active.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.WorkManagement;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 16: recording costs against a work order from its cost grids (behind a licence:
    /// the cost nodes are clicked by id).</summary>
    public class Job16CostsTests
    {
        /// <summary>S1 with employee E1, expired employee E9, budget BN-1, work order 2410, group project
        /// 2470, service request 2460, fleet unit FE-1, part P-1 (10 issued to each of the three), part
        /// P-2 (none issued), and a labour and a fleet cost of 2410 on 2025-03-10.</summary>
        const string Records = TestSession.People + @"
[Welririx.Resources.Employee]
EmployeeID=E9
Contact.Identity.LastName=Gone
ExpireDate=2025-01-31 00:00
[Welririx.Resources.BudgetNumber]
BudgetNumberKey=2401
Code=BN-1
[Welririx.WorkManagement.WorkOrder]
WorkOrderNumber=2410
Description=Repair hydrant
[Welririx.AssetManagement.Fleet.FleetEquipment]
AssetKey=2420
ID=FE-1
UnitDesc=Loader
TotalUsage=100
[Welririx.Inventory.PartCatalog]
PartKey=2425
PartNumber=P-1
Description=Pipe
[Welririx.Inventory.PartCatalog]
PartKey=2426
PartNumber=P-2
[Welririx.Inventory.IssueTransaction]
TransactionKey=2430
Part.PartNumber=P-1
WorkOrder.WorkOrderNumber=2410
Quantity=10
[Welririx.WorkManagement.GroupProject]
GroupProjectKey=2470
[Welririx.Inventory.IssueTransaction]
TransactionKey=2471
Part.PartNumber=P-1
GroupProject.GroupProjectKey=2470
Quantity=10
[Welririx.CRM.ServiceRequest]
ServiceRequestNumber=2460
[Welririx.Inventory.IssueTransaction]
TransactionKey=2461
Part.PartNumber=P-1
ServiceRequestNumber.ServiceRequestNumber=2460
Quantity=10
[Welririx.WorkManagement.LaborCost]
CostKey=2440
WorkOrder.WorkOrderNumber=2410
Employee.EmployeeID=E1
HoursWorked=4
ChargeDateTime=2025-03-10 08:00
ChargeDateTimeEnd=2025-03-10 12:00
[Welririx.WorkManagement.FleetEquipmentCost]
CostKey=2441
WorkOrder.WorkOrderNumber=2410
EquipmentUnit.AssetKey=2420
QuantityUsed=2
ChargeDateTime=2025-03-10 09:00
ChargeDateTimeEnd=2025-03-10 11:00
";

        /// <summary>Inspection 2450 of S1, of the type "Annual safety" (key 2451).</summary>
        const string Inspection = @"
[Welririx.AssetManagement.AssetType]
AssetType=11
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2450
InspectionNumber=7450
InspectionType=Annual safety
AssetType.AssetType=11
AssignedTo.EmployeeID=S1
[Welririx.AssetManagement.AssetInspectionType]
InspectionTypeKey=2451
InspectionType=Annual safety
";

        /// <summary>
        /// Keys are both the kind segment of a cost node path
        /// ("...Costs.&lt;kind&gt;.&lt;number&gt;") and the kind argument of AddCost, so a kind
        /// must match one of these keys exactly. An unknown kind makes the indexer in AddCost
        /// throw.
        /// </summary>
        static readonly Dictionary<string, string> Grids = new Dictionary<string, string>
        {
            { "Labor", "gd_LaborCosts" }, { "Fleet Equipment", "gd_EquipCosts" }, { "Material", "gd_MaterialCosts" }
        };

        /// <summary>Opens the day's cost grid of work order 2410 for the kind.</summary>
        static Shell OpenCosts(string kind, bool withStoredCosts = false)
        {
            // Without stored costs, the text is cut just before the first LaborCost block. That
            // drops labour cost 2440 and fleet cost 2441, so the grid starts empty and StoredCosts
            // starts empty. This relies on those two blocks being the last ones in Records.
            string records = withStoredCosts ? Records : Records.Substring(0, Records.IndexOf("[Welririx.WorkManagement.LaborCost]"));
            // The view date 2025-03-10 is the day whose costs the grid lists, which is the day of
            // the two stored costs.
            Shell shell = TestSession.Open("S1", records, "2025-03-10");
            // The node id is the Costs path for the kind followed by work order 2410; the click is
            // expected to return null.
            Assert.Null(shell.ClickNode("Work Orders.Costs." + kind + ".2410"));
            return shell;
        }

        /// <summary>Presses the grid's add, types "control=value" pairs into the cost window and saves.</summary>
        static void AddCost(Shell shell, string kind, string saveRule, string fields)
        {
            // AddRow opens the cost window, so it must come before Fill, which types into whatever
            // page is active.
            Assert.Null(shell.AddRow(Grids[kind]));
            TestSession.Fill(shell, fields);
            // A save that the checks refuse still returns null here. The refusal tests rely on
            // this: they call AddCost and then look for the refusal in shell.Messages.
            Assert.Null(shell.Rule(saveRule));
        }

        /// <summary>
        /// Returns the raw cell value, so callers compare against typed values such as 4.0 or a
        /// DateTime rather than text.
        /// </summary>
        static object Cell(GridState.GridRow row, string column)
        {
            return row.Cells[column].Value;
        }

        /// <summary>Every stored cost of work order 2410 (its summary rows).</summary>
        static DataRowCollection StoredCosts()
        {
            // The work order is found by its number. Its summary is what StoredCosts reports, so
            // costs of other work orders never show up here.
            var wo = new WorkOrder { WorkOrderNumber = 2410 };
            wo.LoadByKey();
            // ds starts null and is filled through the ref argument. Rows of its first table carry
            // columns named like the grid's summary columns, such as gcSummaryUsageType and
            // gcSummaryChargeFrom.
            DataSet ds = null;
            wo.SummarizeWorkManagementCosts(ref ds, "");
            return ds.Tables[0].Rows;
        }

        [Fact]
        public void Job16_RecordCosts()
        {
            Shell shell = OpenCosts("Labor");

            // BN-1 is the budget number with key 2401 in Records. That key is what the stored
            // labour cost is checked for below.
            AddCost(shell, "Labor", "RuleAddLaborUsage", "editboxEmployee=E1;editboxHoursWorked=4;editboxChargeFrom=2025-03-10;"
                + "ebChargeFromTime=8:00;ebChargeToTime=12:00;uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber=BN-1");

            // Assert.Single also fails if the save produced more than one row for the day.
            GridState.GridRow row = Assert.Single(TestSession.Rows(shell, "gd_LaborCosts"));
            Assert.Equal("E1", Cell(row, "gcSummaryItem"));
            Assert.Equal(4.0, Cell(row, "gcSummaryUsage"));
            Assert.Equal(new DateTime(2025, 3, 10, 12, 0, 0), Cell(row, "gcSummaryChargeEnd"));
            var wo = new WorkOrder { WorkOrderNumber = 2410 };
            // Reads the first labour cost of 2410, which is the only one because OpenCosts dropped
            // the stored costs.
            Assert.Equal(2401, ((ILaborCost)wo.LaborCosts[0]).SourceBudgetKey.BudgetNumberKey);
        }

        [Fact]
        public void AnInspectionFleetCostOverTwoDaysIsStoredAsTwoRecordsOfTheInspectionsType()
        {
            // Inspection is appended so that inspection 2450 and the inspection type 2451 with the
            // same name, "Annual safety", both exist.
            Shell shell = TestSession.Open("S1", Records + Inspection, "2025-03-10");
            Assert.Null(shell.ClickNode("Inspection.Costs.Fleet Equipment.2450"));

            // The charge runs from the 10th 8:00 to the 11th 16:00, so it crosses a day boundary.
            AddCost(shell, "Fleet Equipment", "RuleAddEquipUsage", "ebEquipment=FE-1;editBoxQuantityUsed=2;editboxChargeFrom=2025-03-10;"
                + "editboxChargeTo=2025-03-11;ebChargeFromTime=8:00;ebChargeToTime=16:00");

            var costs = TestSession.Stored<Welririx.AssetManagement.AssetInspectionFleetEquipmentCost>().OrderBy(c => c.ChargeDateTime).ToArray();
            // One record per day spanned: the sorted days come out as 10 and 11.
            Assert.Equal(new[] { 10, 11 }, costs.Select(c => c.ChargeDateTime.Day).ToArray());
            // Each piece carries key 2451, the type whose name matches the inspection's
            // InspectionType text.
            Assert.All(costs, c => Assert.Equal(2451, c.InspectionType));
            GridState.GridRow row = Assert.Single(TestSession.Rows(shell, "gd_EquipCosts"));
            // The grid at view date 2025-03-10 shows only the 10th's piece, so its ordinal is "F"
            // followed by the cost key of the earlier record.
            Assert.Equal("F" + costs[0].CostKey, Cell(row, "gcSummaryOrdinal"));
        }

        /// <summary>The corrected part is charged with all of the 10 issued to the work.</summary>
        [Theory]
        [InlineData("Work Orders.Costs.Material.2410", "EBQuantityUsed")]
        [InlineData("Group Projects.Costs.Material.2470", "EBQuantityUsed")]
        [InlineData("Services.Costs.Material.2460", "ebBQuantityUsed")]
        public void APartCorrectedAfterARefusalIsChargedAsTyped(string node, string quantityBox)
        {
            Shell shell = TestSession.Open("S1", Records, "2025-03-10");
            Assert.Null(shell.ClickNode(node));
            // P-2 has nothing issued, so the first save is refused. Service requests name their
            // quantity box ebBQuantityUsed, hence the parameter.
            AddCost(shell, "Material", "RuleAddMaterialUsage", "ebPartNumber=P-2;" + quantityBox + "=10;editboxChargeFrom=2025-03-10");
            Assert.Contains(shell.Messages, m => m.EndsWith("Not enough of this part has been issued."));

            // Only the part number is changed: the window stays open with the quantity of 10 and
            // the date still typed. Re-running the rule therefore charges all 10 of the P-1 issued
            // to that work.
            Assert.Null(shell.Set("ebPartNumber", "P-1"));
            Assert.Null(shell.Rule("RuleAddMaterialUsage"));

            GridState.GridRow row = Assert.Single(TestSession.Rows(shell, "gd_MaterialCosts"));
            Assert.Equal("P-1", Cell(row, "gcSummaryItem"));
            Assert.Equal(10.0, Convert.ToDouble(Cell(row, "gcSummaryUsage")));
        }

        [Fact]
        public void ChargesOverTwoDaysAreStoredAsOneRecordPerDayWithTheUsageSplit()
        {
            Shell shell = OpenCosts("Labor");
            // 16 hours from the 10th 08:00 to the 11th 17:00 are expected as 8 hours on each day,
            // each piece running 08:00-17:00.
            AddCost(shell, "Labor", "RuleAddLaborUsage", "editboxEmployee=E1;editboxHoursWorked=16;editboxChargeFrom=2025-03-10;"
                + "editboxChargeTo=2025-03-11;ebChargeFromTime=8:00;ebChargeToTime=17:00");
            // Clicking the fleet node on the same shell switches to the fleet grid for the second
            // add.
            Assert.Null(shell.ClickNode("Work Orders.Costs.Fleet Equipment.2410"));
            // 10 units over two days are expected to split 5 and 5. Typing ebTotalUsage=130
            // replaces the unit's stored 100, which is checked at the end.
            AddCost(shell, "Fleet Equipment", "RuleAddEquipUsage", "ebEquipment=FE-1;editBoxQuantityUsed=10;editboxChargeFrom=2025-03-10;"
                + "editboxChargeTo=2025-03-11;ebChargeFromTime=7:00;ebChargeToTime=15:00;ebTotalUsage=130");

            // Each summary row becomes "type dd HH:mm-dd HH:mm usage", for example "Labor 10
            // 08:00-10 17:00 8". The pieces are sorted so that the order of summary rows does not
            // matter.
            var pieces = StoredCosts().Cast<DataRow>()
                .Select(r => r["gcSummaryUsageType"] + " " + ((DateTime)r["gcSummaryChargeFrom"]).ToString("dd HH:mm") + "-"
                    + ((DateTime)r["gcSummaryChargeEnd"]).ToString("dd HH:mm") + " " + r["gcSummaryUsage"])
                .OrderBy(s => s).ToArray();
            Assert.Equal(new[]
            {
                "Fleet Equipment 10 07:00-10 15:00 5", "Fleet Equipment 11 07:00-11 15:00 5",
                "Labor 10 08:00-10 17:00 8", "Labor 11 08:00-11 17:00 8"
            }, pieces);
            // Reloads FE-1 from the store, so the check sees the saved TotalUsage rather than
            // anything the window holds.
            var unit = new Welririx.AssetManagement.Fleet.FleetEquipment { ID = "FE-1" };
            unit.LoadByID();
            Assert.Equal(130, unit.TotalUsage);
        }

        /// <summary>
        /// Cases in order: dates reversed, times reversed on one day, and employee E9, whose
        /// ExpireDate of 2025-01-31 is before the view date. Then an equipment charge with budget
        /// number BN-404, which has no record, and 11 of P-1 where only 10 were issued to 2410.
        /// </summary>
        [Theory]
        [InlineData("Labor", "RuleAddLaborUsage", "editboxEmployee=E1;editboxChargeFrom=2025-03-11;editboxChargeTo=2025-03-10",
            "The charge-to date is earlier than the charge-from date.")]
        [InlineData("Labor", "RuleAddLaborUsage", "editboxEmployee=E1;editboxChargeFrom=2025-03-10;ebChargeFromTime=17:00;ebChargeToTime=8:00",
            "The charge-to time is earlier than the charge-from time.")]
        [InlineData("Labor", "RuleAddLaborUsage", "editboxEmployee=E9;editboxChargeFrom=2025-03-10",
            "Employee E9 has expired.")]
        [InlineData("Fleet Equipment", "RuleAddEquipUsage", "ebEquipment=FE-1;editboxChargeFrom=2025-03-10;uccSourceBudgetNum_Content_SearchEdit_ebBudgetNumber=BN-404",
            "Invalid equipment ID.")]
        [InlineData("Material", "RuleAddMaterialUsage", "ebPartNumber=P-1;EBQuantityUsed=11;editboxChargeFrom=2025-03-10",
            "Not enough of this part has been issued.")]
        public void ChargesThatFailTheChecksAreRefusedWithAMessageAndNotStored(string kind, string saveRule, string fields, string message)
        {
            // Starts without stored costs, so any record a refused save left behind would make
            // StoredCosts non-empty.
            Shell shell = OpenCosts(kind);

            AddCost(shell, kind, saveRule, fields);

            Assert.Contains(shell.Messages, m => m.EndsWith(message));
            Assert.Empty(StoredCosts());
            // The cost window is still the active applet after a refusal, so the typed values
            // remain for correction.
            Assert.EndsWith("AddCostsApplet", shell.ActiveApplet.Moniker);
        }

        /// <summary>Labour with no end date: a time box left empty or typed without its colon, or an end
        /// time before the start time, is refused with a message in each kind of work.</summary>
        [Theory]
        [InlineData("Inspection.Costs.Labor.2450", "ebChargeFromTime=", "Enter the charge times as H:M.")]
        [InlineData("Services.Costs.Labor.2460", "ebChargeFromTime=930", "Enter the charge times as H:M.")]
        [InlineData("Work Orders.Costs.Labor.2410", "ebChargeToTime=1700", "Enter the charge times as H:M.")]
        [InlineData("Group Projects.Costs.Labor.2470", "ebChargeFromTime=930", "Enter the charge times as H:M.")]
        [InlineData("Inspection.Costs.Labor.2450", "ebChargeFromTime=17:00;ebChargeToTime=8:00", "The charge-to time is earlier than the charge-from time.")]
        [InlineData("Group Projects.Costs.Labor.2470", "ebChargeFromTime=17:00;ebChargeToTime=8:00", "The charge-to time is earlier than the charge-from time.")]
        public void ChargeTimesThatFailTheChecksAreRefusedWithAMessage(string node, string times, string message)
        {
            // Records plus Inspection makes all four kinds of work exist: inspection 2450, service
            // 2460, work order 2410 and group project 2470.
            Shell shell = TestSession.Open("S1", Records + Inspection, "2025-03-10");
            Assert.Null(shell.ClickNode(node));

            // No charge-to date is typed, so both times fall on the 10th. The case's time fields
            // are appended last; an empty value such as "ebChargeFromTime=" sets the box to the
            // empty string, and "930" or "1700" lacks the colon.
            AddCost(shell, "Labor", "RuleAddLaborUsage", "editboxEmployee=E1;editboxHoursWorked=4;editboxChargeFrom=2025-03-10;" + times);

            Assert.Contains(shell.Messages, m => m.EndsWith(message));
            Assert.EndsWith("AddCostsApplet", shell.ActiveApplet.Moniker);
        }

        [Fact]
        public void AStoredCostIsEditedFromItsGridRowAndDeletedFromTheGrid()
        {
            // Keeps stored labour cost 2440 (E1, 4 hours, 08:00-12:00) and fleet cost 2441.
            Shell shell = OpenCosts("Labor", true);

            // Row 1 is cost 2440, opened in the cost window with its values typed in, as the
            // employee check shows.
            Assert.Null(shell.Zoom("gd_LaborCosts", 1));
            Assert.Equal("E1", ((EditBox)shell.FindControl("editboxEmployee")).Text);
            // The end moves from 12:00 to 11:00 and the hours from 4 to 3.
            Assert.Null(shell.Set("ebChargeToTime", "11:00"));
            Assert.Null(shell.Set("editboxHoursWorked", "3"));
            Assert.Null(shell.Rule("RuleAddLaborUsage"));
            GridState.GridRow row = Assert.Single(TestSession.Rows(shell, "gd_LaborCosts"));
            // The ordinal is still L2440, so the save changed the stored record rather than adding
            // a new one.
            Assert.Equal("L2440", Cell(row, "gcSummaryOrdinal"));
            Assert.Equal(3.0, Cell(row, "gcSummaryUsage"));
            Assert.Equal(new DateTime(2025, 3, 10, 11, 0, 0), Cell(row, "gcSummaryChargeEnd"));

            // Deleting the only labour row empties the labour grid. The fleet cost 2441 must also
            // be deleted from its own grid before the summary is empty.
            Assert.Null(shell.DeleteRow("gd_LaborCosts", 1));
            Assert.Empty(TestSession.Rows(shell, "gd_LaborCosts"));
            Assert.Null(shell.ClickNode("Work Orders.Costs.Fleet Equipment.2410"));
            Assert.Null(shell.DeleteRow("gd_EquipCosts", 1));
            Assert.Empty(StoredCosts());
        }
    }
}
