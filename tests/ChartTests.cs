/*
 * xUnit tests of AnalysisDataSource's parsing and its edits to the used sources, of
 * OverWeiteTreeList.FindNodeByTag, and of the dialog through ProvideViewClass. Message boxes and
 * the dialog are modal, so Closing keeps a timer closing whatever opens and counts it; that count
 * is how a test sees a reported error. Parallel runs are off, so one test's forms never add to
 * another's count.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using OptionChartCustomTools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ChartTests
{
    const string Xml = "<ChartInfo ChartType=\"2\" IsShowPieChart=\"true\"><DataSources>"
        + "<DataSource ID=\"XS001\" Name=\"销售数据\"><Fields><Field ID=\"CP\" Name=\"产品\"/><Field ID=\"XSE\" Name=\"销售额\"/></Fields></DataSource>"
        + "<DataSource ID=\"KC001\" Name=\"库存数据\"><Fields/></DataSource></DataSources></ChartInfo>";

    public ChartTests()
    {
        Connection.IP = "127.0.0.1";
    }

    /// <summary>
    /// Runs the call with a timer that closes every form it opens; returns how many were closed.
    /// </summary>
    static int Closing(Action call, Action<Form> close = null)
    {
        // A Windows Forms timer ticks only while a message loop runs, here while the call shows a
        // modal form. Each tick counts and closes every open form, copied to a list first because
        // closing changes OpenForms.
        int shown = 0;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                shown++;
                (close ?? (f => f.Close()))(form);
            }
        };
        timer.Start();
        call();
        timer.Stop();
        return shown;
    }

    [Fact]
    public void ParsesChartAndLoadsModels()
    {
        var data = new AnalysisDataSource(Xml);
        Assert.Equal(2, data.Type);
        Assert.True(data.ShowPie);
        Assert.Equal(new[] { "销售数据", "库存数据" }, data.DataSources.Select(s => s.Name));
        // RQ comes from the XS001 model and is not named in the XML, so it is present with Select
        // False.
        Assert.Equal(new[] { "RQ:日期:date:False", "CP:产品:string:True", "XSE:销售额:decimal:True" },
            data.DataSources[0].Field.Select(f => f.ID + ":" + f.Name + ":" + f.SJLX + ":" + f.Select));
        Assert.DoesNotContain(data.DataSources[1].Field, f => f.Select);
        Assert.Empty(data.ChartUsedDataSources);

        // An empty string gives empty lists rather than an exception.
        var empty = new AnalysisDataSource("");
        Assert.Empty(empty.DataSources);
        Assert.Empty(empty.ChartUsedDataSources);
    }

    [Fact]
    public void ReportsMissingSourceAndField()
    {
        AnalysisDataSource data = null;
        string xml = Xml.Replace("ID=\"KC001\"", "ID=\"NONE\"");
        // An unknown source ID is reported once and left out of DataSources.
        Assert.Equal(1, Closing(() => data = new AnalysisDataSource(xml)));
        Assert.Equal(new[] { "XS001" }, data.DataSources.Select(s => s.ID));

        xml = Xml.Replace("ID=\"CP\"", "ID=\"GONE\"");
        // An unknown field ID is also reported once, but the source keeps all three model fields
        // and only XSE stays selected.
        Assert.Equal(1, Closing(() => data = new AnalysisDataSource(xml)));
        Assert.Equal(new[] { "XSE" }, data.DataSources[0].Field.Where(f => f.Select).Select(f => f.ID));
        Assert.Equal(3, data.DataSources[0].Field.Count);
    }

    [Fact]
    public void EditsUsedSources()
    {
        var data = new AnalysisDataSource("");
        data.AddDataSource("A", "甲");
        // A second add with the same ID keeps the first name.
        data.AddDataSource("A", "乙");
        Assert.Equal("甲", data.ChartUsedDataSources.Single().Name);

        data.AddDataSourceOfField("A", "F", "字段");
        data.AddDataSourceOfField("A", "F", "字段");
        data.ChartUsedDataSources[0].Allselect = true;
        data.DeleteDataSourceOfField("A", "F");
        Assert.Single(data.ChartUsedDataSources[0].Field);
        // Deleting a field clears Allselect on its source.
        Assert.False(data.ChartUsedDataSources[0].Allselect);

        // Each of the three edits on an unknown source ID reports one message box.
        Assert.Equal(1, Closing(() => data.AddDataSourceOfField("B", "F", "字段")));
        Assert.Equal(1, Closing(() => data.DeleteDataSourceOfField("B", "F")));
        Assert.Equal(1, Closing(() => data.DeleteataSource("B")));
        data.DeleteataSource("A");
        Assert.Empty(data.ChartUsedDataSources);
    }

    [Fact]
    public void FindsNodeByTagOnOneLevel()
    {
        var tree = new OverWeiteTreeList();
        TreeListNode source = tree.AppendNode(new object[] { "销售数据" }, null);
        source.Tag = "XS001";
        tree.AppendNode(new object[] { "产品" }, source).Tag = "CP";
        Assert.Same(source, tree.FindNodeByTag(tree.Nodes, "XS001"));
        // The search looks only at the given collection, so a field's tag is found only through
        // its source's Nodes.
        Assert.Null(tree.FindNodeByTag(tree.Nodes, "CP"));
        Assert.Equal("产品", tree.FindNodeByTag(source.Nodes, "CP").Text);
    }

    [Fact]
    public void DialogSavesOrGivesBackXml()
    {
        ProvideViewClass view = null;
        Form shown = null;
        // Pressing the accept button saves; the dialog is expected to be disposed once
        // ProvideViewClass returns.
        Closing(() => view = new ProvideViewClass(Xml), f => (shown = f).AcceptButton.PerformClick());
        Assert.True(shown.IsDisposed);
        // XElement writes a space before each "/>" and indents with newlines and two spaces. Once
        // those are removed, the saved XML equals the input, since RQ was never selected.
        Assert.Equal(Xml.Replace("<Fields/>", "<Fields />").Replace("\"/>", "\" />"),
            view.SaveStrging.Replace(Environment.NewLine, "").Replace("  ", ""));

        Closing(() => view = new ProvideViewClass(Xml), f => f.CancelButton.PerformClick());
        // Cancelling gives back the input string unchanged.
        Assert.Equal(Xml, view.SaveStrging);
    }
}
