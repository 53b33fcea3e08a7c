/*
 * Pie-chart window built on a ZedGraph control that fills the form. The caller assigns chartTitle,
 * pieTitle, pieValue and dataNum and then calls drawPie, which adds one slice per value with its
 * label. It also floats a legend and a "合计" total label over the pane before refreshing the
 * control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using renvofen.micaps3;
namespace renvofen.micaps3
{
    public class pieChart : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Docked to fill the form, so the chart resizes with the window.
        /// </summary>
        public ZedGraph.ZedGraphControl zedChartControl1;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows 窗体设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zedChartControl1 = new ZedGraph.ZedGraphControl();
            this.SuspendLayout();

            // 
            // zedChartControl1
            // 
            this.zedChartControl1.BackColor = System.Drawing.SystemColors.Control;
            this.zedChartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedChartControl1.IsAntiAlias = true;
            this.zedChartControl1.Location = new System.Drawing.Point(0, 0);
            this.zedChartControl1.Name = "zedChartControl1";
            this.zedChartControl1.ScrollGrace = 0;
            this.zedChartControl1.ScrollMaxX = 0;
            this.zedChartControl1.ScrollMaxY = 0;
            this.zedChartControl1.ScrollMaxY2 = 0;
            this.zedChartControl1.ScrollMinX = 0;
            this.zedChartControl1.ScrollMinY = 0;
            this.zedChartControl1.ScrollMinY2 = 0;
            this.zedChartControl1.Size = new System.Drawing.Size(518, 388);
            this.zedChartControl1.TabIndex = 1;
            
            // 
            // pieChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(518, 388);
            this.Controls.Add(this.zedChartControl1);
            this.Name = "pieChart";
            this.Text = "饼图显示";
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Default title, which callers replace before drawPie.
        /// </summary>
        public string chartTitle="饼图";

        public pieChart()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            
        }

        /// <summary>
        /// Slice labels, which must be at least as long as pieValue because drawPie indexes both by
        /// the same counter.
        /// </summary>
        public string[] pieTitle;
        public float[] pieValue;
        public int dataNum;
        public void drawPie()
        {
            zedChartControl1.GraphPane.AxisChange();

            zedChartControl1.GraphPane.Title.Text = chartTitle;
            zedChartControl1.GraphPane.Title.FontSpec.IsItalic = true;
            zedChartControl1.GraphPane.Title.FontSpec.Size=24;
            zedChartControl1.GraphPane.Title.FontSpec.Family = "Times New Roman";

            // The pane background blends from white to goldenrod at a 45° angle.
            zedChartControl1.GraphPane.Fill = new Fill(Color.White, Color.Goldenrod, 45.0f);
            // The legend floats at 95% across and 15% down the pane, right and top aligned, and
            // lists its entries vertically.
            zedChartControl1.GraphPane.Legend.Position = LegendPos.Float;
            zedChartControl1.GraphPane.Legend.Location = new Location(0.95f, 0.15f,
                    CoordType.PaneFraction,
                    ZedGraph.AlignH.Right,
                    ZedGraph.AlignV.Top);
            zedChartControl1.GraphPane.Legend.FontSpec.Size=10;
            zedChartControl1.GraphPane.Legend.IsHStack=false;
            int k;
            // Each slice gets an aqua-to-bisque gradient with no displacement, labeled by the
            // matching title.
            for (k = 0; k < pieValue.Length; k++)
            {
                zedChartControl1.GraphPane.AddPieSlice(pieValue[k], Color.Aqua, Color.Bisque, 45.0f, 0.0, pieTitle[k]);
            }
            float total=0;
            for (k = 0; k < pieValue.Length; k++)
            {
                total = total + pieValue[k];
            }
            // The sum of all values, e.g. 17 + 10 + 8 + 35 gives "合计70", is placed at 18% across
            // and 40% down the pane.
            TextObj tObj = new TextObj("合计"+total.ToString(),0.18f,0.40f, CoordType.PaneFraction);
            tObj.Location.AlignH = ZedGraph.AlignH.Center;
            tObj.Location.AlignV = ZedGraph.AlignV.Bottom;
            tObj.FontSpec.Border.IsVisible = false;
            tObj.FontSpec.Fill = new Fill(Color.White, Color.FromArgb(255, 100, 100), 45F);
            tObj.FontSpec.StringAlignment = StringAlignment.Center;
            zedChartControl1.GraphPane.GraphObjList.Add(tObj);
            // A black-filled copy, offset by 0.008 and 0.01 of the pane, is added as a second text
            // object.
            TextObj tObjCopy = new TextObj(tObj);
            tObjCopy.FontSpec.Fill = new Fill(Color.Black);
            tObjCopy.Location.X += 0.008f;
            tObjCopy.Location.Y += 0.01f;
            zedChartControl1.GraphPane.GraphObjList.Add(tObjCopy);
            zedChartControl1.GraphPane.AxisChange();

            zedChartControl1.Refresh();

        }




    }
}
