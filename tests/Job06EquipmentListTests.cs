/*
 * Checks how S1 keeps the Fleet, Plant and Vehicle equipment branches. Equipment is added either
 * from the gResourceEquipment grid or through OnAddListRule, with the picker answered by the
 * equipment ID. Tree node ids use the asset key instead, so FE-2 appears as 2102 and FE-1, from
 * the shared fleet unit, as 2045. Each test checks the tree children and the stored manager links
 * together.
 */
using System.Linq;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 6: keeping my equipment list (RuleAddEquip / OnAddListRule -> FleetEquipPopApplet,
    /// PlantEquipPopApplet, VehiclePopApplet; RuleDeleteEquip, OnDeleteRule). The equipment roots are
    /// behind a licence: they are opened by id.</summary>
    public class Job06EquipmentListTests
    {
        // S1 keeps FE-1 and VH-1; FE-2 and PE-1 are nobody's; S2 keeps FE-3.
        const string Records = TestSession.People + TestSession.FleetUnit + @"
[Welririx.AssetManagement.Fleet.FleetEquipment]
AssetKey=2102
ID=FE-2
[Welririx.AssetManagement.Fleet.FleetEquipment]
AssetKey=2103
ID=FE-3
[Welririx.AssetManagement.Plant.PlantEquipment]
AssetKey=2104
ID=PE-1
[Welririx.AssetManagement.Fleet.Vehicle]
AssetKey=2105
ID=VH-1
[Welririx.ResourcesManager.FleetEquipmentManager]
Manager.EmployeeID=S2
CurrentManager.EmployeeID=S2
Asset.AssetKey=2103
[Welririx.ResourcesManager.VehicleManager]
Manager.EmployeeID=S1
CurrentManager.EmployeeID=S1
Asset.AssetKey=2105
";

        /// <summary>
        /// Stored fleet links for one asset key; FE-1 is 2045, FE-2 is 2102, FE-3 is 2103.
        /// </summary>
        static FleetEquipmentManager[] FleetLinks(int assetKey)
        {
            return TestSession.Stored<FleetEquipmentManager>(l => l.Asset.AssetKey == assetKey);
        }

        [Fact]
        public void Job06_KeepMyEquipmentList()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Fleet Equipment");

            // Adding a grid row opens the picker, and the answer is the equipment ID, not the key.
            Assert.Null(shell.AddRow("gResourceEquipment"));
            Assert.Null(shell.Answer("FE-2"));

            // Children come in key order, so the existing 2045 comes before the new 2102.
            Assert.Equal(new[] { "Fleet Equipment.2045", "Fleet Equipment.2102" }, TestSession.Children(shell, "Fleet Equipment"));
            Assert.Equal("S1", FleetLinks(2102).Single().CurrentManager.EmployeeID);

            // Row 1 is FE-1, so its link goes and only 2102 stays in the branch.
            Assert.Null(shell.DeleteRow("gResourceEquipment", 1));   // FE-1

            Assert.Empty(FleetLinks(2045));
            Assert.Equal(new[] { "Fleet Equipment.2102" }, TestSession.Children(shell, "Fleet Equipment"));
        }

        [Fact]
        public void MyOwnAndAnotherSupervisorsEquipmentAreRefusedWithAMessage()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Fleet Equipment");

            shell.Rule("OnAddListRule");
            shell.Answer("FE-1");

            // Equipment refusals come as a message box, unlike the employee picker's plain
            // message; exactly one so far, and FE-1 keeps its single link.
            Assert.Single(shell.Messages, m => m.StartsWith("MessageBox"));
            Assert.Single(FleetLinks(2045));

            shell.Rule("OnAddListRule");
            shell.Answer("FE-3");

            // The second refusal names S2, and FE-3's link stays S2's with the branch unchanged.
            Assert.Single(shell.Messages, m => m.StartsWith("MessageBox") && m.Contains("S2"));
            Assert.Equal("S2", FleetLinks(2103).Single().Manager.EmployeeID);
            Assert.Equal(new[] { "Fleet Equipment.2045" }, TestSession.Children(shell, "Fleet Equipment"));
        }

        [Fact]
        public void PlantEquipmentIsAddedAndAVehicleRemovedFromTheirOwnBranches()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Plant Equipment");
            shell.Rule("OnAddListRule");
            shell.Answer("PE-1");
            // Each kind of equipment lives under its own root, so Plant Equipment and Vehicle are
            // expanded separately.
            shell.ExpandNode("Vehicle");

            Assert.Null(shell.Menu("Vehicle.2105", "OnDeleteRule"));

            Assert.Equal(new[] { "Plant Equipment.2104" }, TestSession.Children(shell, "Plant Equipment"));
            Assert.Empty(TestSession.Children(shell, "Vehicle"));
            // The only stored vehicle link was S1's VH-1, so after the delete none remain.
            Assert.Empty(TestSession.Stored<VehicleManager>());
        }
    }
}
