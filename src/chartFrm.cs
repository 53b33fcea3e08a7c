/*
 * Shows a one-dimensional line chart in a form whose only control is a ZedGraph chart that fills
 * it. readext reads a text file, drops its blank lines, and takes the first three as header, X row
 * and Y row. Each row is split with GlobalRes.ToStringArrayLYA, whose item 0 is the count, so
 * values start at index 1. Each call clears the earlier curves and title first, so one form can
 * show one file after another.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
namespace renvofen.micaps3
{
    public class chartFrm : System.Windows.Forms.Form
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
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
            this.zedChartControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedChartControl1.IsAntiAlias = true;
            this.zedChartControl1.Location = new System.Drawing.Point(0, 0);
            this.zedChartControl1.Name = "zedChartControl1";
            this.zedChartControl1.Size = new System.Drawing.Size(724, 442);
            this.zedChartControl1.TabIndex = 1;

            // 
            // chartFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 442);
            this.Controls.Add(this.zedChartControl1);
            this.Name = "chartFrm";
            this.Text = "一维图显示";
            this.ResumeLayout(false);
        }
        #endregion

        public chartFrm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 读 diamond 32 文件并画折线: 首行 "diamond 32 标题", 其后 X 行与 Y 行, 各值以 "::" 分隔
        /// </summary>
        public void readext(string filename)
        {
            string[] lines;
            try
            {
                // Because blank lines are dropped, the three rows are the first three non-blank
                // lines. If reading fails, a message box is shown and the pane is left as it was.
                lines = Array.FindAll(System.IO.File.ReadAllLines(filename, System.Text.Encoding.Default), line => line.Length > 0);
            }
            catch
            {
                MessageBox.Show("读文件错误"); return;
            }
            GraphPane pane = zedChartControl1.GraphPane;
            pane.CurveList.Clear();
            pane.Title.Text = "";
            if (lines.Length >= 3)
            {
                string[] header = GlobalRes.ToStringArrayLYA(lines[0]);
                string[] xs = GlobalRes.ToStringArrayLYA(lines[1]);
                string[] ys = GlobalRes.ToStringArrayLYA(lines[2]);
                // For "diamond 32 title" the items are the count, "diamond", "32" and the title. A
                // title of -9999 leaves the chart title empty.
                if (header.Length > 3 && header[3] != "-9999")
                {
                    pane.Title.Text = header[3];
                }
                // Both arrays include the count slot, so "1::2::3::" gives four items and
                // "10::20::" gives three, and that pair draws nothing.
                if (xs.Length == ys.Length)
                {
                    PointPairList points = new PointPairList();
                    // AddCurve comes after the loop, so a single value that will not convert drops
                    // the whole curve, not only that point.
                    try
                    {
                        for (int k = 1; k < xs.Length; k++)
                        {
                            points.Add(Convert.ToDouble(xs[k]), Convert.ToDouble(ys[k]));
                        }
                        pane.AddCurve("", points, Color.Blue, SymbolType.Circle);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            pane.AxisChange();
            zedChartControl1.Refresh();
        }
    }
}
