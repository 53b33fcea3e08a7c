/*
 * Wind-rose window that draws directions and values into an off-screen bitmap and paints it over
 * the client area. The caller fills dir, value and dataNum and calls drawRoseChart. That method
 * makes values positive, scales each point by the largest one, draws reference rings for some
 * value ranges and joins the points into a closed, labeled polygon. Resizing redraws at the new
 * width, and OnPaint repaints the stored bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using  System.Drawing.Drawing2D;
namespace renvofen.micaps3
{
    public class roseChart : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Splitter splitter1;
        /// <summary>
        /// The bitmap is always square: the constructor and the Resize handler set pheight equal to
        /// pwidth from the form width.
        /// </summary>
        private int pwidth = 500;
        private int pheight = 500;
        /// <summary>
        /// Converter used to build the label font from a description string.
        /// </summary>
        public  static System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
        public roseChart()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            pwidth = this.Width;
            pheight = pwidth;
        }
        public float[] dir;
        public float[] value;
        public int dataNum;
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
        /// <summary>
        /// Last rendered rose; null until drawRoseChart runs, so earlier paints draw nothing extra.
        /// </summary>
        private Bitmap roseBitmap=null;
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            
            base.OnPaint(e);
            if (roseBitmap == null) return;
            Graphics gr = this.CreateGraphics();
            gr.DrawImage(roseBitmap, this.ClientRectangle);
            gr.Dispose();
            
        }
        /// <summary>
        /// Needs dir and value of equal length and at least one entry, since dir[0] is read;
        /// D1TestFormat only builds the form when the count is at least 1.
        /// </summary>
        public void drawRoseChart()
        {
            if (roseBitmap != null) roseBitmap.Dispose();
            // The old bitmap is disposed first, so every call renders from scratch at the current
            // size.
            roseBitmap = new Bitmap(pwidth, pheight);
            Graphics btemp = Graphics.FromImage(roseBitmap);
            btemp.FillRectangle(new SolidBrush(Color.White), 0, 0, pwidth, pheight);
            // Crosshair through the bitmap centre marks the four compass axes.
            btemp.DrawLine(new Pen(Color.Black), 0, pheight / 2, pwidth, pheight / 2);
            btemp.DrawLine(new Pen(Color.Black), pwidth / 2, 0, pwidth / 2, pheight);

            float maxvalue = Single.MinValue;
            Font font = (Font)converter.ConvertFromString("宋体, 9pt");
            // Negative values are flipped in place in the value array, so the caller's array is
            // changed.
            for (int j = 0; j < dir.Length; j++) if (value[j] < 0) value[j] = -1.0f * value[j];
            for (int j = 0; j < dir.Length; j++) if (maxvalue < value[j]) maxvalue = value[j];
            // An all-zero data set would divide by zero in the scaling, so the maximum is forced
            // to 1.
            if (maxvalue == 0) maxvalue = 1;
            float x, y, xend,yend,r1,m1,k1,d1;
            // Rings every 10 units are drawn when the maximum lies between 10 and 100, e.g. a
            // maximum of 35 gives rings at 10, 20 and 30.
            if (maxvalue > 10 && maxvalue < 100)
            for (int i = 1; i < (int)(maxvalue / 10) + 1; i++)
            {   
                //画圆
                
                convRoseCord(0, i*10, out x, out y);
                // Screen mapping: unit vector times value/max times half the width, plus the
                // centre; with pwidth 500 and a full-scale point at direction 90 this gives x =
                // 500, y = 250.
                x = x * (i*10) / maxvalue * pwidth / 2 + pwidth / 2;
                y = y * (i*10) / maxvalue * pheight / 2 + pheight / 2;
                convRoseCord(180, i*10, out xend, out yend);
                xend = xend * (i*10) / maxvalue * pwidth / 2 + pwidth / 2;
                yend = yend * (i*10) / maxvalue * pheight / 2 + pheight / 2;
                // The ring's top comes from direction 0 and its height from the 180 point; its
                // left edge and width come from directions 270 and 90, giving the ellipse's
                // bounding box.
                m1 = yend - y;
                k1 = y;
                convRoseCord(270, i*10, out x, out y);
                x = x * (i*10) / maxvalue * pwidth / 2 + pwidth / 2;
                y = y * (i*10) / maxvalue * pheight / 2 + pheight / 2;
                convRoseCord(90, i*10, out xend, out yend);
                xend = xend * (i*10) / maxvalue * pwidth / 2 + pwidth / 2;
                yend = yend * (i*10) / maxvalue * pheight / 2 + pheight / 2;
                r1 = xend - x;
                d1 = x;
                btemp.DrawEllipse(new Pen(Color.Gray), d1, k1, r1, m1);
            }
            else if (maxvalue > 99 && maxvalue < 500)
            {
                // Rings every 50 units are drawn when the maximum lies between 99 and 500; outside
                // both ranges no rings appear.
                for (int i = 1; i < (int)(maxvalue / 50) + 1; i++)
                {
                    //画圆

                    convRoseCord(0, i * 50, out x, out y);
                    x = x * (i * 50) / maxvalue * pwidth / 2 + pwidth / 2;
                    y = y * (i * 50) / maxvalue * pheight / 2 + pheight / 2;
                    convRoseCord(180, i * 10, out xend, out yend);
                    xend = xend * (i * 50) / maxvalue * pwidth / 2 + pwidth / 2;
                    yend = yend * (i * 50) / maxvalue * pheight / 2 + pheight / 2;
                    m1 = yend - y;
                    k1 = y;
                    convRoseCord(270, i * 50, out x, out y);
                    x = x * (i * 50) / maxvalue * pwidth / 2 + pwidth / 2;
                    y = y * (i * 50) / maxvalue * pheight / 2 + pheight / 2;
                    convRoseCord(90, i * 50, out xend, out yend);
                    xend = xend * (i * 50) / maxvalue * pwidth / 2 + pwidth / 2;
                    yend = yend * (i * 50) / maxvalue * pheight / 2 + pheight / 2;
                    r1 = xend - x;
                    d1 = x;
                    btemp.DrawEllipse(new Pen(Color.Gray), d1, k1, r1, m1);
                }
            }
            // The first point is labeled with its value and remembered in d1 and k1 so the outline
            // can be closed.
            convRoseCord(dir[0], value[0], out x, out y);
            x = x * value[0] / maxvalue * pwidth / 2 + pwidth / 2;
            y = y * value[0] / maxvalue * pheight / 2 + pheight / 2;
            d1 = x;
            k1 = y;
            btemp.DrawString(value[0].ToString(), font, new SolidBrush(Color.Blue), x, y);
            // Each later point is joined to the previous one and labeled, so the points are
            // connected in array order.
            for (int i = 1; i < dir.Length; i++)
            {
                convRoseCord(dir[i], value[i], out xend, out yend);
                xend = xend * value[i] / maxvalue * pwidth / 2 + pwidth / 2;
                yend = yend * value[i] / maxvalue * pheight / 2 + pheight / 2;
                btemp.DrawLine(new Pen(Color.Black), x, y, xend, yend);
                x = xend;
                y = yend;
                btemp.DrawString(value[i].ToString(), font, new SolidBrush(Color.Blue), x, y);
            }
            // Closes the polygon back to the first point.
            btemp.DrawLine(new Pen(Color.Black), x, y, d1, k1);
            btemp.Dispose();
            // The finished bitmap is shown at once, stretched to the client area.
            Graphics g = this.CreateGraphics();
            g.DrawImage(roseBitmap, this.ClientRectangle);
            g.Dispose();
        }
        /// <summary>
        /// Only the angle x is used; y is ignored. Subtracting 90° puts direction 0 at the top and
        /// turns clockwise: 0 gives (0, -1), which is up on screen, and 90 gives (1, 0), which is
        /// right.
        /// </summary>
        private void convRoseCord(float x, float y, out float a, out float b)
        {
            x = x - 90;
            x = x * (float)Math.PI / 180;
            a = (float)Math.Cos(x);
            b = (float)Math.Sin(x);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(447, 2);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // roseChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 368);
            this.Controls.Add(this.splitter1);
            this.Name = "roseChart";
            this.Text = "玫瑰图显示";
            this.Resize += new System.EventHandler(this.roseChart_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Rebuilds the square bitmap from the new form width.
        /// </summary>
        private void roseChart_Resize(object sender, EventArgs e)
        {
            pwidth = this.Width;
            pheight = pwidth;
            // Resize can fire before the caller sets dir, and then there is nothing to draw.
            if (dir == null) return;
            drawRoseChart();
        }


    }
}
