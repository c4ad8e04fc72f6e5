/*
 * Loads a chart's saved settings from an XML string. The constructor reads ChartType and
 * IsShowPieChart. For each DataSource element with a non-empty ID, it fetches that source's model
 * through DataCommunication, using the static Connection settings, and builds a DataSource with
 * its field list. Fields named in the saved XML are then flagged as selected on those fetched
 * sources. The public Add/Delete methods later edit a separate list, ChartUsedDataSources, by
 * source ID, and report missing sources in message boxes rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using DataCommunications;
using DevExpress.XtraEditors;

namespace OptionChartCustomTools
{
    public class AnalysisDataSource
    {
        string _InitString;
        /// <summary>
        /// Instance returned by GetInstance; each model fetch in MakeDataSources goes through it.
        /// </summary>
        DataCommunication dc = DataCommunication.GetInstance();
        List<DataSource> _DataSources;
        List<DataSource> _ChartUsedDataSources;
        int _type = 0;
        bool _ShowPie = false;//默认为false
        public string InitString { get => _InitString; set => _InitString = value; }

        public List<DataSource> DataSources
        {
            get
            {
                return _DataSources;
            }

            set
            {
                _DataSources = value;
            }
        }
        public List<DataSource> ChartUsedDataSources
        {
            get
            {
                return _ChartUsedDataSources;
            }

            set
            {
                _ChartUsedDataSources = value;
            }
        }
        public int Type { get => _type; set => _type = value; }
        public bool ShowPie
        {
            get
            {
                return _ShowPie;
            }

            set
            {
                _ShowPie = value;
            }
        }

        /// <summary>
        /// Parsing runs inside the constructor, so malformed chart XML or a missing ChartType,
        /// IsShowPieChart or DataSources element surfaces as an exception from new.
        /// </summary>
        public AnalysisDataSource(string xml)
        {
            _InitString = xml;

            AnalysisDataInfo();
        }

        void AnalysisDataInfo()
        {
            // Both lists are recreated first, so they are empty rather than null when the string
            // is not chart XML; _type and _ShowPie then keep 0 and false.
            _DataSources = new List<DataSource>();
            _ChartUsedDataSources = new List<DataSource>();
            //解析数据
            if (_InitString != "" && _InitString.StartsWith("<ChartInfo"))
            {
                XElement xchart = XElement.Parse(_InitString);
                _type = Convert.ToInt32(xchart.Attribute("ChartType").Value);
                _ShowPie = Convert.ToBoolean(xchart.Attribute("IsShowPieChart").Value);
                // The query is lazy and is re-enumerated by each Count and foreach below; elements
                // without an ID or with an empty one are dropped here, so later code can read
                // ID.Value directly.
                var items = from e in xchart.Element("DataSources").Elements("DataSource") where e.Attribute("ID") != null && e.Attribute("ID").Value != "" select e;
                // MakeDataSources must run first, because MakeChartUsedDataSources looks each
                // saved ID up in the list it fills.
                MakeDataSources(items);
                MakeChartUsedDataSources(items);
            }
        }
        /// <summary>
        /// Marks saved fields by setting Select on matching Fields of DataSources entries; nothing
        /// is added to _ChartUsedDataSources here. IDs whose model failed to load are skipped
        /// silently, while each saved field ID missing from the fetched model shows its own message
        /// box.
        /// </summary>
        void MakeChartUsedDataSources(IEnumerable<XElement> items)
        {
            DataSource findobj;
            if (items.Count() > 0)
            {
                foreach (XElement xe in items)
                {
                    findobj = DataSources.Find(source => source.ID == xe.Attribute("ID").Value);
                    if (findobj != null)
                    {
                        var xeusedfields = from e in xe.Element("Fields").Elements("Field") select e;
                        if (xeusedfields.Count() > 0)
                        {
                            foreach (var xeusedfield in xeusedfields)
                            {
                                var findfield = findobj.Field.Find(fields => fields.ID == xeusedfield.Attribute("ID").Value);
                                if (findfield != null)
                                {
                                    findfield.Select = true;
                                }
                                else
                                {
                                    XtraMessageBox.Show("数据源原来字段与现字段不同名");
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// One fetch per saved ID, in XML order; models that cannot be parsed come back null and
        /// are left out, so DataSources can be shorter than the ID list.
        /// </summary>
        void MakeDataSources(IEnumerable<XElement> items)
        {
            if (items.Count() > 0)
            {
                String id, modle;
                DataSource dataSource;
                foreach (XElement e in items)
                {
                    id = e.Attribute("ID").Value;
                    // Connection values are read at call time, so they must be set before the
                    // constructor runs.
                    modle = dc.GetDataObjectModel(Connection.IP, Connection.Server, Connection.Port, Connection.Xtid, id, Connection.AppCode);
                    dataSource = GetDataModle(modle, id);
                    if (dataSource != null)
                    {
                        _DataSources.Add(dataSource);
                    }
                }
            }
        }
        /// <summary>
        /// Takes Name from dataObject/model-info/title and turns each child of
        /// dataObject/attributions into a field, with SXID as ID, MC as Name and SJLX copied. Any
        /// exception, such as a missing element or attribute, is shown and turned into null,
        /// discarding fields already read.
        /// </summary>
        DataSource GetDataModle(string datasourcemodle, string id)
        {
            DataSource m;
            try
            {
                m = new DataSource();
                m.ID = id;
                m.Field = new List<Fields>();
                XElement xe = XElement.Parse(datasourcemodle);
                m.Name = xe.Element("dataObject").Element("model-info").Element("title").Value;
                var attributes = from e in xe.Element("dataObject").Element("attributions").Elements() select e;
                foreach (XElement e in attributes)
                {
                    var field = new Fields();
                    field.ID = e.Attribute("SXID").Value;
                    field.Name = e.Attribute("MC").Value;
                    field.SJLX = e.Attribute("SJLX").Value;
                    m.Field.Add(field);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show("解析数据模型出错：" + ex.Message);
                m = null;
            }
            return m;
        }

        /// <summary>
        /// Adds a source with an empty field list only when its ID is not already present; a
        /// duplicate ID is ignored without a message.
        /// </summary>
        public void AddDataSource(string id, string name)
        {
            DataSource findsource, newsource;
            findsource = _ChartUsedDataSources.Find(source => source.ID == id);
            if (findsource == null)
            {
                newsource = new DataSource();
                newsource.ID = id;
                newsource.Name = name;
                newsource.Field = new List<Fields>();
                _ChartUsedDataSources.Add(newsource);
            }
        }
        public void DeleteataSource(string id)
        {
            DataSource findsource;
            findsource = _ChartUsedDataSources.Find(source => source.ID == id);
            if (findsource == null)
            {
                XtraMessageBox.Show("当前数据源");
            }
            else
            {
                _ChartUsedDataSources.Remove(findsource);
            }
        }
        /// <summary>
        /// The source must already be in ChartUsedDataSources, normally via AddDataSource; field
        /// IDs are not checked, so adding one twice gives two entries.
        /// </summary>
        public void AddDataSourceOfField(string id, string field_id, string field_name)
        {
            DataSource findsource;
            Fields newfield;
            findsource = _ChartUsedDataSources.Find(source => source.ID == id);
            if (findsource == null)
            {
                XtraMessageBox.Show("数据源不存在，无法添加字段");
            }
            else
            {
                newfield = new Fields();
                newfield.ID = field_id;
                newfield.Name = field_name;
                findsource.Field.Add(newfield);
            }
        }
        public void DeleteDataSourceOfField(string id, string field_id)
        {
            DataSource findsource;
            Fields findfield;
            findsource = _ChartUsedDataSources.Find(source => source.ID == id);
            if (findsource == null)
            {
                XtraMessageBox.Show("数据源不存在，无法添加字段");
            }
            else
            {
                // Allselect is cleared whenever the source exists, even if no field matches
                // field_id and nothing is removed.
                findsource.Allselect = false;
                findfield = findsource.Field.Find(field => field.ID == field_id);
                if (findfield != null)
                {
                    findsource.Field.Remove(findfield);
                }
            }
        }
    }
}
