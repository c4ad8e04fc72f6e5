/*
 * Holds one field of a data source; the dialog shows Select as its node's check and saves only ID
 * and Name.
 */
namespace OptionChartCustomTools
{
    public class Fields
    {
        string _id;
        string _name;
        string _sjlx;
        bool _select;
        public string ID { get => _id; set => _id = value; }
        public string Name { get => _name; set => _name = value; }
        public string SJLX { get => _sjlx; set => _sjlx = value; }
        public bool Select { get => _select; set => _select = value; }
    }
}
