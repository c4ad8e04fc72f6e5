/*
 * Holds one data source's ID, name and field list; the dialog sets Allselect when the source's
 * node is checked or unchecked.
 */
using System.Collections.Generic;

namespace OptionChartCustomTools
{
    public class DataSource
    {
        string _id;
        string _name;
        List<Fields> _field;
        bool _allselect;
        public string ID { get => _id; set => _id = value; }
        public string Name { get => _name; set => _name = value; }
        public List<Fields> Field { get => _field; set => _field = value; }
        public bool Allselect { get => _allselect; set => _allselect = value; }
    }
}
