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
        readonly List<OpenWindow> windows = new List<OpenWindow>();
        readonly List<string> messages = new List<string>();
        readonly List<VisualApplet> touched = new List<VisualApplet>();

        /// <summary>What the last request's rule or callback returned.</summary>
        Result lastResult;

        /// <summary>The shell started last (applets created without one join it).</summary>
        public static Shell Current { get; private set; }

        public SignedInUser User { get; private set; }
        public SessionValues Session { get; private set; }

        /// <summary>Messages, message boxes and errors of the last operation.</summary>
        public IList<string> Messages { get { return messages.AsReadOnly(); } }

        /// <summary>The windows open now, the oldest first.</summary>
        public IList<OpenWindow> Windows { get { return windows.AsReadOnly(); } }

        Shell(SignedInUser user)
        {
            User = user;
            Session = new SessionValues();
        }

        /// <summary>Signs in the stored employee (ArgumentException when none is stored); the new shell becomes Shell.Current.</summary>
        public static Shell Start(string employeeId)
        {
            LoadModuleAssemblies();
            SignedInUser user = SignedInUser.SignIn(employeeId);
            if (user == null) throw new ArgumentException("No employee \"" + employeeId + "\" is stored: nobody is signed in.");
            Current = new Shell(user);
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
                catch (Exception) { }   // a file that does not load is skipped
            }
        }

        /// <summary>The module's own applet class moniker names, or null (another module's applet).</summary>
        internal static Type AppletClass(string moniker)
        {
            Type t = moniker == null ? null : ComponentFactory.FindType(moniker);
            return t != null && typeof(VisualApplet).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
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
            Type t = AppletClass(appletMoniker);
            if (t == null) return "no applet class " + appletMoniker;
            VisualApplet applet = (VisualApplet)Activator.CreateInstance(t);
            applet.Shell = this;
            return Request(applet, null, false, () =>
            {
                Result r = applet.RunSetDefaultValues();
                return r.IsSuccess ? InvokeByArguments(applet, "InitView", args ?? new object[0]) : r;
            });
        }
        #endregion

        #region what a user does
        /// <summary>The user expands a tree node: the tree posts the node and the tree's expand rule
        /// (OnNodeExpandRuleId) runs. A node the page never showed is opened by its id.</summary>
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

        /// <summary>The user clicks a tree node: the tree's click rule (OnNodeClickRuleId) runs.</summary>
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
                List<string> rules = node.ContextMenu.Rules;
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
            if (!(c is EditBox || c is DropDownBox || c is CheckBox || c is HTMLComments || c is SearchRange))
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
            why = rows.Select(n => NoRow(gridId, current, n)).FirstOrDefault(w => w != null);
            if (why != null) return why;
            grid.State.Select(rows.Select(n => current[n - 1].RowId));
            return null;
        }

        /// <summary>The user deletes a grid row: its key is posted in DeletedKeys and the grid's
        /// delete rule runs. The row is gone from the grid on the page unless the rule fails (the
        /// browser drops it; the rows the code gives the grid next show as given).</summary>
        public string DeleteRow(string gridId, int row)
        {
            Grid grid;
            string why = GridOfActivePage(gridId, out grid);
            if (why != null) return why;
            if (!grid.CanDelete || string.IsNullOrEmpty(grid.OnRowDeleteRuleId)) return "grid " + gridId + " does not let rows be deleted";
            List<GridRowData> current = grid.Rows;
            why = NoRow(gridId, current, row);
            if (why != null) return why;
            object key = grid.KeyOf(current[row - 1]);
            grid.State.DeletedKeys.Clear();
            grid.State.DeletedKeys.Add(key);
            why = RunRule(ActiveApplet, grid.ClientID, grid.OnRowDeleteRuleId, new object[0]);
            if (why == null && lastResult.IsSuccess) grid.Drop(key);
            return why;
        }

        static string NoRow(string gridId, List<GridRowData> rows, int n)
        {
            return n < 1 || n > rows.Count ? "grid " + gridId + " has no row " + n + " (it has " + rows.Count + ")" : null;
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
            why = NoRow(gridId, current, row);
            if (why != null) return why;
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
            if (AppletClass(appletMoniker) == null) return "no applet class " + appletMoniker;
            VisualApplet opener = ActiveApplet;
            return Request(opener, "", true, () => opener.CallChildApplet(appletMoniker, null, args));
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
            List<BusinessComponent> records = null;
            MethodInfo windowAnswer = WindowAnswer(w.Moniker);
            if (windowAnswer != null)
            {
                object[] call = { w.Args ?? new object[0], values, null };
                string why = (string)windowAnswer.Invoke(null, call);
                if (why != null) return why;
                answer = (object[])call[2];
            }
            else if (w.IsLookup)
            {
                string why = LookupAnswer(w, values, out answer, out records);
                if (why != null) return why;
                if (idPickers.Contains(w.Moniker))
                    answer = records.Select(r => r.GetKeyOrID(false)).ToArray();
            }
            else
            {
                answer = values.Select(v => Typed(v)).ToArray();
            }
            windows.Remove(w);
            VisualApplet owner = w.Owner;
            if (owner.Closed) return null;
            return Request(owner, "", !touched.Contains(owner), () =>
            {
                if (w.ReturnBind != null && records != null && records.Count > 0)
                    ReturnToBind(owner, w.ReturnBind, records[0]);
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

        /// <summary>One request to an applet (what a user does): state retrieved, posted values bound,
        /// the action, then the new pages' InitialLoad and every touched applet's state saved; the
        /// values the code set are posted with the next request.</summary>
        string Request(VisualApplet applet, string sourceId, bool retrieve, Func<Result> action)
        {
            messages.Clear();
            touched.Clear();
            try
            {
                Touch(applet);
                applet.VContext.SourceID = sourceId ?? "";
                if (retrieve) applet.RunRetrieveStateSettings();
                if (applet.OwnPage != null) BindPosted(applet, applet.OwnPage);
                Result r = action() ?? Result.Success;
                Finish();
                lastResult = r;
                if (!r.IsSuccess) Message(applet, "Result: " + r.Severity + " " + r.Code + " " + r.Description);
                return null;
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                string why = "exception in " + applet.Moniker + ": " + inner.GetType().Name + ": " + inner.Message;
                Message(applet, why);
                return why;
            }
            finally
            {
                foreach (ViewWindow vw in windows.OfType<ViewWindow>())
                {
                    foreach (WelririxControl c in vw.Page.AllControls().OfType<WelririxControl>())
                    {
                        c.Posted = c.SetByCode;
                        c.SetByCode = false;
                        if (c is Grid) ((Grid)c).State.DeletedKeys.Clear();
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
                if (!c.Posted || c is Grid) continue;
                string path;
                IComponent comp = applet.CompList.ByBind(c.Bind, out path);
                if (comp != null) comp.SetProperty(path, c.GetValue());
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
            MethodInfo best;
            object[] bestArgs;
            if (!BestFit(applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == name), args, false, out best, out bestArgs))
                return new Result(-1, ResultSeverity.Error, applet.Moniker + " has no " + name + " for (" + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name).ToArray()) + ")");
            return Invoke(applet, best, bestArgs);
        }

        /// <summary>The public rule (a method returning Result) name that takes the arguments (typed
        /// text converted) best; else why there is none.</summary>
        static string FindRule(VisualApplet applet, string name, object[] args, out MethodInfo best, out object[] bestArgs)
        {
            var named = applet.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.Name == name && typeof(Result).IsAssignableFrom(x.ReturnType)).ToList();
            if (BestFit(named, args, true, out best, out bestArgs)) return null;
            return named.Count == 0 ? applet.Moniker + " has no rule " + name
                : "rule " + name + " of " + applet.Moniker + " takes no " + args.Length + " argument(s) like these";
        }

        static bool BestFit(IEnumerable<MethodInfo> methods, object[] args, bool convert, out MethodInfo best, out object[] bestArgs)
        {
            best = null;
            bestArgs = null;
            int bestScore = -1;
            foreach (MethodInfo m in methods)
            {
                object[] callArgs;
                int score = Fit(m, args, convert, out callArgs);
                if (score > bestScore)
                {
                    best = m;
                    bestArgs = callArgs;
                    bestScore = score;
                }
            }
            return best != null;
        }

        /// <summary>How well the arguments fit the method (-1: not at all); typed text is converted
        /// to the parameter's type when convert is set.</summary>
        static int Fit(MethodInfo m, object[] args, bool convert, out object[] callArgs)
        {
            callArgs = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1 && ps[0].ParameterType == typeof(object[]) && ps[0].IsDefined(typeof(ParamArrayAttribute), false))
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

        /// <summary>The words that name a lookup applet (longest first where one holds another).</summary>
        static readonly string[] lookupWords = { "Popup", "Lookup", "Search", "Picker", "Pop" };

        static bool LooksLikeLookup(string moniker)
        {
            string name = moniker == null ? "" : moniker.Substring(moniker.LastIndexOf('.') + 1);
            return lookupWords.Any(k => name.IndexOf(k, StringComparison.Ordinal) >= 0);
        }

        /// <summary>The business class a lookup applet lists: its name less "Applet" and the lookup
        /// word ("...EmployeePopupApplet" lists Employee), in the same namespace or any.</summary>
        static string LookupClassOf(string moniker)
        {
            int dot = moniker.LastIndexOf('.');
            string ns = dot < 0 ? "" : moniker.Substring(0, dot);
            string name = moniker.Substring(dot + 1);
            if (name.EndsWith("Applet")) name = name.Substring(0, name.Length - 6);
            string word = lookupWords.FirstOrDefault(k => name.EndsWith(k, StringComparison.Ordinal));
            if (word != null) name = name.Substring(0, name.Length - word.Length);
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
        static string LookupAnswer(OtherModuleWindow w, string[] values, out object[] answer, out List<BusinessComponent> records)
        {
            answer = null;
            records = new List<BusinessComponent>();
            var grid = new Grid { ID = "lookup" };
            Type t = w.LookupClass == null ? null : ComponentFactory.FindType(w.LookupClass);
            if (t == null)
            {
                grid.Columns.Add(new GridColumn("Value", "Value", "Value"));
                foreach (string v in values) grid.SetCellData(grid.AddRow(), "Value", Typed(v));
                foreach (GridRowData r in grid.Rows) r.TypedValue = true;
            }
            else
            {
                List<PropertyInfo> props = LookupProperties(t);
                foreach (PropertyInfo p in props) grid.Columns.Add(new GridColumn(t.Name + "." + p.Name, p.Name, p.Name));
                foreach (string v in values)
                {
                    BusinessComponent rec = FindRecord(t, v);
                    if (rec == null) return "no " + t.FullName + " record with key or ID " + v;
                    records.Add(rec);
                    string rowId = grid.AddRow();
                    foreach (PropertyInfo p in props) grid.SetCellData(rowId, t.Name + "." + p.Name, p.GetValue(rec, null));
                }
            }
            grid.State.Select(grid.Rows.Select(r => r.RowId));
            answer = new object[] { grid.State };
            return null;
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

        /// <summary>A search popup: the chosen record's value goes to the controls bound to returnBind
        /// and to the CompList component it names (before the callback, if any, runs).</summary>
        static void ReturnToBind(VisualApplet owner, string returnBind, BusinessComponent record)
        {
            string path;
            IComponent comp = owner.CompList.ByBind(returnBind, out path);
            object value = record.GetProperty(path ?? returnBind);
            if (owner.OwnPage != null)
            {
                foreach (WelririxControl c in owner.OwnPage.AllControls().OfType<WelririxControl>())
                    if (string.Equals(c.Bind, returnBind, StringComparison.OrdinalIgnoreCase)) c.SetValue(value);
            }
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

        #region messages
        /// <summary>Shows a message of the applet's page (message boxes, errors, page messages).</summary>
        public static void Message(VisualApplet applet, string text)
        {
            Shell s = applet != null && applet.Shell != null ? applet.Shell : Current;
            if (s != null) s.messages.Add(text);
        }
        #endregion
    }
}
