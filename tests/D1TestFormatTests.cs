/*
 * Runs the plug-in the way the host would and checks what it puts in the view area. Each test gets
 * a new plugin and panel, set up by InitializedUI in the constructor. Open writes the text to a
 * temporary file, requires the name test to say no, and then passes the first line to the header
 * test. The tests then find the charts among the panel's controls and read them through their
 * ZedGraph panes or fields.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using renvofen.micaps3;
using Xunit;
using ZedGraph;

public class D1TestFormatTests
{
    private readonly D1TestFormat plugin = new D1TestFormat();
    private readonly Panel viewArea = new Panel();

    public D1TestFormatTests()
    {
        ArrayList userAddedTool = new ArrayList();
        plugin.InitializedUI(new C_Map(), viewArea, new MenuStrip(), new ToolStrip(), ref userAddedTool);
    }

    // as the host does: the file's name first, then its first line
    private string Open(string text)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, text);
        Assert.Equal("no", plugin.TestFormatByFileName(file));
        return plugin.TestFormatByHeader(text.Split('\n')[0]);
    }

    // x and y of each point of the one curve of the one chartFrm in the view area
    private double[] ShownPoints()
    {
        // Single fails when there is no chartFrm, more than one, or a chart without exactly one
        // curve, so this also checks that one chart is reused.
        IPointList points = viewArea.Controls.OfType<chartFrm>().Single().zedChartControl1.GraphPane.CurveList.Single().Points;
        // Points are flattened as x0, y0, x1, y1, so (1,10) and (2,20) become 1, 10, 2, 20.
        return Enumerable.Range(0, points.Count).SelectMany(i => new[] { points[i].X, points[i].Y }).ToArray();
    }

    [Fact]
    public void RecognisesItsFlagAndHeaders()
    {
        Assert.Equal("yes", plugin.TestFormatByXmlFlag("RENVOFEN_MICAPS3_D1"));
        Assert.Equal("no", plugin.TestFormatByXmlFlag("RENVOFEN_MICAPS3_D2"));
        Assert.Equal("no", plugin.TestFormatByHeader("diamond"));
        Assert.Equal("no", plugin.TestFormatByHeader("diamond 4 等值线"));
    }

    [Fact]
    public void Diamond32ShowsLineChartInViewArea()
    {
        Assert.Equal("yes", Open("diamond 32 气温\n1::2::3::\n10::20::15::\n"));
        Assert.Equal(new[] { 1.0, 10, 2, 20, 3, 15 }, ShownPoints());
    }

    [Fact]
    public void SecondDiamond32FileReusesChartAndMapMessagesRun()
    {
        plugin.MapMessageHandler(new C_Map(), 0, 0, 0, new Point(5, 5), new PointF(5, 5), new ArrayList());
        Open("diamond 32 气温\n1::2::3::\n10::20::15::\n");
        plugin.MapMessageHandler(new C_Map(), 0, 0, 0, new Point(5, 5), new PointF(5, 5), new ArrayList());
        Open("diamond 32 降水\n0::10::\n3::1::\n");
        // Two files go into one panel, and the second replaces the first curve, giving (0,3) and
        // (10,1).
        Assert.Equal(new[] { 0.0, 3, 10, 1 }, ShownPoints());
    }

    [Fact]
    public void Diamond32WithBadRowsDrawsNothing()
    {
        // A title of -9999 gives an empty title. The X row has three values and the Y row two, so
        // no curve is drawn.
        Open("diamond 32 -9999\n1::2::3::\n10::20::\n");
        GraphPane pane = viewArea.Controls.OfType<chartFrm>().Single().zedChartControl1.GraphPane;
        Assert.Equal("", pane.Title.Text);
        Assert.Empty(pane.CurveList);
        // The second Y value does not convert, so the curve is dropped even though the first pair
        // parsed.
        Open("diamond 32 气温\n1::2::\n10::无::\n");
        Assert.Empty(pane.CurveList);
    }

    [Fact]
    public void Diamond779ShowsPieWithTotal()
    {
        Assert.Equal("no", Open("diamond 779 风向频率\n1::4::1::1::\n1::4::\n东南风::南风::东北风::西北风::\n17.0::10.0::8.0::35.0::\n"));
        GraphPane pane = viewArea.Controls.OfType<pieChart>().Single().zedChartControl1.GraphPane;
        Assert.Equal(4, pane.CurveList.Count);
        // The header test answers no for 779, yet the pie is drawn. Four slices make four curves,
        // and the total is 17+10+8+35=70.
        Assert.Contains(pane.GraphObjList.OfType<TextObj>(), t => t.Text == "合计70");
    }

    [Fact]
    public void Diamond779WithNonNumberShowsNothing()
    {
        Open("diamond 779 风向频率\n1::4::1::1::\n1::2::\n东南风::南风::\n17.0::无::\n");
        Assert.Empty(viewArea.Controls.OfType<pieChart>());
    }

    [Fact]
    public void Diamond780ShowsWindRose()
    {
        Open("diamond 780 风玫瑰\n0 1 0 0 8\n0 45 90 135 180 225 270 315\n20 35 15 40 25 30 50 18\n");
        roseChart rose = viewArea.Controls.OfType<roseChart>().Single();
        Assert.Equal(new float[] { 0, 45, 90, 135, 180, 225, 270, 315 }, rose.dir);
        Assert.Equal(new float[] { 20, 35, 15, 40, 25, 30, 50, 18 }, rose.value);
        // The private bitmap is read before the resize. A GDI+ bitmap throws ArgumentException on
        // Width once it is disposed, so this checks that resizing drops the old drawing.
        Bitmap drawn = (Bitmap)typeof(roseChart).GetField("roseBitmap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rose);
        rose.Width += 10;
        Assert.Throws<ArgumentException>(() => drawn.Width);
    }

    [Fact]
    public void FireUIMessageSendsDataReady()
    {
        string received = null;
        plugin.createdMessages += (type, param) => received = type + " " + param;
        plugin.FireUIMessage("x", null);
        // The message type sent is DataReady whatever type was passed in, and its parameter is the
        // deploy path followed by testdata.tlp.
        Assert.Equal("DataReady " + plugin.DeployPath + @"\testdata.tlp", received);
    }
}
