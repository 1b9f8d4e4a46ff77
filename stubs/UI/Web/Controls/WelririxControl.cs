// Stand-in for the maker's web controls (Welririx.UI.Web.Controls): the common part of every
// control. A control keeps what the code sets and reads; the page's posted value of a control is
// what GetControlValue returns; the shell prints each control with Render.
using System;
using System.IO;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
    public abstract class WelririxControl : Control
    {
        /// <summary>A "CompListId.Property.Path" the control's value is bound to ("" for none).</summary>
        public virtual string Bind { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>The applet rule run when the user changes the control's value ("" for none).</summary>
        public string OnChangeRuleId { get; set; }

        /// <summary>A field that must not be left empty when the page is validated.</summary>
        public bool Required { get; set; }

        /// <summary>The value goes into the bound component with the next request: the user typed it,
        /// or the code set it in the last request (SetControlValue).</summary>
        internal bool Posted { get; set; }

        /// <summary>The code set the value in this request: it is posted with the next one.</summary>
        internal bool SetByCode { get; set; }

        /// <summary>The name of the control on the client: the ids of the user-control containers
        /// it sits in, each followed by "_Content", then its own id, joined by '_'.</summary>
        public override string ClientID
        {
            get
            {
                string name = ID ?? "";
                for (Control p = Parent; p != null; p = p.Parent)
                {
                    if (p is UserControlContainer)
                        name = (p.ID ?? "") + "_Content_" + name;
                }
                return name;
            }
        }

        /// <summary>The value the page posts for this control.</summary>
        internal virtual object GetValue() { return null; }

        /// <summary>Sets the control's value from the code or from what the user typed.</summary>
        internal virtual void SetValue(object value) { }

        /// <summary>Writes the control for the shell's page printout.</summary>
        internal virtual void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + GetType().Name + " " + ID);
        }

        internal static string Show(object v)
        {
            if (v == null || v is DBNull) return "";
            if (v is DateTime)
            {
                DateTime d = (DateTime)v;
                if (d == DateTime.MinValue) return "";
                return d.TimeOfDay == TimeSpan.Zero ? d.ToString("yyyy-MM-dd") : d.ToString("yyyy-MM-dd HH:mm");
            }
            return v.ToString();
        }
    }

    /// <summary>A control holding other controls (group boxes, areas, splitters, bars).</summary>
    public abstract class WelririxContainer : WelririxControl
    {
        internal virtual string Caption { get { return null; } }

        internal override void Render(TextWriter w, string indent)
        {
            string caption = Caption;
            w.WriteLine(indent + "[" + GetType().Name + " " + ID + (string.IsNullOrEmpty(caption) ? "" : " \"" + caption + "\"") + "]");
            RenderChildren(this, w, indent + "  ");
        }

        internal static void RenderChildren(Control parent, TextWriter w, string indent)
        {
            foreach (Control c in parent.Controls)
            {
                if (!c.Visible) continue;
                WelririxControl wc = c as WelririxControl;
                if (wc != null) wc.Render(w, indent);
                else if (c.HasControls()) RenderChildren(c, w, indent);
            }
        }
    }
}
