// Stand-in for the maker's simple web controls (Welririx.UI.Web.Controls): edit boxes, labels,
// buttons, check boxes, drop-downs, comment boxes, date ranges and the layout containers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A control whose value is its text.</summary>
    public abstract class TextControl : WelririxControl
    {
        public string Text { get; set; }

        internal override object GetValue() { return Text ?? ""; }
        internal override void SetValue(object value) { Text = value == null ? "" : value.ToString(); }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + GetType().Name + " " + ID + " = \"" + (Text ?? "") + "\"");
        }
    }

    public class EditBox : TextControl
    {
        public string LabelText { get; set; }
        public bool HasPopupButton { get; set; }
        public bool DisabledCanEdit { get; set; }

        /// <summary>How the posted text is read: String (default), Date, DateTime, Integer or Number.</summary>
        public string DataType { get; set; }

        internal override object GetValue()
        {
            string t = (Text ?? "").Trim();
            switch ((DataType ?? "").ToUpperInvariant())
            {
                case "DATE":
                case "DATETIME":
                    DateTime d;
                    if (t.Length == 0 || !DateTime.TryParse(t, out d)) return null;
                    return d;
                case "INTEGER":
                    int i;
                    return int.TryParse(t, out i) ? (object)i : null;
                case "NUMBER":
                    double n;
                    return double.TryParse(t, NumberStyles.Any, CultureInfo.InvariantCulture, out n) ? (object)n : null;
                default:
                    return base.GetValue();
            }
        }

        internal override void SetValue(object value)
        {
            if (value is DateTime && (DataType ?? "").ToUpperInvariant() == "DATE")
                Text = ((DateTime)value).ToShortDateString();
            else
                base.SetValue(value);
        }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "EditBox " + ID + (string.IsNullOrEmpty(LabelText) ? "" : " (" + LabelText + ")")
                + " = \"" + (Text ?? "") + "\"" + (Enabled ? "" : " [disabled]"));
        }
    }

    /// <summary>One box of a SearchRange.</summary>
    public class TextBox : TextControl
    {
    }

    public class Label : TextControl
    {
        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "Label " + ID + " \"" + (Text ?? "") + "\"");
        }
    }

    public class HTMLComments : TextControl
    {
    }

    /// <summary>A button (the schedule pages' code-behinds hold some; no view shows one).</summary>
    public class Button : WelririxControl
    {
    }

    public class CheckBox : WelririxControl
    {
        public bool Checked { get; set; }
        public string Text { get; set; }

        internal override object GetValue() { return Checked; }

        internal override void SetValue(object value)
        {
            string s = value == null ? "" : value.ToString().Trim().ToUpperInvariant();
            Checked = value is bool ? (bool)value : (s == "TRUE" || s == "Y" || s == "1" || s == "ON");
        }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "CheckBox " + ID + (string.IsNullOrEmpty(Text) ? "" : " \"" + Text + "\"") + " = " + (Checked ? "[x]" : "[ ]"));
        }
    }

    public class DropDownItem
    {
        public string Text { get; set; }
        public string Value { get; set; }

        public DropDownItem() { }

        public DropDownItem(string text, string value)
        {
            Text = text;
            Value = value;
        }

        /// <summary>The tag is not used by the stand-in.</summary>
        public DropDownItem(string text, string value, object tag) : this(text, value)
        {
        }
    }

    public class DropDownItemCollection : IEnumerable
    {
        readonly List<DropDownItem> items = new List<DropDownItem>();

        public void Add(DropDownItem item) { items.Add(item); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class DropDownBox : WelririxControl
    {
        readonly DropDownItemCollection items = new DropDownItemCollection();

        public DropDownItemCollection Items { get { return items; } }
        public string SelectedValue { get; set; }
        public string LabelText { get; set; }

        public Result AddItem(DropDownItem item)
        {
            items.Add(item);
            return Result.Success;
        }

        /// <summary>Items written in the markup inside the drop-down.</summary>
        protected override void AddParsedSubObject(object obj)
        {
            DropDownItem item = obj as DropDownItem;
            if (item != null) items.Add(item);
            else base.AddParsedSubObject(obj);
        }

        internal override object GetValue() { return SelectedValue; }

        /// <summary>Picks the item whose value (or else text) is the given one.</summary>
        internal override void SetValue(object value)
        {
            string s = value == null ? null : value.ToString();
            foreach (DropDownItem item in items)
            {
                if (string.Equals(item.Value, s, StringComparison.OrdinalIgnoreCase)) { SelectedValue = item.Value; return; }
            }
            foreach (DropDownItem item in items)
            {
                if (string.Equals(item.Text, s, StringComparison.OrdinalIgnoreCase)) { SelectedValue = item.Value; return; }
            }
            SelectedValue = s;
        }

        internal override void Render(TextWriter w, string indent)
        {
            var shown = new List<string>();
            foreach (DropDownItem item in items) shown.Add(item.Value + "=" + item.Text);
            w.WriteLine(indent + "DropDownBox " + ID + (string.IsNullOrEmpty(LabelText) ? "" : " (" + LabelText + ")")
                + " = \"" + (SelectedValue ?? "") + "\" of {" + string.Join("; ", shown.ToArray()) + "}");
        }
    }

    /// <summary>A from/to range: [0] is the from box, [1] the to box. Its posted value is itself.</summary>
    public class SearchRange : WelririxControl
    {
        readonly TextBox from = new TextBox();
        readonly TextBox to = new TextBox();

        public Control this[int index] { get { return index == 0 ? from : to; } }

        internal override object GetValue() { return this; }

        /// <summary>Typed as "FROM;TO".</summary>
        internal override void SetValue(object value)
        {
            string s = value == null ? "" : value.ToString();
            int sep = s.IndexOf(';');
            from.Text = (sep < 0 ? s : s.Substring(0, sep)).Trim();
            to.Text = sep < 0 ? "" : s.Substring(sep + 1).Trim();
        }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "SearchRange " + ID + " = \"" + from.Text + "\" to \"" + to.Text + "\"");
        }
    }

    public class GroupBox : WelririxContainer
    {
        public string GroupBoxTitle { get; set; }
        internal override string Caption { get { return GroupBoxTitle; } }
    }

    public class GroupArea : WelririxContainer
    {
        public string Title { get; set; }
        internal override string Caption { get { return Title; } }
    }

    public class Splitter : WelririxContainer
    {
    }

    /// <summary>A command of a navigation bar: pressing it runs the applet rule RuleId.</summary>
    public class NavigationCommand : WelririxControl
    {
        public string Text { get; set; }
        public string RuleId { get; set; }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "Command \"" + (Text ?? "") + "\" -> rule " + RuleId);
        }
    }

    public class NavigationBar : WelririxContainer
    {
    }

    /// <summary>The slot a user control is swapped into (SwapView).</summary>
    public class UserControlContainer : WelririxControl
    {
        /// <summary>The user control shown now (null until one is swapped in) and its view file.</summary>
        Control content;
        string contentPath;

        /// <summary>The applet that swapped the user control in: its grids show that applet's CompList.</summary>
        internal VisualApplet Applet { get; private set; }

        internal void SetContent(Control content, string path, VisualApplet applet)
        {
            Controls.Clear();
            this.content = content;
            contentPath = path;
            Applet = applet;
            Controls.Add(content);
        }

        internal override object GetValue() { return this; }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "[UserControlContainer " + ID + (contentPath == null ? (HasControls() ? "" : " (empty)") : ": " + contentPath) + "]");
            // Controls the markup placed inside the container (e.g. a search edit) show until a view is swapped in.
            WelririxContainer.RenderChildren(content ?? this, w, indent + "  ");
        }
    }
}
