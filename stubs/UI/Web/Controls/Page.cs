// Stand-in for the maker's page (Welririx.UI.Web.Controls.Page): a System.Web.UI.Page that an
// applet shows; it takes the page commands the applet sends to the browser and applies them at
// once to its controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public class Page : System.Web.UI.Page
    {
        /// <summary>The view's file name (e.g. "SchedulePage2.aspx").</summary>
        public string ViewPage { get; internal set; }

        /// <summary>The view's path as the code gave it.</summary>
        public string ViewPath { get; internal set; }

        internal VisualApplet Applet { get; set; }

        /// <summary>The page has been shown: the tree and grids post their states from now on.</summary>
        internal bool Posted { get; set; }

        /// <summary>Sends a command to the browser; the stand-in applies it at once.</summary>
        public Result AddCommand(PageCommand cmd)
        {
            return cmd == null ? new Result(-1, ResultSeverity.Error, "No command") : cmd.Apply(this);
        }

        /// <summary>The applet whose CompList the control shows: the one that swapped in its user
        /// control, else the page's.</summary>
        internal static VisualApplet OwnerApplet(Control c)
        {
            for (Control p = c; p != null; p = p.Parent)
            {
                UserControlContainer ucc = p as UserControlContainer;
                if (ucc != null && ucc.Applet != null) return ucc.Applet;
                Page page = p as Page;
                if (page != null) return page.Applet;
            }
            return null;
        }

        /// <summary>Every control of the page in document order, user controls' contents included.</summary>
        internal IEnumerable<Control> AllControls()
        {
            return Descendants(this);
        }

        /// <summary>The controls under root in document order.</summary>
        internal static List<Control> Descendants(Control root)
        {
            var list = new List<Control>();
            Walk(root, list);
            return list;
        }

        static void Walk(Control parent, List<Control> list)
        {
            foreach (Control c in parent.Controls)
            {
                list.Add(c);
                if (c.HasControls()) Walk(c, list);
            }
        }

        /// <summary>The control with this id, or with this decorated name.</summary>
        internal Control Find(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            Control byName = null;
            foreach (Control c in AllControls())
            {
                if (string.Equals(c.ID, id, StringComparison.Ordinal)) return c;
                if (byName == null && c is WelririxControl && string.Equals(((WelririxControl)c).ClientID, id, StringComparison.Ordinal))
                    byName = c;
            }
            return byName;
        }

        /// <summary>The first control whose decorated name contains part (an exact id first).</summary>
        internal Control FindContaining(string part)
        {
            if (string.IsNullOrEmpty(part)) return null;
            Control exact = Find(part);
            if (exact != null) return exact;
            foreach (Control c in AllControls())
            {
                string name = c is WelririxControl ? ((WelririxControl)c).ClientID : c.ID;
                if (name != null && name.IndexOf(part, StringComparison.Ordinal) >= 0) return c;
            }
            return null;
        }

        static readonly MethodInfo onInit = typeof(Control).GetMethod("OnInit", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly MethodInfo onLoad = typeof(Control).GetMethod("OnLoad", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Runs Init (children first) and then Load (parents first), as ASP.NET does.</summary>
        internal static void RunInitAndLoad(Control root)
        {
            InitTree(root);
            LoadTree(root);
        }

        static void InitTree(Control c)
        {
            foreach (Control child in c.Controls.Cast<Control>().ToList()) InitTree(child);
            Invoke(onInit, c);
        }

        static void LoadTree(Control c)
        {
            Invoke(onLoad, c);
            foreach (Control child in c.Controls.Cast<Control>().ToList()) LoadTree(child);
        }

        static void Invoke(MethodInfo m, Control c)
        {
            try
            {
                m.Invoke(c, new object[] { EventArgs.Empty });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }
}
