/*
 * Checks lending and its undo steps. LoanResource answered with a supervisor moves the link's
 * CurrentManager to that supervisor, while the owner stays in Manager. The node icon and menu
 * change with it: a lent item shows resourceout and offers RevokeResource instead of OnDeleteRule.
 * A borrowed item shows resourcein, and ReturnResource gives it back to its owner and drops it
 * from the borrower's tree.
 */
using System.Linq;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 7: lending a resource (LoanResource -> supervisor picker -> LoanResourceClosed;
    /// RevokeResource; ReturnResource).</summary>
    public class Job07LoanTests
    {
        // S2 has lent E3 to S1; S1 keeps fleet equipment FE-1.
        const string Records = TestSession.People + @"
[Welririx.Resources.Employee]
EmployeeID=E3
Contact.Identity.FirstName=Ann
Contact.Identity.LastName=Three
[Welririx.ResourcesManager.EmployeeManager]
Manager.EmployeeID=S2
CurrentManager.EmployeeID=S1
Employee.EmployeeID=E3
" + TestSession.FleetUnit;

        /// <summary>
        /// Who currently holds the employee; Single throws if the employee has no link or more than
        /// one.
        /// </summary>
        static string Holder(string employeeId)
        {
            return TestSession.Stored<EmployeeManager>(l => l.Employee.EmployeeID == employeeId).Single().CurrentManager.EmployeeID;
        }

        /// <summary>
        /// The tree node with this id, or null when the tree no longer has it.
        /// </summary>
        static TreeNodeWeb Node(Shell shell, string nodeId)
        {
            return TestSession.Tree(shell).FindNode(nodeId);
        }

        [Fact]
        public void Job07_LendAResource()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");

            Assert.Null(shell.Menu("Employees.E1", "LoanResource"));
            // The loan menu opens a supervisor picker, and answering S2 closes it and makes the
            // loan.
            Assert.Null(shell.Answer("S2"));

            Assert.Equal("S2", Holder("E1"));
            Assert.Equal("resourceout", Node(shell, "Employees.E1").IconUrl);
            Assert.Contains("RevokeResource", TestSession.MenuRules(shell, "Employees.E1"));
            // A lent resource cannot be deleted from its menu while out.
            Assert.DoesNotContain("OnDeleteRule", TestSession.MenuRules(shell, "Employees.E1"));

            Assert.Null(shell.Menu("Employees.E1", "RevokeResource"));

            // Revoking returns the holder to S1 and the plain icon and loan command come back.
            Assert.Equal("S1", Holder("E1"));
            Assert.Equal("resource", Node(shell, "Employees.E1").IconUrl);
            Assert.Contains("LoanResource", TestSession.MenuRules(shell, "Employees.E1"));
        }

        [Fact]
        public void ReturningABorrowedEmployeeGivesItBackToItsOwnerAndDropsTheNode()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");
            // E3 is S2's but held by S1, so it shows as borrowed.
            Assert.Equal("resourcein", Node(shell, "Employees.E3").IconUrl);

            Assert.Null(shell.Menu("Employees.E3", "ReturnResource"));

            Assert.Equal("S2", Holder("E3"));
            // Once returned, E3 is no longer S1's to show.
            Assert.Null(Node(shell, "Employees.E3"));
        }

        [Fact]
        public void LentEquipmentFollowsTheLoanAndTheRevoke()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Fleet Equipment");

            shell.Menu("Fleet Equipment.2045", "LoanResource");
            shell.Answer("S2");

            // The same loan flow works on the fleet unit, keyed 2045 in its node id.
            Assert.Equal("S2", TestSession.Stored<FleetEquipmentManager>().Single().CurrentManager.EmployeeID);
            Assert.Equal("resourceout", Node(shell, "Fleet Equipment.2045").IconUrl);

            shell.Menu("Fleet Equipment.2045", "RevokeResource");

            Assert.Equal("S1", TestSession.Stored<FleetEquipmentManager>().Single().CurrentManager.EmployeeID);
            // After the revoke the menu is exactly these rules in this order, with delete
            // available again.
            Assert.Equal(new[] { "OpenViewerRule", "LoanResource", "OnDeleteRule" }, TestSession.MenuRules(shell, "Fleet Equipment.2045"));
        }
    }
}
