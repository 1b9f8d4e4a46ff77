// Stand-in for the maker's visual applet bases (Welririx.UI.Web): an applet that shows view pages.
// The lifecycle is driven by the shell: SetDefaultValues, InitView(args) (the overload matching
// the arguments' runtime types), the view page, InitialLoad; then per request
// RetrieveStateSettings, the rule, SaveStateSettings; CleanUpStateSettings when it closes.
// A child applet (CallChildApplet) returns values to its opener's callback when it closes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
    /// <summary>A handle on a child applet (FindChild).</summary>
    public class VisualDelegate
    {
        internal VisualApplet Applet { get; private set; }

        internal VisualDelegate(VisualApplet applet) { Applet = applet; }
    }

    public abstract class VisualApplet : Applet
    {
        /// <summary>The module's page folder; views are found under src/Views/ from the path after it
        /// (or after its parent folder).</summary>
        const string ModulePagePath = "~/ResourcesManager/ResourcesManagerApplet";

        static int instances;
        readonly VisualContext context;
        readonly List<VisualApplet> children = new List<VisualApplet>();

        protected VisualApplet()
        {
            context = new VisualContext(this) { InstanceId = ++instances };
        }

        #region host links
        /// <summary>The applet that opened this one, or null.</summary>
        public VisualApplet Parent { get; internal set; }

        /// <summary>The opener's callback for the values this applet returns.</summary>
        internal EventDelegate Callback { get; set; }

        /// <summary>The page this applet shows itself, or null.</summary>
        internal Welririx.UI.Web.Controls.Page OwnPage { get; set; }

        internal bool PendingInitialLoad { get; set; }
        internal bool Closed { get; set; }

        public string Moniker { get { return GetType().FullName; } }
        #endregion

        #region framework properties
        public string PagePath { get { return ModulePagePath; } }

        protected virtual string PageUrl { get { return null; } }

        /// <summary>The page the applet shows: its own, else its opener's (a contained applet).</summary>
        public Welririx.UI.Web.Controls.Page Page
        {
            get
            {
                for (VisualApplet a = this; a != null; a = a.Parent)
                {
                    if (a.OwnPage != null) return a.OwnPage;
                }
                if (blank == null) blank = new Welririx.UI.Web.Controls.Page { Applet = this };
                return blank;
            }
        }
        Welririx.UI.Web.Controls.Page blank;

        public VisualContext VContext { get { return context; } }
        #endregion

        #region lifecycle (overridden by the applets)
        /// <summary>Shows the applet's page (PageUrl) when it has one.</summary>
        public virtual Result InitView()
        {
            return string.IsNullOrEmpty(PageUrl) ? Result.Success : SetViewPage(PageUrl);
        }

        protected virtual Result SetDefaultValues() { return Result.Success; }
        protected virtual Result InitialLoad() { return Result.Success; }
        protected virtual Result InitialLoad(string id) { return Result.Success; }

        /// <summary>Saves the applet's fields into its state; the bool form calls the plain form.</summary>
        protected virtual void SaveStateSettings(bool final) { SaveStateSettings(); }
        protected virtual void SaveStateSettings() { }
        protected virtual Result RetrieveStateSettings() { return Result.Success; }
        protected virtual void CleanUpStateSettings() { }

        internal Result RunSetDefaultValues() { return SetDefaultValues(); }
        internal Result RunInitialLoad() { return InitialLoad(); }
        internal void RunSaveStateSettings(bool final) { SaveStateSettings(final); }
        internal Result RunRetrieveStateSettings() { return RetrieveStateSettings(); }
        internal void RunCleanUpStateSettings() { CleanUpStateSettings(); }
        #endregion

        #region views
        /// <summary>Shows the view at url in this applet's window (opening one when it has none).</summary>
        public Result SetViewPage(string url)
        {
            return ShowView(url, null, false, false);
        }

        /// <summary>The window's size is not used by the stand-in.</summary>
        public Result OpenWindow(string url, int width, int height)
        {
            return ShowView(url, null, false, true);
        }

        public Result OpenModalWindow(string url, int width, int height)
        {
            return ShowView(url, null, true, true);
        }

        public Result OpenModalWindow(string url, int width, int height, string title)
        {
            return ShowView(url, title, true, true);
        }

        Result ShowView(string url, string title, bool modal, bool popup)
        {
            Welririx.UI.Web.Controls.Page page = null;
            string reason = LoadView(url, root =>
            {
                page = root as Welririx.UI.Web.Controls.Page;
                if (page == null) return url + " is not a page";
                page.Applet = this;
                page.ViewPath = url;
                page.ViewPage = Path.GetFileName(url.Replace('\\', '/'));
                return null;
            });
            if (reason != null) return Fail(reason);
            OwnPage = page;
            PendingInitialLoad = true;
            Shell.ShowView(this, page, title, modal, popup);
            return Result.Success;
        }

        /// <summary>Empty fields bound to "CompListId.Property.Path" show the component's value.</summary>
        internal void FillBound(Control root)
        {
            foreach (WelririxControl c in Welririx.UI.Web.Controls.Page.Descendants(root).OfType<WelririxControl>())
            {
                string path;
                Welririx.Core.Business.IComponent comp = CompList.ByBind(c.Bind, out path);
                if (comp == null || c is Grid || c is GridColumn) continue;
                object current = c.GetValue();
                if (current != null && current.ToString().Length > 0 && !(current is bool)) continue;
                object v = comp.GetProperty(path);
                if (v != null && !IsUnset(v)) c.SetValue(v);
            }
        }

        /// <summary>A value a new component holds before anything was set: no date, a zero number.</summary>
        static bool IsUnset(object v)
        {
            return (v is DateTime && (DateTime)v == DateTime.MinValue) || ((v is int || v is double || v is decimal) && Convert.ToDouble(v) == 0);
        }

        /// <summary>The view file for a path the code built (see ModulePagePath).</summary>
        static string ViewFile(string url)
        {
            if (url == null || ModuleFiles.ViewsFolder == null) return null;
            string p = url.Replace('\\', '/');
            while (p.Contains("//")) p = p.Replace("//", "/");
            string parent = ModulePagePath.Substring(0, ModulePagePath.LastIndexOf('/'));
            if (p.StartsWith(ModulePagePath + "/", StringComparison.OrdinalIgnoreCase)) p = p.Substring(ModulePagePath.Length + 1);
            else if (p.StartsWith(parent + "/", StringComparison.OrdinalIgnoreCase)) p = p.Substring(parent.Length + 1);
            else p = p.TrimStart('~', '/');
            return Path.Combine(ModuleFiles.ViewsFolder, p.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>Reads the view at url, places it (place says why not, or null), runs its Init and
        /// Load and fills its empty bound fields; returns why not, or null.</summary>
        string LoadView(string url, Func<Control, string> place)
        {
            string file = ViewFile(url);
            if (file == null) return "no src/Views folder found above the program's folder or the current folder";
            if (!File.Exists(file)) return "no view file " + file + " (for " + url + ")";
            Control root;
            try
            {
                root = ViewLoader.Load(file);
            }
            catch (ViewException e)
            {
                return e.Message;
            }
            string reason = place(root);
            if (reason != null) return reason;
            try
            {
                Welririx.UI.Web.Controls.Page.RunInitAndLoad(root);
            }
            catch (Exception e)
            {
                return url + ": Init/Load failed: " + e.Message;
            }
            FillBound(root);
            return null;
        }

        /// <summary>Shows the user control at path in the container (by id or decorated name).</summary>
        public Result SwapView(string containerId, string path)
        {
            UserControlContainer ucc = Page.Find(containerId) as UserControlContainer;
            if (ucc == null)
                return Fail("SwapView: the page has no user-control container " + containerId);
            string reason = LoadView(path, content =>
            {
                ucc.SetContent(content, path, this);
                return null;
            });
            return reason == null ? Result.Success : Fail("SwapView: " + reason);
        }

        Result Fail(string reason)
        {
            Shell.Message(this, "Error: " + reason);
            return new Result(-1, ResultSeverity.Error, reason);
        }
        #endregion

        #region controls of the current view
        public Control FindControl(string id)
        {
            return Page.Find(id);
        }

        /// <summary>The posted value: a GridState for a grid, the TreeSelectionState for a tree once the
        /// page has been shown (null before), the text for an edit box (typed by its DataType), the
        /// selected value of a drop-down, the control itself for containers and ranges.</summary>
        public object GetControlValue(string id)
        {
            return ValueOf(Page.Find(id));
        }

        public object GetControlValueContaining(string idPart)
        {
            return ValueOf(Page.FindContaining(idPart));
        }

        object ValueOf(Control c)
        {
            if (c is Tree) return Page.Posted ? ((Tree)c).State : null;
            WelririxControl wc = c as WelririxControl;
            return wc == null ? null : wc.GetValue();
        }

        public Result SetControlValue(string id, object value)
        {
            return SetValue(Page.Find(id), id, value);
        }

        public Result SetControlValueContaining(string idPart, object value)
        {
            return SetValue(Page.FindContaining(idPart), idPart, value);
        }

        static Result SetValue(Control c, string id, object value)
        {
            WelririxControl wc = c as WelririxControl;
            if (wc == null) return new Result(-1, ResultSeverity.Error, "No control " + id);
            wc.SetValue(value);
            wc.SetByCode = true;
            return Result.Success;
        }

        /// <summary>The control's name on the client (the id itself when there is no such control).</summary>
        public string GetDecoratedName(string id)
        {
            WelririxControl c = Page.Find(id) as WelririxControl;
            return c == null ? id : c.ClientID;
        }

        public Result SetValidationMessage(string controlId, string message)
        {
            Shell.Message(this, "Validation (" + controlId + "): " + message);
            return Result.Success;
        }

        /// <summary>False (with a validation message each) when a required field of the page is empty.</summary>
        public bool ValidatePageControls()
        {
            bool ok = true;
            foreach (Control c in Page.AllControls())
            {
                WelririxControl wc = c as WelririxControl;
                if (wc == null || !wc.Required || !wc.Visible) continue;
                object v = wc.GetValue();
                if (v == null || v.ToString().Trim().Length == 0)
                {
                    SetValidationMessage(wc.ID, "a value is required");
                    ok = false;
                }
            }
            return ok;
        }

        public Result ValidateChildApplets() { return Result.Success; }

        /// <summary>Grid states are live in the stand-in: nothing to bring up to date.</summary>
        public Result UpdateGridStates() { return Result.Success; }
        #endregion

        #region child applets and other modules' windows
        /// <summary>Opens the applet moniker names as a child: the module's own applets run for real;
        /// another module's applet becomes an open window the user answers (Shell.Answer).</summary>
        public Result CallChildApplet(string moniker, EventDelegate callback, params object[] args)
        {
            return OpenChild(moniker, "InitView", callback, args);
        }

        Result OpenChild(string moniker, string method, EventDelegate callback, object[] args)
        {
            args = args ?? new object[0];
            Type t = Shell.AppletClass(moniker);
            if (t == null)
            {
                Shell.OpenOtherModule(this, moniker, method, args, callback, null, null);
                return Result.Success;
            }
            VisualApplet child = (VisualApplet)Activator.CreateInstance(t);
            child.Shell = Shell;
            child.Parent = this;
            child.Callback = callback;
            children.Add(child);
            Shell.Touch(child);
            Result r = child.RunSetDefaultValues();
            return r.IsSuccess ? Shell.InvokeByArguments(child, method, args) : r;
        }

        /// <summary>Opens an applet and runs its method (InitView) with args, as a viewer.</summary>
        public static Result CallEventProc(object sender, string moniker, string method, object a, object b,
            Welririx.UI.Web.Controls.Page page, object c, params object[] args)
        {
            VisualApplet owner = page == null ? null : page.Applet;
            if (owner == null) return new Result(-1, ResultSeverity.Error, "CallEventProc: no applet");
            return owner.OpenChild(moniker, method ?? "InitView", null, args);
        }

        /// <summary>The search popup of another module for the records of class moniker; the chosen
        /// record's returnBind value goes to the controls bound to it.</summary>
        public Result SystemPopupSearch(string moniker, string returnBind)
        {
            return SystemPopupSearch(moniker, returnBind, null);
        }

        public Result SystemPopupSearch(string moniker, string returnBind, EventDelegate callback)
        {
            Shell.OpenOtherModule(this, moniker, "SystemPopupSearch", new object[] { moniker, returnBind }, callback, moniker, returnBind);
            return Result.Success;
        }

        public Result OpenGenericSearchWindow(EventDelegate callback, bool multiSelect, bool flag, string moniker, string returnBind)
        {
            Shell.OpenOtherModule(this, moniker, "OpenGenericSearchWindow", new object[] { multiSelect, flag, moniker, returnBind }, callback, moniker, returnBind);
            return Result.Success;
        }

        /// <summary>Closes the applet and hands values to the opener's callback.</summary>
        public Result CloseView(params object[] values)
        {
            return Close(values, null);
        }

        public Result CloseModalView(params object[] values)
        {
            return Close(values, null);
        }

        /// <summary>Closes the applet and runs the opener's rule with args.</summary>
        public Result CloseModalView(string parentRule, params object[] args)
        {
            return Close(args, parentRule);
        }

        public Result CloseApplet(bool flag)
        {
            return Close(null, null);
        }

        Result Close(object[] values, string parentRule)
        {
            return Shell.CloseApplet(this, values ?? new object[0], parentRule);
        }

        public VisualDelegate FindChild(string moniker)
        {
            VisualApplet child = children.LastOrDefault(a => !a.Closed && a.Moniker == moniker);
            return child == null ? null : new VisualDelegate(child);
        }

        public object GetDelegateProperty(VisualDelegate child, string property)
        {
            if (child == null) return null;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
            PropertyInfo p = child.Applet.GetType().GetProperty(property, all);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(child.Applet, null);
            FieldInfo f = child.Applet.GetType().GetField(property, all);
            return f == null ? null : f.GetValue(child.Applet);
        }
        #endregion

        #region messages
        public Result OpenMessageBox(string message)
        {
            return OpenMessageBox(message, CmdShowMessageBox.MessageBoxType.OK);
        }

        public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type)
        {
            Shell.Message(this, "MessageBox (" + type + "): " + message);
            return Result.Success;
        }

        public Result OpenErrorBox(Exception e)
        {
            return OpenErrorBox(e, Page);
        }

        public static Result OpenErrorBox(Exception e, Welririx.UI.Web.Controls.Page page)
        {
            Shell.Message(page == null ? null : page.Applet, "ErrorBox: " + (e == null ? "" : e.Message));
            return Result.Success;
        }
        #endregion
    }

    /// <summary>An applet shown inside its opener's page (the Resources Manager's base).</summary>
    public abstract class ContainedVisualApplet : VisualApplet
    {
    }

    /// <summary>An applet opened by another applet in a window of its own.</summary>
    public abstract class ChildVisualApplet : VisualApplet
    {
    }
}
