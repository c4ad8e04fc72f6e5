/*
 * Shows a ChartUserForm for the given XML as a modal dialog and keeps its SaveStrging.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;

namespace OptionChartCustomTools
{
    public class ProvideViewClass
    {
        string _SaveStrging;
        public string SaveStrging
        {
            get
            {
                return _SaveStrging;
            }

            set
            {
                _SaveStrging = value;
            }
        }
        public ProvideViewClass(string xml)
        {
            ChartUserForm ff = new ChartUserForm(xml);
            // ShowDialog blocks until the form closes, so SaveStrging is read only after the user
            // finishes, then the form is disposed.
            ff.ShowDialog();
            _SaveStrging = ff.SaveStrging;
            ff.Dispose();
        }

    }

}
