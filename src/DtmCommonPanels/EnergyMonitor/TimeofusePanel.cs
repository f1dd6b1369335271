/*
 * Displays energy values for four channels as four bar charts, each drawn from an active entry and
 * a reactive entry. BuildLayout loads the full set from the presenter's "GetEnergyInfo" info into
 * energyInfo and draws every chart that has both entries. Later SetInfo calls that carry a double
 * for one of the eight known ids replace that entry's value, keeping its label, and redraw only
 * that channel's chart. TouConfigImg_Click sends the "TouConfigurationDialog" action request to
 * the presenter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.EnergyMonitor
{
    public class TimeofusePanel : DtmCommonPanel
    {
        private System.ComponentModel.IContainer components;
        private GarneVik.CustomControls.BarChartControl channel1Chart;
        private GarneVik.CustomControls.BarChartControl channel3Chart;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private GarneVik.CustomControls.BarChartControl channel2Chart;
        private GarneVik.CustomControls.BarChartControl channel4Chart;
        /// <summary>
        /// Keyed by info id such as "ActiveEnergyChannel1"; each value pairs a bar label with its
        /// number. Only ids already present here can be updated later.
        /// </summary>
        private Dictionary<string, KeyValuePair<string, double>> energyInfo = new Dictionary<string, KeyValuePair<string, double>>();

        public TimeofusePanel()
        {
            InitializeComponent();
            // Chart headers are set after InitializeComponent, which leaves them empty.
            Dock = System.Windows.Forms.DockStyle.Fill;
            channel1Chart.Chartheader = Resources.Channel1;
            channel2Chart.Chartheader = Resources.Channel2;
            channel3Chart.Chartheader = Resources.Channel3;
            channel4Chart.Chartheader = Resources.Channel4;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // A null result, or one of the wrong type, becomes an empty dictionary, so later
            // updates find no keys and draw nothing.
            energyInfo = (this.hmiPresenter.GetInfo("GetEnergyInfo") as Dictionary<string, KeyValuePair<string, double>>) ?? new Dictionary<string, KeyValuePair<string, double>>();
            UpdateGraph(energyInfo);
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // The base call comes before the thread check. A call from a worker thread therefore
            // reaches the base once there and again when the re-posted call runs on the UI thread.
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }
            // Updates that arrive before the window handle exists do not change the charts, so the
            // values loaded in BuildLayout stay drawn.
            if (this.IsHandleCreated)
            {
                if ("ActiveEnergyChannel1".Equals(infoId) || "ReactiveEnergyChannel1".Equals(infoId) ||
                    "ActiveEnergyChannel2".Equals(infoId) || "ReactiveEnergyChannel2".Equals(infoId) ||
                    "ActiveEnergyChannel3".Equals(infoId) || "ReactiveEnergyChannel3".Equals(infoId) ||
                    "ActiveEnergyChannel4".Equals(infoId) || "ReactiveEnergyChannel4".Equals(infoId))
                {
                    // Only a boxed double passes this check; an int such as 5, or a string, is
                    // ignored.
                    if (newValue is double)
                    {
                        UpdateCollection(infoId, (double)(newValue));
                    }
                }
            }            
        }

        private void UpdateGraph(Dictionary<string, KeyValuePair<string, double>> energy_Info)
        {
            // A chart is redrawn only when both its active and reactive entries exist, with the
            // bars in that order: active, then reactive. A channel with only one entry keeps its
            // previous chart.
            if (energy_Info != null && energy_Info.ContainsKey("ActiveEnergyChannel1") && energy_Info.ContainsKey("ReactiveEnergyChannel1"))
            {
                List<KeyValuePair<string, double>> energyCollection1 = new List<KeyValuePair<string, double>> { energy_Info["ActiveEnergyChannel1"], energy_Info["ReactiveEnergyChannel1"] };
                channel1Chart.UpdateBarChart(energyCollection1);
            }
            if (energy_Info != null && energy_Info.ContainsKey("ActiveEnergyChannel2") && energy_Info.ContainsKey("ReactiveEnergyChannel2"))
            {
                List<KeyValuePair<string, double>> energyCollection2 = new List<KeyValuePair<string, double>> { energy_Info["ActiveEnergyChannel2"], energy_Info["ReactiveEnergyChannel2"] };
                channel2Chart.UpdateBarChart(energyCollection2);
            }
            if (energy_Info != null && energy_Info.ContainsKey("ActiveEnergyChannel3") && energy_Info.ContainsKey("ReactiveEnergyChannel3"))
            {
                List<KeyValuePair<string, double>> energyCollection3 = new List<KeyValuePair<string, double>> { energy_Info["ActiveEnergyChannel3"], energy_Info["ReactiveEnergyChannel3"] };
                channel3Chart.UpdateBarChart(energyCollection3);
            }
            if (energy_Info != null && energy_Info.ContainsKey("ActiveEnergyChannel4") && energy_Info.ContainsKey("ReactiveEnergyChannel4"))
            {
                List<KeyValuePair<string, double>> energyCollection4 = new List<KeyValuePair<string, double>> { energy_Info["ActiveEnergyChannel4"], energy_Info["ReactiveEnergyChannel4"] };
                channel4Chart.UpdateBarChart(energyCollection4);
            }
        }

        private void UpdateCollection(string key, double newValue)
        {
            // An unknown key adds no entry. Only the number changes and the label in Key is kept,
            // so ("L", 10) updated with 12.5 becomes ("L", 12.5).
            if (energyInfo.ContainsKey(key))
            {
                KeyValuePair<string, double> item = new KeyValuePair<string, double>(energyInfo[key].Key, newValue);
                energyInfo[key] = item;
            } ;
            // The first channel number found in the key picks the one chart to redraw; the other
            // three stay as they are.
            if (key.Contains("Channel1"))
            {
                if (energyInfo.ContainsKey("ActiveEnergyChannel1") && energyInfo.ContainsKey("ReactiveEnergyChannel1"))
                {
                    List<KeyValuePair<string, double>> energyCollection1 = new List<KeyValuePair<string, double>> { energyInfo["ActiveEnergyChannel1"], energyInfo["ReactiveEnergyChannel1"] };
                    channel1Chart.UpdateBarChart(energyCollection1);
                }
            }else if(key.Contains("Channel2"))
            {
                if (energyInfo.ContainsKey("ActiveEnergyChannel2") && energyInfo.ContainsKey("ReactiveEnergyChannel2"))
                {
                    List<KeyValuePair<string, double>> energyCollection2 = new List<KeyValuePair<string, double>> { energyInfo["ActiveEnergyChannel2"], energyInfo["ReactiveEnergyChannel2"] };
                    channel2Chart.UpdateBarChart(energyCollection2);
                }
            }else if (key.Contains("Channel3"))
            {
                if (energyInfo.ContainsKey("ActiveEnergyChannel3") && energyInfo.ContainsKey("ReactiveEnergyChannel3"))
                {
                    List<KeyValuePair<string, double>> energyCollection3 = new List<KeyValuePair<string, double>> { energyInfo["ActiveEnergyChannel3"], energyInfo["ReactiveEnergyChannel3"] };
                    channel3Chart.UpdateBarChart(energyCollection3);
                }
            }
            else if (key.Contains("Channel4"))
            {
                if (energyInfo.ContainsKey("ActiveEnergyChannel4") && energyInfo.ContainsKey("ReactiveEnergyChannel4"))
                {
                    List<KeyValuePair<string, double>> energyCollection4 = new List<KeyValuePair<string, double>> { energyInfo["ActiveEnergyChannel4"], energyInfo["ReactiveEnergyChannel4"] };
                    channel4Chart.UpdateBarChart(energyCollection4);
                }
            }
        }

        public void TouConfigImg_Click()
        {
            // Without a presenter the click does nothing.
            if (this.hmiPresenter != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("TouConfigurationDialog", null);
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Frees the designer's component container only on an explicit dispose, then lets the
            // base class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays the four charts in a 2 by 2 grid of equal halves, with channels 1 and 2 on the top
        /// row and 3 and 4 below. The panel starts scrolling once it is smaller than 950 by 650.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.channel2Chart = new GarneVik.CustomControls.BarChartControl();
            this.channel4Chart = new GarneVik.CustomControls.BarChartControl();
            this.channel1Chart = new GarneVik.CustomControls.BarChartControl();
            this.channel3Chart = new GarneVik.CustomControls.BarChartControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.channel2Chart, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.channel4Chart, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.channel1Chart, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.channel3Chart, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1081, 736);
            this.tableLayoutPanel1.TabIndex = 185;
            // 
            // channel2Chart
            // 
            this.channel2Chart.Chartheader = "";
            this.channel2Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channel2Chart.Location = new System.Drawing.Point(542, 2);
            this.channel2Chart.Margin = new System.Windows.Forms.Padding(2);
            this.channel2Chart.Name = "channel2Chart";
            this.channel2Chart.Padding = new System.Windows.Forms.Padding(5);
            this.channel2Chart.Size = new System.Drawing.Size(537, 364);
            this.channel2Chart.TabIndex = 1;
            // 
            // channel4Chart
            // 
            this.channel4Chart.Chartheader = "";
            this.channel4Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channel4Chart.Location = new System.Drawing.Point(542, 370);
            this.channel4Chart.Margin = new System.Windows.Forms.Padding(2);
            this.channel4Chart.Name = "channel4Chart";
            this.channel4Chart.Padding = new System.Windows.Forms.Padding(5);
            this.channel4Chart.Size = new System.Drawing.Size(537, 364);
            this.channel4Chart.TabIndex = 3;
            // 
            // channel1Chart
            // 
            this.channel1Chart.Chartheader = "";
            this.channel1Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channel1Chart.Location = new System.Drawing.Point(2, 2);
            this.channel1Chart.Margin = new System.Windows.Forms.Padding(2);
            this.channel1Chart.Name = "channel1Chart";
            this.channel1Chart.Padding = new System.Windows.Forms.Padding(5);
            this.channel1Chart.Size = new System.Drawing.Size(536, 364);
            this.channel1Chart.TabIndex = 0;
            // 
            // channel3Chart
            // 
            this.channel3Chart.Chartheader = "";
            this.channel3Chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.channel3Chart.Location = new System.Drawing.Point(2, 370);
            this.channel3Chart.Margin = new System.Windows.Forms.Padding(2);
            this.channel3Chart.Name = "channel3Chart";
            this.channel3Chart.Padding = new System.Windows.Forms.Padding(5);
            this.channel3Chart.Size = new System.Drawing.Size(536, 364);
            this.channel3Chart.TabIndex = 2;
            // 
            // TimeofusePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(950, 650);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "TimeofusePanel";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assignment;
            this.Size = new System.Drawing.Size(1081, 738);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
