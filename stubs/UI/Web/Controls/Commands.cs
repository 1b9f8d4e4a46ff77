// Stand-in for the maker's page commands (Welririx.UI.Web.Controls): what an applet tells the
// browser to do to a page. The stand-in applies each at once to the page's controls; a command
// for a control the page does not have changes nothing (as in the browser).
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
    public abstract class PageCommand
    {
        internal abstract Result Apply(Page page);

        internal static Tree FindTree(Page page, string treeId)
        {
            return page.Find(treeId) as Tree;
        }
    }

    /// <summary>Adds a node under a parent (a node with the same id there is replaced).</summary>
    public class CmdAddTreeNode : PageCommand
    {
        public string TreeId { get; private set; }
        public string ParentNodeId { get; private set; }
        public TreeNodeWeb Node { get; private set; }

        public CmdAddTreeNode(string treeId, string parentNodeId, TreeNodeWeb node)
        {
            TreeId = treeId;
            ParentNodeId = parentNodeId;
            Node = node;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb parent = tree == null ? null : tree.FindNode(ParentNodeId);
            if (parent == null || Node == null)
            {
                Shell.Trace("CmdAddTreeNode: no node " + ParentNodeId + " in tree " + TreeId + "; " + (Node == null ? "" : Node.NodeId) + " dropped");
                return Result.Success;
            }
            TreeNodeWeb old = tree.FindNode(Node.NodeId);
            if (old != null && old.Parent != null && old.Parent != parent) old.Parent.Children.Remove(old);
            parent.Children.Add(Node);
            parent.NoMoreChildren = false;
            return Result.Success;
        }
    }

    /// <summary>Clears a node's children so that they are asked for again.</summary>
    public class CmdResetNode : PageCommand
    {
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }

        public CmdResetNode(string treeId, string nodeId)
        {
            TreeId = treeId;
            NodeId = nodeId;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb node = tree == null ? null : tree.FindNode(NodeId);
            if (node != null)
            {
                node.Children.Clear();
                node.NoMoreChildren = false;
            }
            return Result.Success;
        }
    }

    /// <summary>Marks a node as having no (more) children.</summary>
    public class CmdNoMoreTreeNodes : PageCommand
    {
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }

        public CmdNoMoreTreeNodes(string treeId, string nodeId)
        {
            TreeId = treeId;
            NodeId = nodeId;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb node = tree == null ? null : tree.FindNode(NodeId);
            if (node != null && node.Children.Count == 0) node.NoMoreChildren = true;
            return Result.Success;
        }
    }

    public class CmdTreeDeleteNode : PageCommand
    {
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }

        public CmdTreeDeleteNode(string treeId, string nodeId)
        {
            TreeId = treeId;
            NodeId = nodeId;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb node = tree == null ? null : tree.FindNode(NodeId);
            if (node != null && node.Parent != null) node.Parent.Children.Remove(node);
            return Result.Success;
        }
    }

    /// <summary>Puts a new node (text, icon, menu) in place of a node; its children stay.</summary>
    public class CmdTreeReplaceNode : PageCommand
    {
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }
        public TreeNodeWeb Node { get; private set; }

        public CmdTreeReplaceNode(string treeId, string nodeId, TreeNodeWeb node)
        {
            TreeId = treeId;
            NodeId = nodeId;
            Node = node;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb old = tree == null ? null : tree.FindNode(NodeId);
            if (old == null || old.Parent == null || Node == null) return Result.Success;
            // The new node takes the old one's place as it is (its own menu, no children): the
            // code reloads the children after replacing it.
            TreeNodeWeb parent = old.Parent;
            Node.OpenedDirectly = old.OpenedDirectly;
            int i = parent.Children.List.IndexOf(old);
            Node.Parent = parent;
            parent.Children.List[i] = Node;
            return Result.Success;
        }
    }

    /// <summary>Adds commands to a node's context menu, or replaces its menu with them.</summary>
    public class CmdAddTreeContextMenuCommands : PageCommand
    {
        public string TreeId { get; private set; }
        public string NodeId { get; private set; }
        public bool Replace { get; private set; }
        public MenuCommandCollection Commands { get; private set; }

        public CmdAddTreeContextMenuCommands(string treeId, string nodeId, bool replace, MenuCommandCollection commands)
        {
            TreeId = treeId;
            NodeId = nodeId;
            Replace = replace;
            Commands = commands;
        }

        internal override Result Apply(Page page)
        {
            Tree tree = FindTree(page, TreeId);
            TreeNodeWeb node = tree == null ? null : tree.FindNode(NodeId);
            if (node == null || Commands == null) return Result.Success;
            if (Replace) node.ContextMenu.Clear();
            foreach (MenuCommand m in Commands) node.ContextMenu.Add(m);
            return Result.Success;
        }
    }

    /// <summary>A message shown at the top of the page.</summary>
    public class CmdSetPageLevelMsg : PageCommand
    {
        public string ControlId { get; private set; }
        public string Message { get; private set; }
        public bool IsError { get; private set; }

        public CmdSetPageLevelMsg(string controlId, string message, bool isError)
        {
            ControlId = controlId;
            Message = message;
            IsError = isError;
        }

        internal override Result Apply(Page page)
        {
            Shell.Message(page.Applet, (IsError ? "Error: " : "Message: ") + Message);
            return Result.Success;
        }
    }

    /// <summary>A message box.</summary>
    public class CmdShowMessageBox : PageCommand
    {
        public enum MessageBoxType { OK, YesNo, Informational, Warning, Error, ERROR = Error }

        public string Message { get; private set; }
        public MessageBoxType Type { get; private set; }

        public CmdShowMessageBox(string message, MessageBoxType type)
        {
            Message = message;
            Type = type;
        }

        internal override Result Apply(Page page)
        {
            Shell.Message(page.Applet, "MessageBox (" + Type + "): " + Message);
            return Result.Success;
        }
    }
}
