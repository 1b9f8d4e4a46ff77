// Stand-in for the maker's page commands (Welririx.UI.Web.Controls): what an applet tells the
// browser to do to a page. The stand-in applies each at once to the page's controls; a command
// for a control or node the page does not have changes nothing (as in the browser).
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public abstract class PageCommand
    {
        internal abstract Result Apply(Page page);
    }

    /// <summary>A command on one node of a tree: applied when the page's tree has that node.</summary>
    public abstract class TreeNodeCommand : PageCommand
    {
        readonly string treeId;
        readonly string nodeId;

        protected TreeNodeCommand(string treeId, string nodeId)
        {
            this.treeId = treeId;
            this.nodeId = nodeId;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = page.Find(treeId) as Tree;
            TreeNodeWeb node = tree == null ? null : tree.FindNode(nodeId);
            if (node != null) Apply(tree, node);
            return Result.Success;
        }

        internal abstract void Apply(Tree tree, TreeNodeWeb node);
    }

    /// <summary>Adds a node under a parent (in place of a node with the same id, there or elsewhere).</summary>
    public class CmdAddTreeNode : TreeNodeCommand
    {
        readonly TreeNodeWeb node;

        public CmdAddTreeNode(string treeId, string parentNodeId, TreeNodeWeb node) : base(treeId, parentNodeId)
        {
            this.node = node;
        }

        internal override void Apply(Tree tree, TreeNodeWeb parent)
        {
            if (node == null) return;
            TreeNodeWeb old = tree.FindNode(node.NodeId);
            if (old != null && old.Parent != null && old.Parent != parent) old.Parent.Children.Remove(old);
            parent.Children.Add(node);
            parent.NoMoreChildren = false;
        }
    }

    /// <summary>Clears a node's children so that they are asked for again.</summary>
    public class CmdResetNode : TreeNodeCommand
    {
        public CmdResetNode(string treeId, string nodeId) : base(treeId, nodeId) { }

        internal override void Apply(Tree tree, TreeNodeWeb node)
        {
            node.Children.Clear();
            node.NoMoreChildren = false;
        }
    }

    /// <summary>Marks a node as having no (more) children.</summary>
    public class CmdNoMoreTreeNodes : TreeNodeCommand
    {
        public CmdNoMoreTreeNodes(string treeId, string nodeId) : base(treeId, nodeId) { }

        internal override void Apply(Tree tree, TreeNodeWeb node)
        {
            if (node.Children.Count == 0) node.NoMoreChildren = true;
        }
    }

    public class CmdTreeDeleteNode : TreeNodeCommand
    {
        public CmdTreeDeleteNode(string treeId, string nodeId) : base(treeId, nodeId) { }

        internal override void Apply(Tree tree, TreeNodeWeb node)
        {
            if (node.Parent != null) node.Parent.Children.Remove(node);
        }
    }

    /// <summary>Puts a new node (text, icon, menu) in place of a node, as it is: its own menu and no
    /// children (the code reloads the children after replacing it).</summary>
    public class CmdTreeReplaceNode : TreeNodeCommand
    {
        readonly TreeNodeWeb node;

        public CmdTreeReplaceNode(string treeId, string nodeId, TreeNodeWeb node) : base(treeId, nodeId)
        {
            this.node = node;
        }

        internal override void Apply(Tree tree, TreeNodeWeb old)
        {
            if (old.Parent == null || node == null) return;
            TreeNodeWeb parent = old.Parent;
            node.OpenedDirectly = old.OpenedDirectly;
            node.Parent = parent;
            parent.Children.List[parent.Children.List.IndexOf(old)] = node;
        }
    }

    /// <summary>Adds commands to a node's context menu, or replaces its menu with them.</summary>
    public class CmdAddTreeContextMenuCommands : TreeNodeCommand
    {
        readonly bool replace;
        readonly MenuCommandCollection commands;

        public CmdAddTreeContextMenuCommands(string treeId, string nodeId, bool replace, MenuCommandCollection commands) : base(treeId, nodeId)
        {
            this.replace = replace;
            this.commands = commands;
        }

        internal override void Apply(Tree tree, TreeNodeWeb node)
        {
            if (commands == null) return;
            if (replace) node.ContextMenu.Clear();
            foreach (MenuCommand m in commands) node.ContextMenu.Add(m);
        }
    }

    /// <summary>A message shown at the top of the page (the control id is not used by the stand-in).</summary>
    public class CmdSetPageLevelMsg : PageCommand
    {
        readonly string message;
        readonly bool isError;

        public CmdSetPageLevelMsg(string controlId, string message, bool isError)
        {
            this.message = message;
            this.isError = isError;
        }

        internal override Result Apply(Page page)
        {
            Shell.Message(page.Applet, (isError ? "Error: " : "Message: ") + message);
            return Result.Success;
        }
    }

    /// <summary>The message box command; the module only names its box types (OpenMessageBox).</summary>
    public class CmdShowMessageBox
    {
        public enum MessageBoxType { OK, YesNo, Informational, Warning, Error, ERROR = Error }
    }
}
