using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.ResourcesManager.Tests
{
    /// <summary>
    /// Opens the Resources Manager as the start does: the test's own records are loaded into the
    /// store (in the data file's block form), the user signs in and the browser applet opens.
    /// Also the record blocks several tests share, and what the page and the store show.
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

        /// <summary>S1 keeps the active stock area MAIN (key 2201).</summary>
        public const string MainStockArea = @"
[Welririx.Inventory.StockArea]
StockAreaKey=2201
StockArea=MAIN
IsActive=Y
[Welririx.ResourcesManager.StockAreaManager]
Manager.EmployeeID=S1
StockArea.StockAreaKey=2201
";

        /// <summary>S1 keeps and holds fleet unit FE-1 (key 2045), a loader.</summary>
        public const string FleetUnit = @"
[Welririx.AssetManagement.Fleet.FleetEquipment]
AssetKey=2045
ID=FE-1
UnitDesc=Loader
[Welririx.ResourcesManager.FleetEquipmentManager]
Manager.EmployeeID=S1
CurrentManager.EmployeeID=S1
Asset.AssetKey=2045
";

        /// <summary>The supervisor's links of one kind, a block a record: e.g.
        /// Links("WorkOrderManager", "S1", "WorkOrder.WorkOrderNumber", 2011, 2012).</summary>
        public static string Links(string linkClass, string supervisor, string record, params int[] keys)
        {
            var blocks = new StringBuilder();
            foreach (int key in keys)
                blocks.Append("\n[Welririx.ResourcesManager." + linkClass + "]\nManager.EmployeeID=" + supervisor + "\n" + record + "=" + key + "\n");
            return blocks.ToString();
        }

        /// <summary>An employee's shift on a weekday (0 = Sunday), "HH:mm" to "HH:mm", in force from 2024 on.</summary>
        public static string Shift(int key, string employee, int day, string begin, string end)
        {
            return "\n[Welririx.Resources.Availability]\nResourceAvailabilityKey=" + key + "\nEmployee.EmployeeID=" + employee
                + "\nDayOfWeek=" + day + "\nAlternatingWeekString=All\nShiftBeginTime=2000-01-01 " + begin
                + "\nShiftEndTime=2000-01-01 " + end + "\nEffectiveDate=2024-01-01 00:00\nExpireDate=2099-12-31 00:00\n";
        }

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

        /// <summary>Opens the browser applet and moves it to the view date ("yyyy-MM-dd").</summary>
        public static Shell Open(string user, string records, string viewDate)
        {
            Shell shell = Open(user, records);
            Assert.Null(shell.Set("ebDate", viewDate));
            return shell;
        }

        /// <summary>Types "control=text;..." into the active page.</summary>
        public static void Fill(Shell shell, string fields)
        {
            foreach (string pair in fields.Split(';'))
                Assert.Null(shell.Set(pair.Substring(0, pair.IndexOf('=')), pair.Substring(pair.IndexOf('=') + 1)));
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

        /// <summary>The rules of the node's menu.</summary>
        public static string[] MenuRules(Shell shell, string nodeId)
        {
            return Tree(shell).FindNode(nodeId).ContextMenu.Cast<MenuCommand>().Select(m => m.RuleId).ToArray();
        }

        /// <summary>Every row of a grid of the active page, as the grid posts it when selected.</summary>
        public static List<GridState.GridRow> Rows(Shell shell, string gridId)
        {
            var rows = new List<GridState.GridRow>();
            for (int n = 1; shell.Select(gridId, n) == null; n++)
                rows.Add(((Grid)shell.FindControl(gridId)).State.SelectedRows[0]);
            return rows;
        }

        /// <summary>The printed information panel (from its container to the open windows).</summary>
        public static string Panel(Shell shell)
        {
            string page = shell.Render();
            int from = page.IndexOf("UserControlContainer uccInformation", StringComparison.Ordinal);
            int to = page.IndexOf("Open windows:", StringComparison.Ordinal);
            return from < 0 ? "" : page.Substring(from, to - from);
        }

        /// <summary>The first printed column of the grid's rows, or null when the page shows no such grid.</summary>
        public static string[] GridKeys(Shell shell, string gridId)
        {
            List<string> lines = shell.Render().Split('\n').Select(l => l.Trim()).ToList();
            int at = lines.FindIndex(l => l == "Grid " + gridId || l.StartsWith("Grid " + gridId + " ", StringComparison.Ordinal));
            if (at < 0) return null;
            var keys = new List<string>();
            for (int i = at + 2; i < lines.Count && lines[i].StartsWith("| ", StringComparison.Ordinal); i++)
                keys.Add(lines[i].Split('|')[2].Trim());
            return keys.ToArray();
        }

        /// <summary>The stored records of type T (those the filter takes, when one is given).</summary>
        public static T[] Stored<T>(Func<T, bool> which = null) where T : BusinessComponent, new()
        {
            return Store.Rows(typeof(T)).Select(r => { var t = new T(); t.FromRow(r); return t; }).Where(which ?? (t => true)).ToArray();
        }
    }
}
