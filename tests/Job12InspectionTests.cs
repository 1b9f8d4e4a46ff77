/*
 * Checks the Inspection branch. Here an inspection belongs to a supervisor through its own
 * AssignedTo field, not through a link record. Deleting a grid row clears that field to the empty
 * ID. The add popup searches by asset type and assigns the selected inspections to S1, leaving
 * completed ones out of its results.
 */
using Welririx.AssetManagement;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 12: inspections (OnAddListRule on Inspection -> InspectionPopApplet: OnSearch,
    /// RuleAddInspection; OnDeleteInspection). The Inspection root is behind a licence: it is opened by id.</summary>
    public class Job12InspectionTests
    {
        // 2231 is assigned to S1; 2232 is open and nobody's; 2233 is nobody's but completed.
        const string Records = TestSession.People + @"
[Welririx.AssetManagement.AssetType]
AssetType=11
FullDisplayName=Fleet Equipment
IsPurchased=Y
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2231
InspectionNumber=7101
AssetType.AssetType=11
AssignedTo.EmployeeID=S1
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2232
InspectionNumber=7102
AssetType.AssetType=11
[Welririx.AssetManagement.AssetInspection]
CommonInspectionKey=2233
InspectionNumber=7103
AssetType.AssetType=11
CompletedDateTime=2025-03-01 10:00
";

        /// <summary>
        /// Loads the inspection again from the store by key, so the check sees what was saved, not
        /// what the page holds.
        /// </summary>
        static string AssignedTo(int key)
        {
            var inspection = new AssetInspection { CommonInspectionKey = key };
            inspection.Load();
            return inspection.AssignedTo.EmployeeID;
        }

        [Fact]
        public void Job12_Inspections()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Inspection");

            // Row 1 is 2231, the only inspection assigned to S1, and deleting it clears its
            // assignment.
            Assert.Null(shell.DeleteRow("gdInspections", 1));
            Assert.Equal("", AssignedTo(2231));

            Assert.Null(shell.Rule("OnAddListRule"));
            Assert.Null(shell.Set("ddbAssetType", "11"));
            Assert.Null(shell.Rule("OnSearch"));
            // 7103 is completed, so the search does not show it.
            Assert.DoesNotContain("7103", shell.Render());
            // Two rows are selected at once, and both get assigned by the add rule.
            Assert.Null(shell.Select("gdInspections", 1, 2));
            Assert.Null(shell.Rule("RuleAddInspection"));

            Assert.Equal("S1", AssignedTo(2231));
            Assert.Equal("S1", AssignedTo(2232));
            Assert.Equal("", AssignedTo(2233));
            // After the add, the browser page is active again.
            Assert.Equal("ResourcesManagerBrowser.aspx", shell.ActivePage.ViewPage);
        }
    }
}
