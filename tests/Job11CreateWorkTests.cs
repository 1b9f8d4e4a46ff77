/*
 * Checks creating new work from the Work Orders, Group Projects and Services branches. Each add
 * rule opens another module's creator window. The test then stores the record that creator would
 * have made and answers with its number, and the answer links that record to S1. A creator closed
 * with no answer links nothing.
 */
using System.Linq;
using Welririx.CRM;
using Welririx.UI.Web;
using Welririx.WorkManagement;
using Xunit;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>Job 11: creating new work (OnAddWORule, OnAddGPRule, OnAddSRRule -> the other module's
    /// creator -> OnReturnFromAdd*). The creator is another module's window: the test stores the record
    /// it would have made and answers with its number. The work roots are behind a licence.</summary>
    public class Job11CreateWorkTests
    {
        /// <summary>
        /// The moniker of the most recently opened other-module window, which is the creator the
        /// last rule opened.
        /// </summary>
        static string CreatorOpen(Shell shell)
        {
            return shell.Windows.OfType<OtherModuleWindow>().Last().Moniker;
        }

        [Fact]
        public void Job11_CreateNewWork()
        {
            var shell = TestSession.Open("S1", TestSession.People);
            shell.ExpandNode("Work Orders");
            Assert.Null(shell.Rule("OnAddWORule"));
            Assert.Equal("Welririx.WorkManagement.CreateWorkOrderApplet", CreatorOpen(shell));
            // The record must be stored before the answer, because the answer only passes its
            // number.
            new WorkOrder { WorkOrderNumber = 2221, Description = "New valve" }.Add();
            Assert.Null(shell.Answer("2221"));

            shell.ExpandNode("Group Projects");
            Assert.Null(shell.Rule("OnAddGPRule"));
            Assert.Equal("Welririx.WorkManagement.GroupProjectCreatorApplet", CreatorOpen(shell));
            new GroupProject { GroupProjectKey = 2222, ProjectDescription = "Renewal" }.Add();
            Assert.Null(shell.Answer("2222"));

            shell.ExpandNode("Services");
            Assert.Null(shell.Rule("OnAddSRRule"));
            Assert.Equal("Welririx.CRM.TakeACallApplet", CreatorOpen(shell));
            // The service request is stored open, with IsResolved set to "N".
            new ServiceRequest { ServiceRequestNumber = 2223, Description = "Low pressure", IsResolved = "N" }.Add();
            Assert.Null(shell.Answer("2223"));

            // Each kind of work gets exactly one link to S1, with the number that was answered.
            Assert.Equal(2221, TestSession.Stored<WorkOrderManager>(l => l.Manager.EmployeeID == "S1").Single().WorkOrder.WorkOrderNumber);
            Assert.Equal(2222, TestSession.Stored<GroupProjectManager>(l => l.Manager.EmployeeID == "S1").Single().GroupProject.GroupProjectKey);
            Assert.Equal(2223, TestSession.Stored<ServiceRequestManager>(l => l.Manager.EmployeeID == "S1").Single().ServiceRequest.ServiceRequestNumber);

            // The branch is expanded again so its children are read after the new link exists.
            shell.ExpandNode("Services");
            Assert.Contains("Services.2223", TestSession.Children(shell, "Services"));
        }

        [Fact]
        public void ACreatorClosedWithoutANewItemLinksNothing()
        {
            var shell = TestSession.Open("S1", TestSession.People);
            shell.ExpandNode("Work Orders");
            Assert.Null(shell.Rule("OnAddWORule"));

            // Closing with no value stands for a creator closed without a new item.
            Assert.Null(shell.Answer());

            Assert.Empty(TestSession.Stored<WorkOrderManager>());
        }
    }
}
