using System.IO;
using System.Linq;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>
    /// Opens the Resources Manager as the start does: the test's own records are loaded into the
    /// store (in the data file's block form), the user signs in and the browser applet opens.
    /// </summary>
    public static class TestSession
    {
        public const string Browser = "Welririx.ResourcesManager.ResourcesManagerBrowserApplet";

        /// <summary>Two supervisors; S1 keeps E1 and E2 in his list.</summary>
        public const string People = @"
[Welririx.Resources.Employee]
EmployeeID=S1
Contact.Identity.FirstName=Sam
Contact.Identity.LastName=Super
IsSupervisor=Y
[Welririx.Resources.Employee]
EmployeeID=S2
Contact.Identity.FirstName=Sue
Contact.Identity.LastName=Other
IsSupervisor=Y
[Welririx.Resources.Employee]
EmployeeID=E1
Contact.Identity.FirstName=Eve
Contact.Identity.LastName=One
Supervisor.EmployeeID=S1
[Welririx.Resources.Employee]
EmployeeID=E2
Contact.Identity.FirstName=Ed
Contact.Identity.LastName=Two
Supervisor.EmployeeID=S1
[Welririx.ResourcesManager.EmployeeManager]
Manager.EmployeeID=S1
CurrentManager.EmployeeID=S1
Employee.EmployeeID=E1
[Welririx.ResourcesManager.EmployeeManager]
Manager.EmployeeID=S1
CurrentManager.EmployeeID=S1
Employee.EmployeeID=E2
";

        public static void Load(string records)
        {
            Shell.LoadModuleAssemblies();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, records);
            DataFile.Load(file);
            File.Delete(file);
        }

        /// <summary>Loads the records, signs in the user and opens the browser applet.</summary>
        public static Shell Open(string user, string records)
        {
            Load(records);
            Shell shell = Shell.Start(user);
            shell.Open(Browser);
            return shell;
        }

        public static Tree Tree(Shell shell)
        {
            return (Tree)shell.FindControl("TreeInfo");
        }

        /// <summary>The ids of the node's children as the page shows them.</summary>
        public static string[] Children(Shell shell, string nodeId)
        {
            TreeNodeWeb node = Tree(shell).FindNode(nodeId);
            return node == null ? new string[0] : node.Children.Cast<TreeNodeWeb>().Select(n => n.NodeId).ToArray();
        }
    }
}
