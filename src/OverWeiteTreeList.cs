/*
 * TreeList subclass that passes mouse-down straight to the base class and adds a lookup of a node
 * by its Tag text.
 */
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace OptionChartCustomTools
{
    public class OverWeiteTreeList : TreeList
    {

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }
        #region 通过标记找节点
        /// <summary>
        /// Scans only the given collection, not nested children, returning the first node whose Tag
        /// string equals tag, or null; nodes checked before a match need a non-null Tag.
        /// </summary>
        public TreeListNode FindNodeByTag(TreeListNodes nodes, string tag)
        {

            TreeListNode node = null;
            foreach (TreeListNode treenode in nodes)
            {
                if (treenode.Tag.ToString() == tag)
                {
                    node = treenode;
                    break;
                }

            }
            return node;
        }



        #endregion
    }
}
