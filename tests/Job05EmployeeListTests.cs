/*
 * Checks how supervisor S1 keeps the Employees branch. An unlisted employee is added through the
 * picker and then removed. An employee that already has a supervisor is refused with a message,
 * and the grid delete is refused for a lent employee. Each test opens a new session as S1 over the
 * same records, expands Employees, drives rules and checks both the tree children and the stored
 * EmployeeManager links.
 */
using System.Linq;
using Welririx.UI.Web;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 5: keeping my employee list (OnAddListRule -> EmployeePopupApplet -> OnAddEmployee;
    /// OnDeleteRule, RuleDeleteEmp).</summary>
    public class Job05EmployeeListTests
    {
        // E3 is in nobody's list, E4 is in S2's.
        const string Records = TestSession.People + @"
[Welririx.Resources.Employee]
EmployeeID=E3
Contact.Identity.FirstName=Ann
Contact.Identity.LastName=Three
[Welririx.Resources.Employee]
EmployeeID=E4
Contact.Identity.FirstName=Bob
Contact.Identity.LastName=Four
[Welririx.ResourcesManager.EmployeeManager]
Manager.EmployeeID=S2
CurrentManager.EmployeeID=S2
Employee.EmployeeID=E4
";

        /// <summary>
        /// Every stored link for the employee; callers use Single or Empty on it to prove there is
        /// exactly one link or none.
        /// </summary>
        static EmployeeManager[] Links(string employeeId)
        {
            return TestSession.Stored<EmployeeManager>(l => l.Employee.EmployeeID == employeeId);
        }

        /// <summary>Finds the employees by the search text in the picker, selects them and adds them.</summary>
        static void PickEmployees(Shell shell, string search, params int[] rows)
        {
            // The order matters: the menu opens the picker, the text is typed, OnSearch fills
            // gdEmployees, rows are selected counting from 1, and OnSelectEmployees adds them;
            // each step should return null.
            Assert.Null(shell.Menu("Employees", "OnAddListRule"));
            Assert.Null(shell.Set("ebSearch", search));
            Assert.Null(shell.Rule("OnSearch"));
            Assert.Null(shell.Select("gdEmployees", rows));
            Assert.Null(shell.Rule("OnSelectEmployees"));
        }

        [Fact]
        public void Job05_KeepMyEmployeeList()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");

            PickEmployees(shell, "E3", 1);

            Assert.Contains("Employees.E3", TestSession.Children(shell, "Employees"));
            // Both Manager and CurrentManager are S1, so a newly added employee starts not on
            // loan.
            EmployeeManager link = Links("E3").Single();
            Assert.Equal("S1", link.Manager.EmployeeID);
            Assert.Equal("S1", link.CurrentManager.EmployeeID);

            Assert.Null(shell.Menu("Employees.E3", "OnDeleteRule"));

            Assert.DoesNotContain("Employees.E3", TestSession.Children(shell, "Employees"));
            // The delete removes the stored link as well as the node.
            Assert.Empty(Links("E3"));
        }

        [Fact]
        public void MyOwnAndAnotherSupervisorsEmployeesAreRefusedWithAMessage()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");

            // E1 is already in S1's list, so the pick is refused and no second link appears.
            PickEmployees(shell, "E1", 1);

            Assert.Single(shell.Messages, m => m.StartsWith("Message: "));
            Assert.Single(Links("E1"));

            PickEmployees(shell, "E4", 1);

            // The refusal names S2, the keeper of E4.
            Assert.Single(shell.Messages, m => m.StartsWith("Message: ") && m.Contains("S2"));
            Assert.Equal("S2", Links("E4").Single().Manager.EmployeeID);
            Assert.DoesNotContain("Employees.E4", TestSession.Children(shell, "Employees"));
        }

        [Fact]
        public void TheGridRemovesMyEmployeeButNotOneILent()
        {
            var shell = TestSession.Open("S1", Records);
            shell.ExpandNode("Employees");
            // E2 is lent to S2 before the grid is filled by clicking the branch node.
            shell.Menu("Employees.E2", "LoanResource");
            shell.Answer("S2");
            shell.ClickNode("Employees");

            Assert.Null(shell.DeleteRow("EmployeeGrid1", 1));   // E1

            Assert.Empty(Links("E1"));
            Assert.Equal(new[] { "Employees.E2", "Employees.EMPTIMEBANKNODE" }, TestSession.Children(shell, "Employees"));

            // With E1 gone, E2 is now row 1; being on loan, its delete is refused and its link
            // kept.
            Assert.Null(shell.DeleteRow("EmployeeGrid1", 1));   // E2, lent to S2

            Assert.Contains(shell.Messages, m => m.StartsWith("MessageBox"));
            Assert.Single(Links("E2"));
        }
    }
}
