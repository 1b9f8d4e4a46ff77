// The start: loads the stand-in data file, signs in the employee named on the command line, opens
// the Resources Manager and reads one user action a line, printing the active page after each.
using System;
using System.IO;
using System.Linq;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.ResourcesManager.Host
{
    /// <summary>
    /// Main drives the session: Run parses each input line into one Shell call, and FindDataFile
    /// locates the data file. Exit codes are 2 with no employee id, 1 when the data file is missing
    /// or Start throws ArgumentException, and 0 when input ends or "quit" is read.
    /// </summary>
    public static class Program
    {
        const string Applet = "Welririx.ResourcesManager.ResourcesManagerBrowserApplet";

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: host EMPLOYEEID");
                return 2;
            }
            string data = FindDataFile();
            if (data == null)
            {
                Console.WriteLine("stubs/data/records.txt not found");
                return 1;
            }
            // Module assemblies and the data file are loaded before the shell starts, since Start
            // receives only the employee id.
            Shell.LoadModuleAssemblies();
            DataFile.Load(data);
            Shell shell;
            try
            {
                shell = Shell.Start(args[0]);
            }
            catch (ArgumentException ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            // Open gives null on success and otherwise a reason, which is printed; the page is
            // rendered either way.
            string why = shell.Open(Applet);
            if (why != null) Console.WriteLine(why);
            shell.Render(Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                // Each command is echoed with "> " before it runs, so the output reads as a
                // transcript of input and pages; "quit" is echoed too, then ends the loop.
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    string said = Run(shell, line);
                    if (!string.IsNullOrEmpty(said)) Console.WriteLine(said);
                }
                catch (Exception ex)
                {
                    // Any exception from a command, such as a missing word or a non-numeric index,
                    // is printed, and the session carries on with the page rendered again.
                    Console.WriteLine("cannot: " + ex.Message);
                }
                shell.Render(Console.Out);
            }
            return 0;
        }

        /// <summary>Carries out one command; returns what the shell said of it.</summary>
        static string Run(Shell shell, string line)
        {
            // The first word picks the command; rest is everything after it, trimmed, and parts
            // are its words. For "select gd 1,2 3", parts is ["gd","1,2","3"] and the indexes
            // become [1,2,3].
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "expand": return shell.ExpandNode(rest);
                case "click": return shell.ClickNode(rest);
                case "menu":
                    // The node name may hold spaces, so only the last word is the rule: "menu Work
                    // Orders Add" gives node "Work Orders" and rule "Add".
                    int cut = rest.LastIndexOf(' ');
                    return cut < 0 ? "usage: menu NODE RULE" : shell.Menu(rest.Substring(0, cut), rest.Substring(cut + 1));
                case "set":
                    // The value keeps its inner spaces and is empty when only a control name is
                    // given.
                    string[] kv = rest.Split(new[] { ' ' }, 2);
                    return shell.Set(kv[0], kv.Length > 1 ? kv[1] : "");
                case "select": return shell.Select(parts[0], parts.Skip(1).SelectMany(p => p.Split(',')).Select(int.Parse).ToArray());
                case "delete": return shell.DeleteRow(parts[0], int.Parse(parts[1]));
                case "add": return shell.AddRow(parts[0]);
                case "zoom": return shell.Zoom(parts[0], int.Parse(parts[1]));
                case "rule": return shell.Rule(parts[0], parts.Skip(1).Cast<object>().ToArray());
                case "open": return shell.OpenChild(parts[0], parts.Skip(1).Cast<object>().ToArray());
                case "answer": return shell.Answer(parts);
                // Nothing is printed, but Main still renders the page.
                case "show": return "";
                default: return "unknown command: " + words[0];
            }
        }

        static string FindDataFile()
        {
            // The search climbs from the base directory, then from the current directory, each up
            // to its root, and returns the first stubs/data/records.txt found.
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Directory.GetCurrentDirectory() })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string f = Path.Combine(d.FullName, "stubs", "data", "records.txt");
                    if (File.Exists(f)) return f;
                }
            return null;
        }
    }
}
