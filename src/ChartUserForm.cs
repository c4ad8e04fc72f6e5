/*
 * Shows the chart's data sources as a tree of checkable source nodes with field nodes under them,
 * and keeps an AnalysisDataSource's used-source list in step with the checks. The constructor
 * parses the given XML, builds the nodes and registers what is already chosen. After that, the
 * user's checks reach treeList_AfterCheckNode, which edits the used list through CheckField. Save
 * writes that list back as ChartInfo XML and closes with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace OptionChartCustomTools
{
    /// <summary>
    /// Lets the user choose the fields of each data source the chart uses. SaveStrging holds the
    /// saved XML, or the given XML when the dialog is cancelled.
    /// </summary>
    public class ChartUserForm : XtraForm
    {
        /// <summary>
        /// Starts as the XML passed in, so a cancelled dialog gives it back unchanged; only
        /// btnSave_Click replaces it.
        /// </summary>
        string _SaveStrging;
        /// <summary>
        /// Holds both the full model of each source (DataSources) and the sources and fields the
        /// chart uses (ChartUsedDataSources), which is what gets saved.
        /// </summary>
        AnalysisDataSource _analysis;
        OverWeiteTreeList treeList = new OverWeiteTreeList();
        CheckEdit checkPie = new CheckEdit();
        SimpleButton btnSave = new SimpleButton();
        SimpleButton btnCancel = new SimpleButton();
        public string SaveStrging { get => _SaveStrging; set => _SaveStrging = value; }

        public ChartUserForm(string xml)
        {
            _SaveStrging = xml;
            _analysis = new AnalysisDataSource(xml);
            Text = "选择图表数据源";
            treeList.Dock = DockStyle.Fill;
            treeList.OptionsView.ShowCheckBoxes = true;
            treeList.Columns.AddVisible("Name").Caption = "数据源";
            checkPie.Text = "显示饼图";
            checkPie.Checked = _analysis.ShowPie;
            btnSave.Text = "保存";
            btnSave.Click += btnSave_Click;
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            checkPie.Dock = btnSave.Dock = btnCancel.Dock = DockStyle.Bottom;
            Controls.AddRange(new Control[] { treeList, checkPie, btnSave, btnCancel });
            AcceptButton = btnSave;
            CancelButton = btnCancel;
            // Every source is registered as used, even one with no selected field, so the save
            // keeps it with an empty Fields element. With the tests' XML, XS001 gets field nodes
            // RQ (unchecked) and CP and XSE (checked), and KC001 gets none.
            foreach (DataSource source in _analysis.DataSources)
            {
                TreeListNode sourcenode = treeList.AppendNode(new object[] { source.Name }, null);
                // Node tags hold the IDs that the check handlers use to find the source and field
                // again.
                sourcenode.Tag = source.ID;
                _analysis.AddDataSource(source.ID, source.Name);
                foreach (Fields field in source.Field)
                {
                    TreeListNode fieldnode = treeList.AppendNode(new object[] { field.Name }, sourcenode);
                    fieldnode.Tag = field.ID;
                    fieldnode.Checked = field.Select;
                    if (field.Select)
                    {
                        _analysis.AddDataSourceOfField(source.ID, field.ID, field.Name);
                    }
                }
            }
            treeList.ExpandAll();
            // Subscribed only after the checks are set, so building the tree never runs the
            // handler.
            treeList.AfterCheckNode += treeList_AfterCheckNode;
        }

        /// <summary>
        /// A source node checks or unchecks all its field nodes and sets Allselect on its used source.
        /// </summary>
        void treeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            if (e.Node.ParentNode != null)
            {
                CheckField(e.Node);
                return;
            }
            // Checks set in code raise no AfterCheckNode, so each changed child is passed to
            // CheckField here; children already in the new state are skipped.
            foreach (TreeListNode fieldnode in e.Node.Nodes)
            {
                if (fieldnode.Checked != e.Node.Checked)
                {
                    fieldnode.Checked = e.Node.Checked;
                    CheckField(fieldnode);
                }
            }
            _analysis.ChartUsedDataSources.Find(source => source.ID == e.Node.Tag.ToString()).Allselect = e.Node.Checked;
        }

        /// <summary>
        /// Adds a checked field node's field to its used source, or removes an unchecked one's.
        /// </summary>
        void CheckField(TreeListNode fieldnode)
        {
            string id = fieldnode.ParentNode.Tag.ToString(), field_id = fieldnode.Tag.ToString();
            if (fieldnode.Checked)
            {
                // The node holds only IDs, so the field's name is looked up in the source's full
                // model.
                Fields field = _analysis.DataSources.Find(source => source.ID == id).Field.Find(f => f.ID == field_id);
                _analysis.AddDataSourceOfField(id, field_id, field.Name);
            }
            else
            {
                _analysis.DeleteDataSourceOfField(id, field_id);
            }
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            _analysis.ShowPie = checkPie.Checked;
            // Writes ChartType, IsShowPieChart as lowercase true or false, and each used source
            // with only the ID and Name of its used fields; SJLX and Allselect are not written.
            _SaveStrging = new XElement("ChartInfo", new XAttribute("ChartType", _analysis.Type), new XAttribute("IsShowPieChart", _analysis.ShowPie),
                new XElement("DataSources", from source in _analysis.ChartUsedDataSources
                                            select new XElement("DataSource", new XAttribute("ID", source.ID), new XAttribute("Name", source.Name),
                                                new XElement("Fields", from field in source.Field
                                                                       select new XElement("Field", new XAttribute("ID", field.ID), new XAttribute("Name", field.Name)))))).ToString();
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
