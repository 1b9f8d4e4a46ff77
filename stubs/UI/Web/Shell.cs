// Stand-in for the maker's web framework host: the part the browser and the web server play for
// one signed-in user. A console start or a test drives it: Start(employeeId), Open(moniker, args),
// then what a user does (ExpandNode, ClickNode, Menu, Set, Select, DeleteRow, AddRow, Rule,
// Answer) and Render to print the active page. Each operation returns null when it was carried
// out, else the reason why not.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
    /// <summary>A window open in the shell: a view of one of the module's applets, or a window of
    /// another module (not rebuilt) waiting for the user's answer.</summary>
    public abstract class OpenWindow
    {
        public abstract string Describe();
    }

    public class ViewWindow : OpenWindow
    {
        public VisualApplet Applet { get; internal set; }
        public Welririx.UI.Web.Controls.Page Page { get; internal set; }
        public string Title { get; internal set; }
        public bool Modal { get; internal set; }
        public bool Popup { get; internal set; }

        public override string Describe()
        {
            return (Modal ? "modal window " : Popup ? "window " : "page ") + Page.ViewPath
                + (string.IsNullOrEmpty(Title) ? "" : " \"" + Title + "\"") + " of " + Applet.Moniker;
        }
    }

    public class OtherModuleWindow : OpenWindow
    {
        public string Moniker { get; internal set; }
        public string Method { get; internal set; }
        public object[] Args { get; internal set; }
        public EventDelegate Callback { get; internal set; }
        public VisualApplet Owner { get; internal set; }

        /// <summary>The business class whose records the window lists (a lookup), or null.</summary>
        public string LookupClass { get; internal set; }

        /// <summary>The "CompListId.Path" the chosen record's value goes to (search popups).</summary>
        public string ReturnBind { get; internal set; }

        /// <summary>A lookup answers with a GridState of records; other windows with plain values.</summary>
        public bool IsLookup { get; internal set; }

        /// <summary>The user must answer it before doing anything else in the owner's page.</summary>
        public bool Waiting { get { return Callback != null || ReturnBind != null; } }

        public override string Describe()
        {
            string args = string.Join(", ", (Args ?? new object[0]).Select(a => a == null ? "null" : a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture)).ToArray());
            return "other module: " + Moniker + "." + Method + "(" + args + ")"
                + (Callback != null ? " -> " + Callback.Method.Name : "")
                + (ReturnBind != null ? " returns " + ReturnBind : "")
                + (IsLookup ? " [lookup" + (LookupClass != null ? " of " + LookupClass : "") + "]" : "")
                + (Waiting ? " (waiting for answer)" : "");
        }
    }

    public class Shell
    {
        static readonly List<string> trace = new List<string>();
        readonly List<OpenWindow> windows = new List<OpenWindow>();
        readonly List<string> messages = new List<string>();
        readonly List<string> allMessages = new List<string>();
        readonly List<VisualApplet> touched = new List<VisualApplet>();
        bool inRequest;

        /// <summary>The shell started last (applets created without one join it).</summary>
        public static Shell Current { get; private set; }

        public SignedInUser User { get; private set; }
        public SessionValues Session { get; private set; }

        /// <summary>The applet opened by Open (the module's main applet).</summary>
        public VisualApplet MainApplet { get; private set; }

        /// <summary>What the last rule or callback returned.</summary>
        public Result LastResult { get; private set; }

        /// <summary>The exception that stopped the last operation, or null.</summary>
        public Exception LastException { get; private set; }

        /// <summary>Messages, message boxes and errors of the last operation.</summary>
        public IList<string> Messages { get { return messages.AsReadOnly(); } }

        /// <summary>Every message since the start.</summary>
        public IList<string> AllMessages { get { return allMessages.AsReadOnly(); } }

        /// <summary>The windows open now, the oldest first.</summary>
        public IList<OpenWindow> Windows { get { return windows.AsReadOnly(); } }

        /// <summary>Host notes (dropped commands, stack traces).</summary>
        public static IList<string> TraceLines { get { return trace.AsReadOnly(); } }

        Shell(string employeeId)
        {
            User = new SignedInUser(employeeId);
            Session = new SessionValues();
        }

        /// <summary>Signs in the employee; the new shell becomes Shell.Current.</summary>
        public static Shell Start(string employeeId)
        {
            LoadModuleAssemblies();
            Current = new Shell(employeeId);
            return Current;
        }

        /// <summary>Loads the Welririx assemblies of the program's folder, so that applets and
        /// components are found by moniker before any of their types has been used.</summary>
        public static void LoadModuleAssemblies()
        {
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (dir == null || !Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir, "Welririx*.dll"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (loaded.Contains(name)) continue;
                try { Assembly.Load(AssemblyName.GetAssemblyName(file)); }
                catch (Exception e) { Trace("cannot load " + file + ": " + e.Message); }
            }
        }

        static Type FindClass(string fullName)
        {
            return ComponentFactory.FindType(fullName)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(x => x != null);
        }

        #region what is active
        /// <summary>The top window the user can act in (a view), or null.</summary>
        public ViewWindow ActiveWindow
        {
            get { return windows.OfType<ViewWindow>().LastOrDefault(); }
        }

        public VisualApplet ActiveApplet { get { return ActiveWindow == null ? null : ActiveWindow.Applet; } }

        public Welririx.UI.Web.Controls.Page ActivePage { get { return ActiveWindow == null ? null : ActiveWindow.Page; } }

        /// <summary>A control of the active page by id or decorated name.</summary>
        public Control FindControl(string id)
        {
            return ActivePage == null ? null : ActivePage.Find(id);
        }

        /// <summary>The other module's window waiting on top of the active view, or null.</summary>
        OtherModuleWindow Blocking
        {
            get
            {
                for (int i = windows.Count - 1; i >= 0; i--)
                {
                    if (windows[i] is ViewWindow) return null;
                    OtherModuleWindow w = (OtherModuleWindow)windows[i];
                    if (w.Waiting) return w;
                }
                return null;
            }
        }

        string CannotAct()
        {
            OtherModuleWindow b = Blocking;
            if (b != null) return "a window of another module is open and waits for an answer: " + b.Describe();
            if (ActiveWindow == null) return "no page is open";
            return null;
        }
        #endregion

        #region opening the module
        /// <summary>Creates the applet, runs SetDefaultValues, InitView(args) and InitialLoad.</summary>
        public string Open(string appletMoniker, params object[] args)
        {
            Type t = FindClass(appletMoniker);
            if (t == null || !typeof(VisualApplet).IsAssignableFrom(t) || t.IsAbstract)
                return "no applet class " + appletMoniker;
            VisualApplet applet = (VisualApplet)Activator.CreateInstance(t);
            applet.Shell = this;
            if (MainApplet == null) MainApplet = applet;
            return Request(applet, null, false, () =>
            {
                Result r = applet.RunSetDefaultValues();
                return r.IsSuccess ? InvokeByArguments(applet, "InitView", args ?? new object[0]) : r;
            });
        }
        #endregion

        #region what a user does
        /// <summary>The user expands a tree node: the tree posts the node and the tree's expand rule
        /// (LoadChildrenRule) runs. A node the page never showed is opened by its id.</summary>
        public string ExpandNode(string nodeId)
        {
            Tree tree;
            string why = TreeOfActivePage(out tree);
            if (why != null) return why;
            TreeNodeWeb node = tree.FindNode(nodeId);
            if (node == null)
                tree.RootNode.Children.Add(new TreeNodeWeb(nodeId, nodeId) { OpenedDirectly = true });
            else if (node.OpenedDirectly)
            {
                // The page never sent this node, so the module sends it no reset: opened again,
                // it shows only what this expand brings (as a node the page had sent would).
                node.Children.Clear();
                node.NoMoreChildren = false;
            }
            tree.State.ActionNodeId = nodeId;
            return RunRule(ActiveApplet, tree.ClientID, tree.OnNodeExpandRuleId, new object[0]);
        }

        /// <summary>The user clicks a tree node: the tree's click rule (OnClickNodeRule) runs.</summary>
        public string ClickNode(string nodeId)
        {
            Tree tree;
            string why = TreeOfActivePage(out tree);
            if (why != null) return why;
            tree.State.ActionNodeId = nodeId;
            return RunRule(ActiveApplet, tree.ClientID, tree.OnNodeClickRuleId, new object[0]);
        }

        /// <summary>The user chooses a command of a node's context menu.</summary>
        public string Menu(string nodeId, string rule)
        {
            Tree tree;
            string why = TreeOfActivePage(out tree);
            if (why != null) return why;
            TreeNodeWeb node = tree.FindNode(nodeId);
            if (node == null) return "the tree has no node " + nodeId;
            if (!node.ContextMenu.HasRule(rule))
            {
                var rules = new List<string>();
                foreach (MenuCommand m in node.ContextMenu) rules.Add(m.RuleId);
                return "node " + nodeId + " has no menu command " + rule + " (its menu: " + (rules.Count == 0 ? "none" : string.Join(", ", rules.ToArray())) + ")";
            }
            tree.State.ActionNodeId = nodeId;
            return RunRule(ActiveApplet, tree.ClientID, rule, new object[0]);
        }

        string TreeOfActivePage(out Tree tree)
        {
            tree = null;
            string why = CannotAct();
            if (why != null) return why;
            tree = ActivePage.AllControls().OfType<Tree>().FirstOrDefault();
            return tree == null ? "the active page " + ActivePage.ViewPath + " has no tree" : null;
        }

        /// <summary>The user types text into a field (or picks a drop-down value, ticks a check box
        /// with true/false, gives a range as FROM;TO). A control with an OnChangeRuleId runs it.</summary>
        public string Set(string controlId, string text)
        {
            string why = CannotAct();
            if (why != null) return why;
            WelririxControl c = ActivePage.Find(controlId) as WelririxControl;
            if (c == null) return "the active page has no control " + controlId;
            if (!(c is EditBox || c is TextBox || c is DropDownBox || c is CheckBox || c is HTMLComments || c is SearchRange))
                return controlId + " is a " + c.GetType().Name + ": nothing to type into";
            if (!c.Enabled && !(c is EditBox && ((EditBox)c).DisabledCanEdit)) return controlId + " is disabled";
            DropDownBox ddb = c as DropDownBox;
            if (ddb != null && !ddb.Items.Cast<DropDownItem>().Any(i => string.Equals(i.Value, text, StringComparison.OrdinalIgnoreCase) || string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase)))
                return controlId + " offers no " + text;
            c.SetValue(text);
            c.Posted = true;
            if (string.IsNullOrEmpty(c.OnChangeRuleId)) return null;
            return RunRule(ActiveApplet, c.ClientID, c.OnChangeRuleId, new object[0]);
        }

        /// <summary>The user selects grid rows (numbers as printed, from 1).</summary>
        public string Select(string gridId, params int[] rows)
        {
            Grid grid;
            string why = GridOfActivePage(gridId, out grid);
            if (why != null) return why;
            List<GridRowData> current = grid.Rows;
            foreach (int n in rows)
                if (n < 1 || n > current.Count) return "grid " + gridId + " has no row " + n + " (it has " + current.Count + ")";
            grid.State.Select(rows.Select(n => current[n - 1].RowId));
            return null;
        }

        /// <summary>The user deletes a grid row: its key is posted in DeletedKeys and the grid's
        /// delete rule runs.</summary>
        public string DeleteRow(string gridId, int row)
        {
            Grid grid;
            string why = GridOfActivePage(gridId, out grid);
            if (why != null) return why;
            if (!grid.CanDelete || string.IsNullOrEmpty(grid.OnRowDeleteRuleId)) return "grid " + gridId + " does not let rows be deleted";
            List<GridRowData> current = grid.Rows;
            if (row < 1 || row > current.Count) return "grid " + gridId + " has no row " + row + " (it has " + current.Count + ")";
            grid.State.DeletedKeys.Clear();
            grid.State.DeletedKeys.Add(grid.KeyOf(current[row - 1]));
            return RunRule(ActiveApplet, grid.ClientID, grid.OnRowDeleteRuleId, new object[0]);
        }

        /// <summary>The user presses a grid's add button: the grid's add rule runs.</summary>
        public string AddRow(string gridId)
        {
            Grid grid;
            string why = GridOfActivePage(gridId, out grid);
            if (why != null) return why;
            if (!grid.CanAdd || string.IsNullOrEmpty(grid.OnRowAddRuleId)) return "grid " + gridId + " does not let rows be added";
            return RunRule(ActiveApplet, grid.ClientID, grid.OnRowAddRuleId, new object[0]);
        }

        /// <summary>The user clicks the zoom (link) cell of a grid row: the column's Zoom rule runs with
        /// the row's ZoomColumn value (the column's own value when it names none).</summary>
        public string Zoom(string gridId, int row)
        {
            Grid grid;
            string why = GridOfActivePage(gridId, out grid);
            if (why != null) return why;
            GridColumn column = grid.Columns.List.FirstOrDefault(c => !string.IsNullOrEmpty(c.Zoom) && !c.HideAlways);
            if (column == null) return "grid " + gridId + " has no zoom column";
            List<GridRowData> current = grid.Rows;
            if (row < 1 || row > current.Count) return "grid " + gridId + " has no row " + row + " (it has " + current.Count + ")";
            object value;
            current[row - 1].Values.TryGetValue(string.IsNullOrEmpty(column.ZoomColumn) ? column.ID : column.ZoomColumn, out value);
            return RunRule(ActiveApplet, grid.ClientID, column.Zoom, new object[] { value });
        }

        /// <summary>The user opens one of the module's own applets from the active one, as its child
        /// (an applet no page of the module opens); args go to its InitView.</summary>
        public string OpenChild(string appletMoniker, params object[] args)
        {
            string why = CannotAct();
            if (why != null) return why;
            Type t = FindClass(appletMoniker);
            if (t == null || !typeof(VisualApplet).IsAssignableFrom(t) || t.IsAbstract)
                return "no applet class " + appletMoniker;
            VisualApplet opener = ActiveApplet;
            return Request(opener, "", true, () => opener.CallChildApplet(appletMoniker, null, args ?? new object[0]));
        }

        string GridOfActivePage(string gridId, out Grid grid)
        {
            grid = null;
            string why = CannotAct();
            if (why != null) return why;
            grid = (ActivePage.Find(gridId) ?? ActivePage.FindContaining(gridId)) as Grid;
            return grid == null ? "the active page has no grid " + gridId : null;
        }

        /// <summary>The user presses a button or navigation command bound to a rule of the active
        /// applet (a public method Name() or Name(params object[]), or one taking these arguments).</summary>
        public string Rule(string ruleName, params object[] args)
        {
            string why = CannotAct();
            if (why != null) return why;
            return RunRule(ActiveApplet, "", ruleName, args ?? new object[0]);
        }

        /// <summary>The user finishes the newest window of another module with these values. A lookup
        /// hands back a GridState whose selected rows are the records with these keys (or IDs);
        /// other windows hand back the values (whole numbers as int). No values: closed empty.</summary>
        public string Answer(params string[] values)
        {
            OtherModuleWindow w = Blocking ?? windows.OfType<OtherModuleWindow>().LastOrDefault();
            if (w == null) return "no window of another module is open";
            values = values ?? new string[0];
            object[] answer;
            Dictionary<string, object> records = null;
            MethodInfo editor = WindowAnswer(w.Moniker);
            if (editor != null)
            {
                object[] call = { w.Args ?? new object[0], values, null };
                string why = (string)editor.Invoke(null, call);
                if (why != null) return why;
                answer = (object[])call[2];
            }
            else if (w.IsLookup)
            {
                string why = LookupAnswer(w, values, out answer, out records);
                if (why != null) return why;
                if (idPickers.Contains(w.Moniker))
                    answer = records.Values.Select(r => ((BusinessComponent)r).GetKeyOrID(false)).ToArray();
            }
            else
            {
                answer = values.Select(v => (object)Typed(v)).ToArray();
            }
            windows.Remove(w);
            VisualApplet owner = w.Owner;
            if (owner == null || owner.Closed) return null;
            return Request(owner, "", !touched.Contains(owner), () =>
            {
                if (w.ReturnBind != null && records != null && records.Count > 0)
                    ReturnToBind(owner, w.ReturnBind, records.Values.First());
                return w.Callback == null ? Result.Success : w.Callback(answer);
            });
        }
        #endregion

        #region printing
        /// <summary>Prints the active page (its controls: tree, fields, grids), the messages of the last
        /// operation and the open windows.</summary>
        public void Render(TextWriter w)
        {
            ViewWindow view = ActiveWindow;
            if (view == null) w.WriteLine("(no page open)");
            else
            {
                w.WriteLine("== " + view.Describe());
                WelririxContainer.RenderChildren(view.Page, w, "  ");
            }
            if (messages.Count > 0)
            {
                w.WriteLine("Messages:");
                foreach (string m in messages) w.WriteLine("  " + m);
            }
            w.WriteLine("Open windows:");
            for (int i = 0; i < windows.Count; i++) w.WriteLine("  " + (i + 1) + ". " + windows[i].Describe());
        }

        public string Render()
        {
            var sw = new StringWriter();
            Render(sw);
            return sw.ToString();
        }
        #endregion

        #region requests
        string RunRule(VisualApplet applet, string sourceId, string ruleName, object[] args)
        {
            if (string.IsNullOrEmpty(ruleName)) return "no rule to run";
            MethodInfo m;
            object[] callArgs;
            string why = FindRule(applet, ruleName, args, out m, out callArgs);
            if (why != null) return why;
            return Request(applet, sourceId, true, () => Invoke(applet, m, callArgs));
        }

        /// <summary>One request to an applet: state retrieved, posted values bound, the action, then
        /// the new pages' InitialLoad and every touched applet's state saved.</summary>
        string Request(VisualApplet applet, string sourceId, bool retrieve, Func<Result> action)
        {
            bool outer = !inRequest;
            if (outer)
            {
                messages.Clear();
                touched.Clear();
                LastException = null;
                inRequest = true;
            }
            try
            {
                Touch(applet);
                applet.VContext.SourceID = sourceId ?? "";
                if (retrieve) applet.RunRetrieveStateSettings();
                if (applet.OwnPage != null) BindPosted(applet, applet.OwnPage);
                Result r = action();
                if (outer) Finish();
                LastResult = r;
                if (r != null && !r.IsSuccess) Message(applet, "Result: " + r.Severity + " " + r.Code + " " + r.Description);
                return null;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                LastException = inner;
                LastResult = new Result(-1, ResultSeverity.Error, inner.Message);
                Trace(inner.ToString());
                string why = "exception in " + applet.Moniker + ": " + inner.GetType().Name + ": " + inner.Message;
                Message(applet, why);
                return why;
            }
            finally
            {
                if (outer)
                {
                    inRequest = false;
                    foreach (ViewWindow vw in windows.OfType<ViewWindow>())
                    {
                        foreach (Grid g in vw.Page.AllControls().OfType<Grid>()) g.State.ClearPosted();
                        foreach (WelririxControl c in vw.Page.AllControls().OfType<WelririxControl>())
                        {
                            c.Posted = c.SetByCode;
                            c.SetByCode = false;
                        }
                    }
                }
            }
        }

        void Finish()
        {
            for (int guard = 0; guard < 20; guard++)
            {
                VisualApplet next = windows.OfType<ViewWindow>().Select(v => v.Applet).FirstOrDefault(a => a.PendingInitialLoad && !a.Closed);
                if (next == null) break;
                next.PendingInitialLoad = false;
                Result r = next.RunInitialLoad();
                // What InitialLoad loaded (e.g. a record opened for editing) shows in the fields still empty.
                if (next.OwnPage != null) next.FillBound(next.OwnPage);
                if (r != null && !r.IsSuccess) Message(next, "InitialLoad: " + r.Severity + " " + r.Code + " " + r.Description);
            }
            foreach (ViewWindow vw in windows.OfType<ViewWindow>()) vw.Page.Posted = true;
            foreach (VisualApplet a in touched.ToList())
                if (!a.Closed) a.RunSaveStateSettings(false);
        }

        internal void Touch(VisualApplet applet)
        {
            if (!touched.Contains(applet)) touched.Add(applet);
        }

        /// <summary>Values the user typed into bound controls go into the CompList components.</summary>
        static void BindPosted(VisualApplet applet, Welririx.UI.Web.Controls.Page page)
        {
            foreach (WelririxControl c in page.AllControls().OfType<WelririxControl>())
            {
                if (!c.Posted || string.IsNullOrEmpty(c.Bind) || c is Grid) continue;
                int dot = c.Bind.IndexOf('.');
                if (dot <= 0) continue;
                IComponent comp = applet.CompList.GetByID(c.Bind.Substring(0, dot));
                if (comp != null) comp.SetProperty(c.Bind.Substring(dot + 1), c.GetValue());
            }
        }

        static Result Invoke(VisualApplet applet, MethodInfo m, object[] args)
        {
            object r = m.Invoke(applet, args);
            return r as Result ?? Result.Success;
        }

        /// <summary>Runs the public method name whose parameters fit the arguments' runtime types best.</summary>
        internal static Result InvokeByArguments(VisualApplet applet, string name, object[] args)
        {
            MethodInfo best = null;
            object[] bestArgs = null;
            int bestScore = -1;
            foreach (MethodInfo m in applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == name))
            {
                object[] callArgs;
                int score = Fit(m, args, false, out callArgs);
                if (score > bestScore)
                {
                    best = m;
                    bestArgs = callArgs;
                    bestScore = score;
                }
            }
            if (best == null)
                return new Result(-1, ResultSeverity.Error, applet.Moniker + " has no " + name + " for (" + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name).ToArray()) + ")");
            return Invoke(applet, best, bestArgs);
        }

        static string FindRule(VisualApplet applet, string name, object[] args, out MethodInfo best, out object[] bestArgs)
        {
            best = null;
            bestArgs = null;
            int bestScore = -1;
            var named = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.Name == name && typeof(Result).IsAssignableFrom(x.ReturnType)).ToList();
            if (named.Count == 0) return applet.Moniker + " has no rule " + name;
            foreach (MethodInfo m in named)
            {
                object[] callArgs;
                int score = Fit(m, args, true, out callArgs);
                if (score > bestScore)
                {
                    best = m;
                    bestArgs = callArgs;
                    bestScore = score;
                }
            }
            return best == null ? "rule " + name + " of " + applet.Moniker + " takes no " + args.Length + " argument(s) like these" : null;
        }

        /// <summary>How well the arguments fit the method (-1: not at all); typed text is converted
        /// to the parameter's type when convert is set.</summary>
        static int Fit(MethodInfo m, object[] args, bool convert, out object[] callArgs)
        {
            callArgs = null;
            ParameterInfo[] ps = m.GetParameters();
            bool paramArray = ps.Length > 0 && ps[ps.Length - 1].IsDefined(typeof(ParamArrayAttribute), false);
            if (paramArray && ps.Length == 1 && ps[0].ParameterType == typeof(object[]))
            {
                callArgs = new object[] { args };
                return 1;
            }
            if (ps.Length != args.Length) return -1;
            int score = 2;
            callArgs = new object[args.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type pt = ps[i].ParameterType;
                object a = args[i];
                if (a == null)
                {
                    if (pt.IsValueType) return -1;
                    score += 1;
                }
                else if (convert && a is string && pt == typeof(object))
                {
                    a = Typed((string)a);
                    score += 1;
                }
                else if (a.GetType() == pt) score += 4;
                else if (pt.IsInstanceOfType(a)) score += pt == typeof(object) ? 1 : 2;
                else if (convert && a is string)
                {
                    object c;
                    if (!TryConvert((string)a, pt, out c)) return -1;
                    a = c;
                    score += 1;
                }
                else return -1;
                callArgs[i] = a;
            }
            return score;
        }

        static bool TryConvert(string s, Type t, out object value)
        {
            value = null;
            try
            {
                if (t == typeof(bool)) { value = s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || s.Trim() == "1" || s.Trim().Equals("Y", StringComparison.OrdinalIgnoreCase); return true; }
                if (t == typeof(DateTime)) { value = DateTime.Parse(s, CultureInfo.CurrentCulture); return true; }
                if (t.IsEnum) { value = Enum.Parse(t, s, true); return true; }
                value = Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static object Typed(string v)
        {
            int i;
            return v != null && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : v;
        }
        #endregion

        #region windows
        internal void ShowView(VisualApplet applet, Welririx.UI.Web.Controls.Page page, string title, bool modal, bool popup)
        {
            ViewWindow existing = windows.OfType<ViewWindow>().LastOrDefault(v => v.Applet == applet);
            if (existing != null)
            {
                existing.Page = page;
                if (title != null) existing.Title = title;
                return;
            }
            windows.Add(new ViewWindow { Applet = applet, Page = page, Title = title, Modal = modal, Popup = popup || applet.Parent != null });
            Touch(applet);
        }

        internal void OpenOtherModule(VisualApplet owner, string moniker, string method, object[] args, EventDelegate callback, string lookupClass, string returnBind)
        {
            bool lookup = lookupClass != null || (LooksLikeLookup(moniker) && WindowAnswer(moniker) == null);
            windows.Add(new OtherModuleWindow
            {
                Moniker = moniker,
                Method = method,
                Args = args,
                Callback = callback,
                Owner = owner,
                IsLookup = lookup,
                LookupClass = lookupClass ?? (lookup ? LookupClassOf(moniker) : null),
                ReturnBind = returnBind
            });
        }

        /// <summary>Another module's window that does its own work with what the user typed: its
        /// stand-in, a class named as its moniker, has a static string Answer(object[] args,
        /// string[] values, out object[] answer) that returns why not, or null.</summary>
        static MethodInfo WindowAnswer(string moniker)
        {
            Type t = moniker == null ? null : ComponentFactory.FindType(moniker);
            if (t == null || typeof(VisualApplet).IsAssignableFrom(t)) return null;
            MethodInfo m = t.GetMethod("Answer", BindingFlags.Public | BindingFlags.Static, null,
                new[] { typeof(object[]), typeof(string[]), typeof(object[]).MakeByRefType() }, null);
            return m != null && m.ReturnType == typeof(string) ? m : null;
        }

        /// <summary>Other modules' pickers that hand back the chosen record's ID, not a grid.</summary>
        static readonly HashSet<string> idPickers = new HashSet<string> { "Welririx.Inventory.Setup.StockAreaPopupApplet" };

        static bool LooksLikeLookup(string moniker)
        {
            string name = moniker == null ? "" : moniker.Substring(moniker.LastIndexOf('.') + 1);
            return new[] { "Popup", "Lookup", "Search", "Pop", "Picker" }.Any(k => name.IndexOf(k, StringComparison.Ordinal) >= 0);
        }

        /// <summary>The business class a lookup applet lists: its name less "Applet" and the lookup
        /// word ("...EmployeePopupApplet" lists Employee), in the same namespace or any.</summary>
        static string LookupClassOf(string moniker)
        {
            int dot = moniker.LastIndexOf('.');
            string ns = dot < 0 ? "" : moniker.Substring(0, dot);
            string name = moniker.Substring(dot + 1);
            if (name.EndsWith("Applet")) name = name.Substring(0, name.Length - 6);
            foreach (string k in new[] { "Popup", "Lookup", "Search", "Picker", "Pop" })
            {
                if (name.EndsWith(k)) { name = name.Substring(0, name.Length - k.Length); break; }
            }
            if (name.Length == 0) return null;
            Type t = ComponentFactory.FindType(ns + "." + name);
            if (t == null)
            {
                t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => SafeTypes(a))
                    .FirstOrDefault(x => x.Name == name && typeof(BusinessComponent).IsAssignableFrom(x) && !x.IsAbstract);
            }
            return t != null && typeof(BusinessComponent).IsAssignableFrom(t) ? t.FullName : null;
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>A GridState whose rows (all selected) are the lookup class's records for the typed
        /// keys or IDs: cells in the order key, ID, then the other properties; column ids
        /// "Class.Property", binds "Property". Without a known class each row carries the typed value.</summary>
        string LookupAnswer(OtherModuleWindow w, string[] values, out object[] answer, out Dictionary<string, object> records)
        {
            answer = null;
            records = new Dictionary<string, object>();
            var grid = new Grid { ID = "lookup" };
            Type t = w.LookupClass == null ? null : ComponentFactory.FindType(w.LookupClass);
            var table = new System.Data.DataTable();
            if (t == null)
            {
                grid.Columns.Add(new GridColumn("Value", "Value", "Value"));
                foreach (string v in values)
                {
                    string rowId = grid.AddRow();
                    grid.SetCellData(rowId, "Value", Typed(v));
                }
                MarkTyped(grid);
            }
            else
            {
                List<PropertyInfo> props = LookupProperties(t);
                foreach (PropertyInfo p in props) grid.Columns.Add(new GridColumn(t.Name + "." + p.Name, p.Name, p.Name));
                foreach (string v in values)
                {
                    BusinessComponent rec = FindRecord(t, v);
                    if (rec == null) return "no " + t.FullName + " record with key or ID " + v;
                    records[v] = rec;
                    string rowId = grid.AddRow();
                    foreach (PropertyInfo p in props) grid.SetCellData(rowId, t.Name + "." + p.Name, p.GetValue(rec, null));
                }
            }
            grid.State.Select(grid.Rows.Select(r => r.RowId));
            answer = new object[] { grid.State };
            return null;
        }

        static void MarkTyped(Grid grid)
        {
            foreach (GridRowData r in grid.Rows) r.Item = new TypedValueRow();
        }

        static List<PropertyInfo> LookupProperties(Type t)
        {
            object sample = Activator.CreateInstance(t);
            string key = ProtectedName(sample, "KeyProperty");
            string id = ProtectedName(sample, "IDProperty");
            var simple = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null
                    && (p.PropertyType.IsPrimitive || p.PropertyType == typeof(string) || p.PropertyType == typeof(DateTime)
                        || p.PropertyType == typeof(decimal) || p.PropertyType.IsEnum))
                .ToList();
            var ordered = new List<PropertyInfo>();
            foreach (string first in new[] { key, id })
            {
                PropertyInfo p = first == null ? null : simple.FirstOrDefault(x => x.Name == first);
                if (p != null) { ordered.Add(p); simple.Remove(p); }
            }
            ordered.AddRange(simple);
            return ordered;
        }

        static string ProtectedName(object o, string property)
        {
            PropertyInfo p = o.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return p == null ? null : p.GetValue(o, null) as string;
        }

        /// <summary>The record of class t whose key (a whole number) or ID is the typed value.</summary>
        static BusinessComponent FindRecord(Type t, string typed)
        {
            var rec = (BusinessComponent)Activator.CreateInstance(t);
            string key = ProtectedName(rec, "KeyProperty");
            string id = ProtectedName(rec, "IDProperty");
            int k;
            if (key != null && int.TryParse(typed, out k)) rec.SetProperty(key, k);
            else if (id != null) rec.SetProperty(id, typed);
            else return null;
            Result r = rec.Load();
            return r.IsSuccess && !r.IsNoDataFound ? rec : null;
        }

        /// <summary>A search popup without a callback: the chosen record's value goes to the controls
        /// bound to returnBind and to the CompList component it names.</summary>
        static void ReturnToBind(VisualApplet owner, string returnBind, object record)
        {
            int dot = returnBind.IndexOf('.');
            string path = dot < 0 ? returnBind : returnBind.Substring(dot + 1);
            object value = ((IComponent)record).GetProperty(path);
            if (owner.OwnPage != null)
            {
                foreach (WelririxControl c in owner.OwnPage.AllControls().OfType<WelririxControl>())
                    if (string.Equals(c.Bind, returnBind, StringComparison.OrdinalIgnoreCase)) c.SetValue(value);
            }
            IComponent comp = dot < 0 ? null : owner.CompList.GetByID(returnBind.Substring(0, dot));
            if (comp != null) comp.SetProperty(path, value);
        }

        /// <summary>Closes the applet's windows, cleans its state up and hands the values to the
        /// opener's callback (or runs the opener's rule).</summary>
        internal Result CloseApplet(VisualApplet applet, object[] values, string parentRule)
        {
            if (applet.Closed) return Result.Success;
            applet.Closed = true;
            windows.RemoveAll(w => (w is ViewWindow && ((ViewWindow)w).Applet == applet) || (w is OtherModuleWindow && ((OtherModuleWindow)w).Owner == applet));
            applet.RunCleanUpStateSettings();
            VisualApplet parent = applet.Parent;
            if (parent == null || parent.Closed) return Result.Success;
            if (!touched.Contains(parent)) { Touch(parent); parent.RunRetrieveStateSettings(); }
            if (parentRule != null)
            {
                MethodInfo m;
                object[] callArgs;
                string why = FindRule(parent, parentRule, values, out m, out callArgs);
                if (why != null) return new Result(-1, ResultSeverity.Error, why);
                return Invoke(parent, m, callArgs);
            }
            return applet.Callback == null ? Result.Success : applet.Callback(values);
        }
        #endregion

        #region messages and notes
        /// <summary>Shows a message of the applet's page (message boxes, errors, page messages).</summary>
        public static void Message(VisualApplet applet, string text)
        {
            Shell s = applet != null && applet.Shell != null ? applet.Shell : Current;
            if (s == null) return;
            s.messages.Add(text);
            s.allMessages.Add(text);
        }

        public static void Trace(string text)
        {
            trace.Add(text);
            if (trace.Count > 500) trace.RemoveAt(0);
        }
        #endregion
    }
}
