/*
 * Recognizes MICAPS diamond-format files and opens a chart window for them: a line chart for
 * header type 32, a wind rose for 780 and a pie chart for 779. The host passes the file name to
 * TestFormatByFileName, which only stores it, and then the header line to TestFormatByHeader,
 * which checks the tokens and draws from that stored name, so the two calls must come in that
 * order for the same file. Type 780 data arrive from a native reader as a flat float block, while
 * type 779 is parsed line by line here. GlobalRes flags decide whether each new window floats on
 * its own, maximizes on a second screen or sits inside the view panel given to InitializedUI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using renvofen.micaps3;

using ZedGraph;


namespace renvofen.micaps3{
public class D1TestFormat : TestFormatClass, IUserMessageHandler
{
    /// <summary>
    /// Working copy of the station file path; MapMessageHandler sets it to the sentinel "-9999" and
    /// then replaces it with filename1.
    /// </summary>
    private string pathpp;
    /// <summary>
    /// latyy, lonxx and stationhao hold the station row last examined by MapMessageHandler, or
    /// -9999 when no file was scanned.
    /// </summary>
    private double latyy;
    private double lonxx;
    private string stationhao;
    /// <summary>
    /// Last name passed to TestFormatByFileName; the header test and all three drawing paths read
    /// the file named here.
    /// </summary>
    private string filename1;
    /// <summary>
    /// Set to the header's type token by a successful type-32 header test; MapMessageHandler scans
    /// stations only when it equals "1".
    /// </summary>
    private string choice;
    /// <summary>
    /// Shared converter that turns font description strings into Font objects.
    /// </summary>
    public static System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Font));


    /// <summary>
    /// Native reader for type-780 files; it returns a pointer to the float block that drawRoseChart
    /// indexes, and drawRoseChart treats null as a format error.
    /// </summary>
    [DllImport("micapsBaseA.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe float* ReadMicapsData780(string filename);


    /// <summary>
    /// Screen position recorded by OnMouseDown on the first press.
    /// </summary>
    public Point lastpoint;
    public Point currpoint;
    private int lengthx, lengthy;

    /// <summary>
    /// Line-chart window kept between calls, so a later type-32 file reuses it unless it is null or
    /// has been disposed.
    /// </summary>
    public chartFrm chart1d = null;
    /// <summary>
    /// Height last passed to Resize.
    /// </summary>
    private int chartheight;
    private bool moveState = false;
    public bool createUIMessage;
    public event UIMessage createdMessages;

    /// <summary>
    /// When anyone subscribes, raises the event with the fixed type "DataReady" and the
    /// testdata.tlp path under DeployPath, whatever type and param are passed in.
    /// </summary>
    public void FireUIMessage(string type, Object param)
    {
        if (createdMessages != null)
        {
            createdMessages("DataReady", (base.DeployPath + @"\testdata.tlp"));
        }
   }

    //IUserMessageHandler 成员
    //属性
    public bool CreateUIMessage
    {
        get { return createUIMessage; }
    }

    /// <summary>
    /// Points deployPath at the modual/d1 folder under the application base and sets the registered
    /// name that TestFormatByXmlFlag matches.
    /// </summary>
    public D1TestFormat()
        : base()
    {
        chart1d = null;
        deployPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"/modual/d1";
        registeredName = "RENVOFEN_MICAPS3_D1";
        createUIMessage = true;
    }

    protected C_Map map;
    public C_Map Map
    {
        get { return map; }
        set { map = value; }
    }

    /// <summary>
    /// Panel that receives charts embedded in the main window; it stays null until InitializedUI
    /// runs.
    /// </summary>
    private System.Windows.Forms.Panel viewA;
    public void InitializedUI(C_Map map0, System.Windows.Forms.Panel viewArea, MenuStrip ms, ToolStrip ts, ref ArrayList userAddedTool)
    {
        map = map0;
        viewA = viewArea;
    }
    public void Resize(int width, int height)
    {
        chartheight = height;
    }

    public void ts0Clicked(object sender, EventArgs e)
    {
        //人机交互程序按钮单击事件
    }

    /// <summary>
    /// moveState starts false, so the first press stores its position and sets the flag; later
    /// presses leave lastpoint unchanged while the flag stays true.
    /// </summary>
    public void OnMouseDown(object sender, MouseEventArgs e)
    {
        if (moveState == false)
        {
            moveState = true;
            lastpoint.X = e.X;
            lastpoint.Y = e.Y;
        }

    }
    public string d1Filename = null;
    /// <summary>
    /// When choice is "1", scans the stored station file for the first station within 0.1 degree of
    /// the clicked lonlat and leaves its id in stationhao; the results stay in fields and nothing
    /// is returned.
    /// </summary>
    public void MapMessageHandler(C_Map map0, int mouseId,
       int actionId, int KEYStatus, Point scrPos, PointF lonlat, ArrayList objectsOnGraphic)
    {
        if (chart1d != null) chart1d.Refresh();
        // Resets to sentinels so values from an earlier click don't survive when the file is
        // missing or holds no match.
        pathpp = "-9999";
        latyy = -9999;
        lonxx = -9999;
        stationhao = "-9999";

        pathpp = filename1;
        if (choice == "1")
        {
            if (System.IO.File.Exists(pathpp))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(pathpp);
                // Two lines are read and dropped, so the loop starts at the third line, the first
                // station row.
                string oneline = sr.ReadLine();
                oneline = sr.ReadLine();
                while ((oneline = sr.ReadLine()) != null)
                {
                    string[] tep = ToStringArray(oneline);
                    lonxx = Convert.ToDouble(tep[2]);
                    latyy = Convert.ToDouble(tep[3]);
                    // Plain Euclidean distance in degrees, e.g. a click at (116.40, 39.90) and a
                    // station at (116.46, 39.95) give sqrt(0.0036 + 0.0025) ≈ 0.078, which is
                    // within 0.1.
                    double distanceSquared = (lonlat.X - lonxx) * (lonlat.X - lonxx) + (lonlat.Y - latyy) * (lonlat.Y - latyy);
                    double distance = Math.Sqrt(distanceSquared);
                    if (distance <= 0.1)
                    {
                        stationhao = tep[1];
                        // Stops at the first row in range, which is not necessarily the closest
                        // station.
                        break;
                    }

                }
                sr.Close();
            }
        }
        
    }

    /// <summary>
    /// Only stores the name for TestFormatByHeader and returns "no", so detection by file name
    /// never claims the file.
    /// </summary>
    public override string TestFormatByFileName(string filename)
    {

       
        filename1 = filename;

        return "no";
    }

    /// <summary>
    /// Case-sensitive exact match against the registered name.
    /// </summary>
    public override string TestFormatByXmlFlag(string xmlFlag)
    {
        if (xmlFlag == "RENVOFEN_MICAPS3_D1")
        {
            return "yes";
        }

        return "no";
    }

    /// <summary>
    /// Returns "yes" only for a type-32 diamond header; types 780 and 779 are drawn as a side
    /// effect but still return "no".
    /// </summary>
    public override string TestFormatByHeader(string header)
    {
        string result = "no";
        string[] tp = ToStringArray(header);
        // At least three tokens are needed: a count, the word DIAMOND and the type number.
        if (tp.Length < 3)
        {
            return "no";
        }
        // The first token must be an integer of at least 2; Convert.ToInt32 throws on text that
        // isn't a number.
        if (Convert.ToInt32(tp[0]) < 2)
        {
            return "no";
        }
        // DIAMOND is compared without regard to case; the type token is compared exactly after
        // trimming.
        if ((tp[1].Trim().ToUpper() == "DIAMOND") && (tp[2].Trim() == "32"))
        {
            result = "yes";
            choice=tp[2].Trim();
            d1Filename = filename1;

            //打开数据文件，并绘图
            chartFrm chart = chart1d;
            // A new window is set up only when none is stored; a reused window keeps its earlier
            // placement.
            if (chart == null)
            {
                chart = new chartFrm();

                chart.Width = 740;
                chart.Height = 480;
                chart.TopMost = true;
                chart.Location = new Point(0, 0);
                // Floating mode: a top-level, topmost form at the origin, or maximized on the
                // second screen's working area when that option is set and more than one screen
                // exists.
                if (GlobalRes.popFormDisplayAlone)
                {
                    chart.TopLevel = true;
                    chart.TopMost = true;
                    if (GlobalRes.popFormDisplayScn2)
                    {
                        if (GlobalRes.screenNum > 1)
                        {
                            chart.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
                            chart.WindowState = FormWindowState.Maximized;
                        }
                        else chart.Location = new Point(0, 0);
                    }
                    else
                        chart.Location = new Point(0, 0);


                    chart.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                }
                else
                {
                    chart.TopLevel = false;
                    chart.Parent = viewA;
                    chart.Visible = true;
                    chart.BringToFront();
                }
            }
            // A stored window the user has closed is disposed, so it is rebuilt with the same
            // settings but without AutoSizeMode.
            if (chart.IsDisposed)
            {
                chart = new chartFrm();

                chart.Width = 740;
                chart.Height = 480;
                chart.TopMost = true;
                chart.Location = new Point(0, 0);
                if (GlobalRes.popFormDisplayAlone)
                {
                    chart.TopLevel = true;
                    chart.TopMost = true;
                    if (GlobalRes.popFormDisplayScn2)
                    {
                        if (GlobalRes.screenNum > 1)
                        {
                            chart.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
                            chart.WindowState = FormWindowState.Maximized;
                        }
                        else chart.Location = new Point(0, 0);
                    }
                    else
                        chart.Location = new Point(0, 0);


                    
                }
                else
                {
                    chart.TopLevel = false;
                    chart.Parent = viewA;
                    chart.Visible = true;
                    chart.BringToFront();
                }

            }
            // Stored before reading so that MapMessageHandler's Refresh and the next header test
            // reach the same window.
            chart1d = chart;
            // The chart window loads and plots the stored file itself.
            chart.readext(d1Filename);
            
            
            chart.Visible = true;
            chart.BringToFront();
        }

        // Types 780 and 779 each open a new window on every call instead of reusing one.
        if ((tp[1].Trim().ToUpper() == "DIAMOND") && (tp[2].Trim() == "780"))
        {
            drawRoseChart(filename1);
        }
        if ((tp[1].Trim().ToUpper() == "DIAMOND") && (tp[2].Trim() == "779"))
        {
     
                drawPie(filename1);
        }
        // Cleared after drawing, so d1Filename is non-null only while a type-32 chart is being
        // loaded.
        d1Filename = null;
        return result;
    }

    /// <summary>
    /// Returns the next non-empty line, skipping blank lines, e.g. "", "", "abc" gives "abc";
    /// returns null at end of file.
    /// </summary>
    public string getNextLine(System.IO.StreamReader fileReader)
    {
        string temp = fileReader.ReadLine();

        if (temp == null)
        {
            return null;
        }

        while (temp.Length < 1)
        {
            temp = fileReader.ReadLine();
            if (temp == null) { return null; }
        }
        return temp;
    }
    /// <summary>
    /// 饼图
    /// </summary>
    /// <param name="filename"></param>
    ///779
    ///5 例子
    ///[4]::[0.0]::[1.0]::[2.0]::[3.0]::
    ///Pie
    ///4::55::65::15::20::
    ///1::55::
    ///东南风::南风::东北风::西北风::
    ///17.0::10.0::8.0::35.0::
    private void drawPie(string filename)
    {
        // Decoded with the system ANSI code page; an open failure shows a message and draws
        // nothing.
        System.IO.StreamReader fileReader = null;
        try
        {
            fileReader = new System.IO.StreamReader(System.IO.File.OpenRead(filename), System.Text.Encoding.Default);

        }
        catch
        {
            MessageBox.Show("读文件错误"); return;
        }
        string onelineStr;
        string title;
        int dataNum = 0;
        onelineStr = getNextLine(fileReader);

        title = "Pie";
        // Token 3 of the first line is the chart title, and "-9999" there means no title.
        string[] onelineStrArr = GlobalRes.ToStringArrayLYA(onelineStr);
        if (onelineStrArr[3] == "-9999")
        {
            title = "";
        }
        else title = onelineStrArr[3];
        onelineStr = getNextLine(fileReader);//4维度
        onelineStrArr = GlobalRes.ToStringArrayLYA(onelineStr);
        // A line starting with "4" carries four integer dimensions; parse errors are swallowed.
        if (onelineStrArr[0] == "4")
        {
            try
            {
                var dim1 = Convert.ToInt32(onelineStrArr[1]);
                var dim2 = Convert.ToInt32(onelineStrArr[2]);
                var dim3 = Convert.ToInt32(onelineStrArr[3]);
                var dim4 = Convert.ToInt32(onelineStrArr[4]);

            }
            catch
            {  }
        }
        onelineStr = getNextLine(fileReader);
        onelineStrArr = GlobalRes.ToStringArrayLYA(onelineStr);
        // A line starting with "2" gives the slice count in token 2; any other line, or a parse
        // error, leaves dataNum at 0.
        if (onelineStrArr[0] == "2")
        {
            try
            {
                var dimSize = Convert.ToInt32(onelineStrArr[1]);
                dataNum=Convert.ToInt32(onelineStrArr[2]);

            }
            catch
            {  }

        }
        // With no slices the file is closed and no window opens.
        if (dataNum <= 0)
        {
            fileReader.Close();
            return;
        }
        float[] pieValue=new float[dataNum];
        string[] pieTitle=new string[dataNum];
            
        onelineStr = getNextLine(fileReader);//2维度

        onelineStrArr = GlobalRes.ToStringArrayLYA(onelineStr);
        // The labels are taken only when the line's first token equals dataNum; otherwise they
        // stay null.
        if (onelineStrArr[0] == dataNum.ToString())
        {
            for (int k = 0; k < dataNum; k++)
            {
                pieTitle[k] = onelineStrArr[k+1];
            }
        }
        onelineStr = getNextLine(fileReader);//2 数值
        onelineStrArr = GlobalRes.ToStringArrayLYA(onelineStr);
        // Values are read the same way, e.g. dataNum 4 and "4::17.0::10.0::8.0::35.0" give 17, 10,
        // 8, 35; a non-numeric value drops the whole chart.
        if (onelineStrArr[0] == dataNum.ToString())
        {
            for (int k = 0; k < dataNum; k++)
            {
                try
                {
                    pieValue[k] = Convert.ToSingle(onelineStrArr[k + 1]);
                }
                catch
                {
                    fileReader.Close();
                    return;
                }
            }
        }
        fileReader.Close();


        // The parsed arrays are copied into the pie form before drawing.
        pieChart chart = new pieChart();
        chart.dataNum = dataNum;
        chart.chartTitle = title;
        chart.pieTitle = new string[dataNum]; chart.pieValue = new float[dataNum];
        for (int k = 0; k < dataNum;k++ )
        {
            chart.pieTitle[k] = pieTitle[k];
            chart.pieValue[k] = pieValue[k];
        }
        chart.drawPie();

        // Same placement rules as the line chart: floating, on the second screen, or embedded in
        // viewA.
        if (GlobalRes.popFormDisplayAlone)
        {
            chart.TopLevel = true;
            chart.TopMost = true;
            if (GlobalRes.popFormDisplayScn2)
            {
                if (GlobalRes.screenNum > 1)
                {
                    chart.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
                    chart.WindowState = FormWindowState.Maximized;
                }
                else chart.Location = new Point(0, 0);
            }
            else
                chart.Location = new Point(0, 0);
        }
        else
        {
            chart.TopLevel = false;
            chart.Parent = viewA;
            chart.Visible = true;
            chart.BringToFront();
        }
        chart.Visible = true;
        chart.BringToFront();

    }

    /// <summary>
    /// 玫瑰图
    /// </summary>
    /// <param name="filename"></param>
    //780
    private unsafe void drawRoseChart(string filename)
    {
       
        int dataNum;
        float[] dir, value;
        // Block layout: slots 1 to 4 are header numbers, slot 5 the count n, then n directions
        // from slot 6 and n values after them; e.g. n = 3 puts directions at 6–8 and values at
        // 9–11.
        float* prt = ReadMicapsData780(filename);
        if (prt == null)
        {
            MessageBox.Show("数据格式错误");
            return;
        }
        float qianyan = *(prt + 1);
        float editionNo = *(prt + 2);
        float type = *(prt + 3);
        float anotheralti = *(prt + 4);
        dataNum = (int)*(prt + 5);
        dir = new float[dataNum];
        value = new float[dataNum];
        for (int i = 0; i < dataNum; i++)
        {
            dir[i] = *(prt + 6 + i);
            value[i] = *(prt + 6 + i + dataNum);
        }
        
        
        // An empty data set opens no window.
        if (dataNum < 1) return;
          
        // The directions and values are copied into the rose form, which draws them before it is
        // placed.
        roseChart rosechart = new roseChart();
        rosechart.value = new float[dataNum];
        rosechart.dir = new float[dataNum];
        rosechart.dataNum = dataNum;
        for (int i = 0; i < dataNum; i++)
        {
            rosechart.dir[i] = dir[i];
            rosechart.value[i] = value[i];
        }
        rosechart.drawRoseChart();
        if (GlobalRes.popFormDisplayAlone)
        {
            rosechart.TopLevel = true;
            rosechart.TopMost = true;
            if (GlobalRes.popFormDisplayScn2)
            {
                if (GlobalRes.screenNum > 1)
                {
                    rosechart.Location = new Point(GlobalRes.screens[1].WorkingArea.Left, GlobalRes.screens[1].WorkingArea.Top);
                    rosechart.WindowState = FormWindowState.Maximized;
                }
                else rosechart.Location = new Point(0, 0);
            }
            else
                rosechart.Location = new Point(0, 0);
        }
        else
        {
            rosechart.TopLevel = false;
            rosechart.Parent = viewA;
            rosechart.Visible = true;
            rosechart.BringToFront();
        }
        rosechart.Visible = true;
        rosechart.BringToFront();
    }

    /// <summary>
    /// Explicit interface member that returns the name set in the constructor through the base
    /// class.
    /// </summary>
    string IUserMessageHandler.RegisteredName
    {
        get
        {
            return base.RegisteredName;
        }
    }

}

}
