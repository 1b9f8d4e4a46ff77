/*
 * Checks ResourcesManagerBaseMethods against the shared Store: a failing UpdateTransaction must
 * undo the writes made inside a transaction already begun while keeping earlier finished ones, and
 * AddTransaction with a child must add the child only when its main employee is found.
 */
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Resources;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>The transaction helpers of ResourcesManagerBaseMethods on records of the store.</summary>
    public class BaseMethodsTests
    {
        /// <summary>
        /// Store is reached statically and so shared by both tests; xUnit builds a new instance per
        /// test, so clearing it here gives each test an empty store.
        /// </summary>
        public BaseMethodsTests()
        {
            Store.Clear();
        }

        static Employee NewEmployee(string id)
        {
            Employee employee = new Employee();
            employee.EmployeeID = id;
            return employee;
        }

        [Fact]
        public void FailingStepRollsBackEveryWriteSinceTheOutermostBegin()
        {
            Employee kept = NewEmployee("E100");
            ResourcesManagerBaseMethods.AddTransaction(kept);
            Employee added = NewEmployee("E200");
            added.BeginTransaction("outer");
            added.Add();

            // E999 was never stored, so this update fails; E200, added under the open "outer"
            // transaction, must then be gone, while E100 from the finished AddTransaction stays.
            Result result = ResourcesManagerBaseMethods.UpdateTransaction(NewEmployee("E999"));

            Assert.False(result.IsSuccess);
            Assert.True(NewEmployee("E200").LoadByID().IsNoDataFound);
            Assert.False(NewEmployee("E100").LoadByID().IsNoDataFound);
        }

        [Fact]
        public void ChildIsAddedOnlyWhenTheMainRecordIsFoundAndTakesItsEmployeeID()
        {
            ResourcesManagerBaseMethods.AddTransaction(NewEmployee("E100"));

            Result missing = ResourcesManagerBaseMethods.AddTransaction(NewEmployee("E999"), new EmployeeManager());
            Result found = ResourcesManagerBaseMethods.AddTransaction(NewEmployee("E100"), new EmployeeManager());

            Assert.True(missing.IsNoDataFound);
            Assert.True(found.IsSuccess);
            EmployeeManagerCollection links = new EmployeeManagerCollection();
            links.Load();
            // A single link whose Employee is E100 shows that the child took the main record's ID
            // and that the E999 call added nothing.
            Assert.Equal(new[] { "E100" }, links.Cast<EmployeeManager>().Select(l => l.Employee.EmployeeID));
        }
    }
}
