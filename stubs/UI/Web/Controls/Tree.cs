// Stand-in for the maker's tree control (Welririx.UI.Web.Controls): nodes with ids, texts, icons
// and context menus; the posted TreeSelectionState names the node the user acted on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Welririx.UI.Web.Controls
{
    /// <summary>A context-menu command: its text and the applet rule it runs.</summary>
    public class MenuCommand
    {
        public string Text { get; set; }
        public string RuleId { get; set; }

        public MenuCommand(string text, string ruleId)
        {
            Text = text;
            RuleId = ruleId;
        }
    }

    public class MenuCommandCollection : IEnumerable
    {
        readonly List<MenuCommand> items = new List<MenuCommand>();

        public void Add(MenuCommand command) { items.Add(command); }
        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }

        public bool HasRule(string ruleId)
        {
            return Rules.Contains(ruleId, StringComparer.Ordinal);
        }

        /// <summary>The rules of the commands, in order.</summary>
        internal List<string> Rules { get { return items.Select(m => m.RuleId).ToList(); } }
    }

    public class TreeNodeCollection : IEnumerable
    {
        readonly TreeNodeWeb owner;
        readonly List<TreeNodeWeb> items = new List<TreeNodeWeb>();

        internal TreeNodeCollection(TreeNodeWeb owner) { this.owner = owner; }

        /// <summary>Adds node; a child with the same id is replaced (keeping its children).</summary>
        public void Add(TreeNodeWeb node)
        {
            int i = items.FindIndex(n => n.NodeId == node.NodeId);
            node.Parent = owner;
            if (i < 0)
            {
                items.Add(node);
                return;
            }
            TreeNodeWeb old = items[i];
            if (old != node && node.Children.Count == 0)
            {
                foreach (TreeNodeWeb child in old.Children) node.Children.Add(child);
            }
            items[i] = node;
        }

        public void Remove(TreeNodeWeb node) { items.Remove(node); }
        public void Clear() { items.Clear(); }
        public int Count { get { return items.Count; } }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
        internal List<TreeNodeWeb> List { get { return items; } }
    }

    public class TreeNodeWeb
    {
        readonly MenuCommandCollection contextMenu = new MenuCommandCollection();
        readonly TreeNodeCollection children;

        public TreeNodeWeb(string nodeId, string text)
        {
            NodeId = nodeId;
            Text = text;
            children = new TreeNodeCollection(this);
        }

        public string NodeId { get; set; }
        public string Text { get; set; }
        public string IconUrl { get; set; }

        /// <summary>Siblings show ordered by text.</summary>
        public bool IsSortedByText { get; set; }

        public MenuCommandCollection ContextMenu { get { return contextMenu; } }
        public TreeNodeCollection Children { get { return children; } }
        public TreeNodeWeb Parent { get; internal set; }

        /// <summary>The page said the node has no (more) children.</summary>
        public bool NoMoreChildren { get; internal set; }

        /// <summary>The shell opened this node by id although the page never showed it.</summary>
        internal bool OpenedDirectly { get; set; }

        internal TreeNodeWeb Find(string nodeId)
        {
            if (NodeId == nodeId) return this;
            foreach (TreeNodeWeb c in children.List)
            {
                TreeNodeWeb f = c.Find(nodeId);
                if (f != null) return f;
            }
            return null;
        }
    }

    /// <summary>What the tree posts: the node the user expanded, clicked or chose a command on.</summary>
    public class TreeSelectionState
    {
        public string ActionNodeId { get; set; }
    }

    public class Tree : WelririxControl
    {
        readonly TreeNodeWeb root = new TreeNodeWeb("Root", "");
        readonly TreeSelectionState state = new TreeSelectionState();

        /// <summary>The unseen root node; commands name it "Root".</summary>
        public TreeNodeWeb RootNode { get { return root; } }

        /// <summary>The applet rule run when the user expands a node (a view attribute).</summary>
        public string OnNodeExpandRuleId { get; set; }

        /// <summary>The applet rule run when the user clicks a node (a view attribute).</summary>
        public string OnNodeClickRuleId { get; set; }

        internal TreeSelectionState State { get { return state; } }

        internal override object GetValue() { return state; }

        public TreeNodeWeb FindNode(string nodeId)
        {
            if (string.IsNullOrEmpty(nodeId)) return null;
            return root.Find(nodeId);
        }

        internal override void Render(TextWriter w, string indent)
        {
            w.WriteLine(indent + "Tree " + ID + (string.IsNullOrEmpty(state.ActionNodeId) ? "" : " (last acted on: " + state.ActionNodeId + ")"));
            RenderNodes(root, w, indent + "  ");
        }

        static void RenderNodes(TreeNodeWeb parent, TextWriter w, string indent)
        {
            IEnumerable<TreeNodeWeb> nodes = parent.Children.List;
            if (nodes.Any(n => n.IsSortedByText))
                nodes = nodes.OrderBy(n => n.Text ?? "", StringComparer.OrdinalIgnoreCase).ToList();
            foreach (TreeNodeWeb n in nodes)
            {
                List<string> rules = n.ContextMenu.Rules;
                w.WriteLine(indent + n.NodeId + " \"" + n.Text + "\""
                    + (string.IsNullOrEmpty(n.IconUrl) || n.IconUrl == "none" ? "" : " (" + n.IconUrl + ")")
                    + (rules.Count > 0 ? " menu: " + string.Join(", ", rules.ToArray()) : "")
                    + (n.NoMoreChildren ? " [leaf]" : "")
                    + (n.OpenedDirectly ? " [opened by id, not shown by the page]" : ""));
                RenderNodes(n, w, indent + "  ");
            }
        }
    }
}
