// Stand-in for the DevExpress controls, which no registry here serves: the members this project
// calls, under DevExpress's names, built on System.Windows.Forms.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraEditors
{
    public static class XtraMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }
    }

    public class XtraForm : Form { }

    public class SimpleButton : Button { }

    public class CheckEdit : CheckBox { }
}

namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);

    public class NodeEventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class TreeListOptionsView
    {
        readonly TreeView _tree;
        public TreeListOptionsView(TreeView tree) { _tree = tree; }
        public bool ShowCheckBoxes { get => _tree.CheckBoxes; set => _tree.CheckBoxes = value; }
    }

    public class TreeList : TreeView
    {
        public TreeList() { OptionsView = new TreeListOptionsView(this); }
        public TreeListOptionsView OptionsView { get; }
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);
        public event NodeEventHandler AfterCheckNode;

        /// <summary>
        /// nodeData is an object[] of the column values; the node shows the first. A null
        /// parentNode makes a root node.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
        {
            var node = new TreeListNode { Text = ((object[])nodeData)[0].ToString() };
            (parentNode == null ? base.Nodes : ((TreeNode)parentNode).Nodes).Add(node);
            return node;
        }

        // Raised for the user's checks only, not for Checked set by code.
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            if (e.Action != TreeViewAction.Unknown)
            {
                AfterCheckNode?.Invoke(this, new NodeEventArgs((TreeListNode)e.Node));
            }
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
    }

    public class TreeListColumnCollection : List<TreeListColumn>
    {
        public TreeListColumn AddVisible(string fieldName)
        {
            // The field name is ignored and the column is never shown, whereas DevExpress's
            // AddVisible binds the new column to that field and makes it visible.
            var column = new TreeListColumn();
            Add(column);
            return column;
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        public TreeListNode ParentNode => Parent as TreeListNode;
        /// <summary>
        /// Each read wraps the children in a new, enumerable-only TreeListNodes; DevExpress's
        /// collection also has Count and an indexer.
        /// </summary>
        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);
    }

    public class TreeListNodes : IEnumerable
    {
        readonly TreeNodeCollection _nodes;
        public TreeListNodes(TreeNodeCollection nodes) { _nodes = nodes; }
        public IEnumerator GetEnumerator() => _nodes.GetEnumerator();
    }
}
