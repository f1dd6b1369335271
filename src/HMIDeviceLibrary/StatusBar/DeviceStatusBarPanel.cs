/*
 * Drives a WinForms status strip whose areas are configured from a nested dictionary fetched from
 * the presenter, keyed by area name and then by property name. BuildLayout fetches that dictionary
 * once and registers each area's control in statusBarItems before applying its initial properties.
 * Later UpdateStatusBar calls look up the control by area, move to the UI thread if needed, and
 * dispatch on control type to the label or progress-bar updater. Unload clears the registry and
 * the init flag so the next BuildLayout rebuilds everything. BuildLayout relies on hmiPresenter
 * having been created through CreateHMIPresenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.StatusBar
{
    public class DeviceStatusBarPanel : FunctionalPanel
    {
        #region Fields
        /// <summary>
        /// Area keys: each must exist in the outer dictionary from the presenter, and
        /// StatusBarInfo.Area values are matched against them at update time.
        /// </summary>
        private const string PARAM_DATA_SOURCE_AREA = "DataSource_Area";
        private const string PARAM_DATA_SET_STATE_AREA = "DataSetState_Area";
        private const string PARAM_PROGRESS_ACTION_AREA = "ProgressAction_Area";
        private const string PARAM_CURRENT_OPERATION_AREA = "CurrentOperation_Area";
        private const string PARAM_DEVICE_STATUS_AREA = "DeviceStatus_Area";
        private const string PARAM_WARNING_MESSAGE_AREA = "WarningMessage_Area";
        private const string PARAM_CONNEXION_STATE_AREA = "ConnexionState_Area";
        private const string PARAM_DIRECT_MODE_AREA = "DirectMode_Area";
        private const string PARAM_INSTANCE_DATASET_STATE_AREA = "InstanceDatasetState_Area";
        private const string PARAM_COMM_IN_PROGRESS_AREA = "CommInProgress_Area";

        /// <summary>
        /// Property keys, compared against StatusBarInfo.PropertyName in the two switch statements
        /// below.
        /// </summary>
        private const string ATB_LABEL_TEXT_PROPERTY = "label.Text";
        private const string ATB_LABEL_FONT_COLOR_PROPERTY = "label.Font.Color";
        private const string ATB_ICON_PATH_PROPERTY = "icon.Path";
        private const string ATB_TOOLTIP_TEXT_PROPERTY = "tooltip.Text";
        private const string ATB_PROGRESS_BAR_MIN_PROPERTY = "progressBar.Min";
        private const string ATB_PROGRESS_BAR_MAX_PROPERTY = "progressBar.Max";
        private const string ATB_PROGRESS_BAR_VALUE_PROPERTY = "progressBar.Value";
        private const string ATB_PROGRESS_BAR_STEP_PROPERTY = "progressBar.Step";
        private const string ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY = "progressBar.UseRollingMode";

        /// <summary>
        /// ConvertStringToColor uses the parts only when the split yields exactly this many.
        /// </summary>
        private const int ARGS_COLOR_COUNT = 3;

        /// <summary>
        /// Maps area key to its control; filled only by the two Initialize methods, so updates for
        /// an unregistered area are dropped.
        /// </summary>
        private readonly Dictionary<string, ToolStripItem>
            statusBarItems = new Dictionary<string, ToolStripItem>();

        private StatusBarHMIPresenter hmiPresenter;

        /// <summary>
        /// Outer key is the area name, inner key the property name, for example DataSource_Area
        /// then label.Text.
        /// </summary>
        private Dictionary<string, Dictionary<string, StatusBarInfo>> statusBarInfoList;
        /// <summary>
        /// Makes BuildLayout initialise the strip once; only Unload resets it.
        /// </summary>
        private bool isStatusPanelInitialized;
        public const string ModifiedParameterDialogId = "ModifiedParameterDialog";

        private IContainer components;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel dataSourceArea;
        private ToolStripStatusLabel dataSetStateArea;
        private ToolStripProgressBar progressBarArea;
        private ToolStripStatusLabel currentOperationArea;
        private ToolStripStatusLabel deviceStatusArea;
        private ToolStripStatusLabel warningMessageArea;
        private ToolStripStatusLabel connexionStateArea;
        /// <summary>
        /// Placeholder shown in the progress bar's slot whenever the bar is hidden.
        /// </summary>
        private ToolStripStatusLabel emptyProgressArea;
        private ToolStripStatusLabel directMode;
        private ToolStripStatusLabel instanceDatasetState;
        private ToolStripStatusLabel commInProgress;
        private ToolStripStatusLabel dummy;

        #endregion
        #region Constructor
        public DeviceStatusBarPanel()
        {
            InitializeComponent();
        }

        #endregion
        #region Presentation
        /// <summary>
        /// Build the layout of the panel
        /// </summary>
        /// <param name="context">Panel context</param>
        public override void BuildLayout(string context)
        {
            // The base layout runs on every call; only the strip setup below is guarded.
            base.BuildLayout(context);

            if (isStatusPanelInitialized == false)
            {
                // Recuperate the list of ToolStrips elements of the status bar panel
                statusBarInfoList = hmiPresenter.GetStatusBarInfoList();

                // Trace.Fail only reports through trace listeners and does not stop execution, so
                // InitializeStatusStrip still runs and throws.
                if (statusBarInfoList == null)
                {
                    // display error message box
                    System.Diagnostics.Trace.Fail("Status Bar Info List is null");
                }

                InitializeStatusStrip();

                // Reached only after every area registered without an exception.
                isStatusPanelInitialized = true;
            }
        }

        /// <summary>
        /// Return the Design HMI presenter
        /// </summary>
        /// <param name="id" />
        /// <returns/>
        public override
        HMIPresenter CreateHMIPresenter(string id)
        {
            // Created lazily once; later calls return the same instance whatever id they pass,
            // e.g. a call with "B" after "A" still returns the presenter built with "A".
            return hmiPresenter ?? (hmiPresenter = new StatusBarHMIPresenter(id, this));
        }

        public override void Unload()
        {
            // Both resets are needed: without clearing, the next BuildLayout would call
            // Dictionary.Add with keys already present and get an ArgumentException.
            isStatusPanelInitialized = false;
            statusBarItems.Clear();
            base.Unload();
        }

        private void InitializeStatusStrip()
        {
            // Checked again here so the failure surfaces as an exception even after the trace
            // report.
            if (statusBarInfoList == null)
            {
                // Force exception generation
                throw new NullReferenceException("statusBarInfoList is null");
            }

            //Connexion state area
            InitializeIconLabelTool(
                PARAM_CONNEXION_STATE_AREA,
                statusBarInfoList[PARAM_CONNEXION_STATE_AREA],
                connexionStateArea);
            // Every one of the ten area keys must be present; a missing key makes the indexer
            // throw KeyNotFoundException.
            InitializeIconLabelTool(
                PARAM_COMM_IN_PROGRESS_AREA,
                statusBarInfoList[PARAM_COMM_IN_PROGRESS_AREA],
                commInProgress);

            // Source area
            InitializeIconLabelTool(
                PARAM_DATA_SOURCE_AREA,
                statusBarInfoList[PARAM_DATA_SOURCE_AREA],
                dataSourceArea);

            // Instance dataset state area
            InitializeIconLabelTool(
                PARAM_INSTANCE_DATASET_STATE_AREA,
                statusBarInfoList[PARAM_INSTANCE_DATASET_STATE_AREA],
                instanceDatasetState);

            // Dataset State area
            InitializeIconLabelTool(
                PARAM_DATA_SET_STATE_AREA,
                statusBarInfoList[PARAM_DATA_SET_STATE_AREA],
                dataSetStateArea);

            // DirectMode area
            InitializeIconLabelTool(
                PARAM_DIRECT_MODE_AREA,
                statusBarInfoList[PARAM_DIRECT_MODE_AREA],
                directMode);

            // Device Status area
            InitializeIconLabelTool(
                PARAM_DEVICE_STATUS_AREA,
                statusBarInfoList[PARAM_DEVICE_STATUS_AREA],
                deviceStatusArea);

            // Current Operation area
            InitializeIconLabelTool(
                PARAM_CURRENT_OPERATION_AREA,
                statusBarInfoList[PARAM_CURRENT_OPERATION_AREA],
                currentOperationArea);

            // Progress area
            InitializeProgressBarTool(
                PARAM_PROGRESS_ACTION_AREA,
                statusBarInfoList[PARAM_PROGRESS_ACTION_AREA],
                progressBarArea);
            
            // Warning Message area
            InitializeIconLabelTool(
                PARAM_WARNING_MESSAGE_AREA,
                statusBarInfoList[PARAM_WARNING_MESSAGE_AREA],
                warningMessageArea);
        }
        
        #region UpdateToolStrip
        /// <summary>
        /// Initialize an icon or label type tool with a dictionary of element properties.
        /// </summary>
        /// <param name="areaName">Name of the icon or label tool</param>
        /// <param name="statusBarInfo">List of tool element properties</param>
        /// <param name="toolStripLabel">Instance of the tool</param>
        private void InitializeIconLabelTool(
            string areaName,
            Dictionary<string, StatusBarInfo> statusBarInfo,
            ToolStripLabel toolStripLabel)
        {
            // Registration comes first, so the area receives later updates; properties absent from
            // the dictionary keep their designer values.
            statusBarItems.Add(areaName, toolStripLabel);
            if (statusBarInfo.ContainsKey(ATB_LABEL_TEXT_PROPERTY))
            {
                UpdateToolIconLabel(statusBarInfo[ATB_LABEL_TEXT_PROPERTY], toolStripLabel);
            }
            if (statusBarInfo.ContainsKey(ATB_LABEL_FONT_COLOR_PROPERTY))
            {
                UpdateToolIconLabel(statusBarInfo[ATB_LABEL_FONT_COLOR_PROPERTY], toolStripLabel);
            }
            if (statusBarInfo.ContainsKey(ATB_TOOLTIP_TEXT_PROPERTY))
            {
                UpdateToolIconLabel(statusBarInfo[ATB_TOOLTIP_TEXT_PROPERTY], toolStripLabel);
            }
            if (statusBarInfo.ContainsKey(ATB_ICON_PATH_PROPERTY))
            {
                UpdateToolIconLabel(statusBarInfo[ATB_ICON_PATH_PROPERTY], toolStripLabel);
            }
        }

        /// <summary>
        /// Initialize Area with a progress bar
        /// </summary>
        /// <param name="areaName">Name of the progress bar tool</param>
        /// <param name="statusBarInfo">List of tool element properties</param>
        /// <param name="toolStripProgressBar">Instance of the control</param>
        private void InitializeProgressBarTool(
            string areaName,
            Dictionary<string, StatusBarInfo> statusBarInfo,
            ToolStripProgressBar toolStripProgressBar)
        {
            // Maximum and Minimum are applied before Value, so Value is set against the configured
            // range; ProgressBar rejects a Value outside Minimum..Maximum with
            // ArgumentOutOfRangeException.
            statusBarItems.Add(areaName, toolStripProgressBar);
            if (statusBarInfo.ContainsKey(ATB_PROGRESS_BAR_MAX_PROPERTY))
            {
                UpdateToolProgressBar(
                    statusBarInfo[ATB_PROGRESS_BAR_MAX_PROPERTY], toolStripProgressBar);
            }
            if (statusBarInfo.ContainsKey(ATB_PROGRESS_BAR_MIN_PROPERTY))
            {
                UpdateToolProgressBar(
                    statusBarInfo[ATB_PROGRESS_BAR_MIN_PROPERTY], toolStripProgressBar);
            }
            if (statusBarInfo.ContainsKey(ATB_PROGRESS_BAR_VALUE_PROPERTY))
            {
                UpdateToolProgressBar(
                    statusBarInfo[ATB_PROGRESS_BAR_VALUE_PROPERTY], toolStripProgressBar);
            }
            if (statusBarInfo.ContainsKey(ATB_PROGRESS_BAR_STEP_PROPERTY))
            {
                UpdateToolProgressBar(
                    statusBarInfo[ATB_PROGRESS_BAR_STEP_PROPERTY], toolStripProgressBar);
            }
            if (statusBarInfo.ContainsKey(ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY))
            {
                UpdateToolProgressBar(
                    statusBarInfo[ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY], toolStripProgressBar);
            }
        }

        /// <summary>
        /// Update a tool of the statusBar (ToolStripLabel(label, icone), ToolStripProgressBar)
        /// </summary>
        /// <param name="statusBarInfo">Message describing the update</param>
        public void UpdateStatusBar(StatusBarInfo statusBarInfo)
        {
            // Off the UI thread with a live handle, the call is queued and this returns
            // immediately; with no handle yet, it runs on the calling thread.
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() => UpdateStatusBar(statusBarInfo)));
            }
            else
            {
                // Before BuildLayout, or after Unload, the registry is empty and every update is
                // ignored.
                if (statusBarItems.ContainsKey(statusBarInfo.Area))
                {
                    // ToolStripStatusLabel derives from ToolStripLabel, so every label area takes
                    // this branch.
                    if (statusBarItems[statusBarInfo.Area] is ToolStripLabel)
                    {
                        UpdateToolIconLabel(statusBarInfo, statusBarItems[statusBarInfo.Area] as ToolStripLabel);
                    }
                    else if (statusBarItems[statusBarInfo.Area] is ToolStripProgressBar)
                    {
                        UpdateToolProgressBar(statusBarInfo, statusBarItems[statusBarInfo.Area] as ToolStripProgressBar);
                    }
                }
            }
        }

        private void UpdateToolIconLabel(StatusBarInfo statusBarInfo, ToolStripLabel iconLabel)
        {
            // Unknown property names fall to default and change nothing.
            switch (statusBarInfo.PropertyName)
            {
                case ATB_LABEL_TEXT_PROPERTY:
                    // Value must be non-null here and in the other cases, or ToString throws
                    // NullReferenceException.
                    iconLabel.Text = statusBarInfo.Value.ToString();
                    break;
                case ATB_LABEL_FONT_COLOR_PROPERTY:
                    // For example "255,0,0" yields red.
                    iconLabel.ForeColor = ConvertStringToColor(statusBarInfo.Value.ToString());
                    break;
                case ATB_ICON_PATH_PROPERTY:
                    {
                        var propertyValue = statusBarInfo.Value.ToString();
                        // A missing or unreadable file yields null, which clears any current icon.
                        iconLabel.Image = ImageFromFile(propertyValue);
                    }
                    break;
                case ATB_TOOLTIP_TEXT_PROPERTY:
                    {
                        var propertyValue = statusBarInfo.Value.ToString();
                        // Whitespace-only text such as "   " becomes empty, so no blank tooltip is
                        // shown.
                        if (propertyValue.Trim().Length == 0)
                        {
                            propertyValue = string.Empty;
                        }

                        iconLabel.ToolTipText = propertyValue;
                    }
                    break;
                default:
                    break;
            }
        }

        private void UpdateToolProgressBar(StatusBarInfo statusBarInfo, ToolStripProgressBar progressBar)
        {
            switch (statusBarInfo.PropertyName)
            {
                case ATB_PROGRESS_BAR_MAX_PROPERTY:
                    // These are unboxing casts: Value must be a boxed Int16, and a boxed int
                    // throws InvalidCastException.
                    progressBar.Maximum = (Int16)statusBarInfo.Value;
                    break;
                case ATB_PROGRESS_BAR_MIN_PROPERTY:
                    progressBar.Minimum = (Int16)statusBarInfo.Value;
                    break;
                case ATB_PROGRESS_BAR_VALUE_PROPERTY:
                    progressBar.Value = (Int16)statusBarInfo.Value;
                    break;
                case ATB_PROGRESS_BAR_STEP_PROPERTY:
                    progressBar.Step = (Int16)statusBarInfo.Value;
                    break;
                case ATB_PROGRESS_BAR_ROLLING_MODE_PROPERTY:
                    // true gives Marquee and false gives Blocks, replacing the designer's
                    // Continuous style.
                    var val = ((bool)statusBarInfo.Value) ?
                        ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
                    progressBar.Style = val;
                    break;
                default:
                    break;
            }

            // Apply Layout modification
            statusStrip.SuspendLayout();

            // Check if the progress bar value is not null
            if ((progressBar.Value <= progressBar.Minimum)
                &&
                (progressBar.Style == ProgressBarStyle.Blocks))
            {
                // Hide progress bar an show empty space
                progressBar.Visible = false;
                // The bar hides only when Value is at or below Minimum and the style is Blocks.
                // For example, Min 0, Value 0 and Blocks shows the placeholder instead; Marquee or
                // Continuous keeps the bar visible.
                emptyProgressArea.Visible = true;
            }
            else
            {
                // Show progress bar and Hide empty space
                emptyProgressArea.Visible = false;
                progressBar.Visible = true;
            }

            // Flush Layout modification
            statusStrip.ResumeLayout();
        }

        /// <summary>
        /// Convert a string rgb format to a color
        /// </summary>
        /// <param name="stringRGBColor">rgb string with format "RRR,GGG,BBB"</param>
        /// <returns>Converted color</returns>
        private Color ConvertStringToColor(string stringRGBColor)
        {
            // Defaults give black when the split does not yield exactly three parts, e.g.
            // "255,128".
            var r = 0;
            var g = 0;
            var b = 0;

            var colorList = stringRGBColor.Split(',');
            if (colorList.Length == ARGS_COLOR_COUNT)
            {
                // int.Parse throws FormatException on a non-numeric part, and Color.FromArgb
                // throws ArgumentException for a value outside 0 to 255.
                r = int.Parse(colorList[0]);
                g = int.Parse(colorList[1]);
                b = int.Parse(colorList[2]);
            }

            return Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Opens an image and builds a copy independing on the file lock.
        /// </summary>
        /// <param name="filename">The image file path.</param>
        /// <returns>Image instance representing the image file.</returns>
        private Image ImageFromFile(string filename)
        {
            // Returns null when the file is absent or cannot be decoded; Image.FromFile signals an
            // unsupported format with OutOfMemoryException.
            Image loadedImage = null;
            if (File.Exists(filename))
            {
                try
                {
                    loadedImage = Image.FromFile(filename);
                }
                catch (OutOfMemoryException)
                {
                    // Ignore images that Image class cannot read.
                }
            }

            return loadedImage;
        }
        #endregion UpdateToolStrip

        private void dataSetStateArea_DoubleClick(object sender, EventArgs e)
        {
            // Wired in InitializeComponent, which also sets DoubleClickEnabled on this label.
            hmiPresenter.GetListOfModifiedParameters();
        }

        #endregion
        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The AddRange order fixes the left-to-right order of the areas. ApplyResources loads each
        /// control's remaining settings from the resource file, and warningMessageArea's Spring
        /// makes it take the leftover width.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceStatusBarPanel));
            this.statusStrip = new StatusStrip();
            this.connexionStateArea = new ToolStripStatusLabel();
            this.commInProgress = new ToolStripStatusLabel();
            this.dataSourceArea = new ToolStripStatusLabel();
            this.instanceDatasetState = new ToolStripStatusLabel();
            this.dataSetStateArea = new ToolStripStatusLabel();
            this.directMode = new ToolStripStatusLabel();
            this.deviceStatusArea = new ToolStripStatusLabel();
            this.currentOperationArea = new ToolStripStatusLabel();
            this.emptyProgressArea = new ToolStripStatusLabel();
            this.progressBarArea = new ToolStripProgressBar();
            this.warningMessageArea = new ToolStripStatusLabel();
            this.dummy = new ToolStripStatusLabel();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
                this.connexionStateArea,
                this.commInProgress,
                this.dataSourceArea,
                this.instanceDatasetState,
                this.dataSetStateArea,
                this.directMode,
                this.deviceStatusArea,
                this.currentOperationArea,
                this.emptyProgressArea,
                this.progressBarArea,
                this.warningMessageArea,
                this.dummy});
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.ShowItemToolTips = true;
            this.statusStrip.Stretch = false;
            // 
            // connexionStateArea
            // 
            resources.ApplyResources(this.connexionStateArea, "connexionStateArea");
            this.connexionStateArea.AutoToolTip = true;
            this.connexionStateArea.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.connexionStateArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.connexionStateArea.Margin = new Padding(0, 1, 0, 1);
            this.connexionStateArea.Name = "connexionStateArea";
            // 
            // commInProgress
            // 
            resources.ApplyResources(this.commInProgress, "commInProgress");
            this.commInProgress.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.commInProgress.BorderStyle = Border3DStyle.RaisedOuter;
            this.commInProgress.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.commInProgress.Margin = new Padding(0, 1, 0, 1);
            this.commInProgress.Name = "commInProgress";
            // 
            // dataSourceArea
            // 
            resources.ApplyResources(this.dataSourceArea, "dataSourceArea");
            this.dataSourceArea.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.dataSourceArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.dataSourceArea.Margin = new Padding(0, 1, 0, 1);
            this.dataSourceArea.Name = "dataSourceArea";
            // 
            // instanceDatasetState
            // 
            resources.ApplyResources(this.instanceDatasetState, "instanceDatasetState");
            this.instanceDatasetState.BackColor = SystemColors.Control;
            this.instanceDatasetState.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.instanceDatasetState.BorderStyle = Border3DStyle.RaisedOuter;
            this.instanceDatasetState.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.instanceDatasetState.Margin = new Padding(0, 1, 0, 1);
            this.instanceDatasetState.Name = "instanceDatasetState";
            // 
            // dataSetStateArea
            // 
            resources.ApplyResources(this.dataSetStateArea, "dataSetStateArea");
            this.dataSetStateArea.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.dataSetStateArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.dataSetStateArea.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.dataSetStateArea.DoubleClickEnabled = true;
            this.dataSetStateArea.Margin = new Padding(0, 1, 0, 1);
            this.dataSetStateArea.Name = "dataSetStateArea";
            this.dataSetStateArea.DoubleClick += new EventHandler(this.dataSetStateArea_DoubleClick);
            // 
            // directMode
            // 
            resources.ApplyResources(this.directMode, "directMode");
            this.directMode.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.directMode.BorderStyle = Border3DStyle.RaisedOuter;
            this.directMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.directMode.Margin = new Padding(0, 1, 0, 1);
            this.directMode.Name = "directMode";
            // 
            // deviceStatusArea
            // 
            resources.ApplyResources(this.deviceStatusArea, "deviceStatusArea");
            this.deviceStatusArea.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.deviceStatusArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.deviceStatusArea.Margin = new Padding(0, 1, 0, 1);
            this.deviceStatusArea.Name = "deviceStatusArea";
            this.deviceStatusArea.Overflow = ToolStripItemOverflow.Never;
            // 
            // currentOperationArea
            // 
            resources.ApplyResources(this.currentOperationArea, "currentOperationArea");
            this.currentOperationArea.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.currentOperationArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.currentOperationArea.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.currentOperationArea.Margin = new Padding(0, 1, 0, 1);
            this.currentOperationArea.Name = "currentOperationArea";
            this.currentOperationArea.Overflow = ToolStripItemOverflow.Never;
            // 
            // emptyProgressArea
            // 
            resources.ApplyResources(this.emptyProgressArea, "emptyProgressArea");
            this.emptyProgressArea.Margin = new Padding(0, 1, 0, 1);
            this.emptyProgressArea.Name = "emptyProgressArea";
            // 
            // progressBarArea
            // 
            this.progressBarArea.Margin = new Padding(1, 4, 1, 4);
            this.progressBarArea.Name = "progressBarArea";
            resources.ApplyResources(this.progressBarArea, "progressBarArea");
            this.progressBarArea.Style = ProgressBarStyle.Continuous;
            // 
            // warningMessageArea
            // 
            resources.ApplyResources(this.warningMessageArea, "warningMessageArea");
            this.warningMessageArea.BorderSides = ToolStripStatusLabelBorderSides.Left;
            this.warningMessageArea.BorderStyle = Border3DStyle.RaisedOuter;
            this.warningMessageArea.Margin = new Padding(0, 1, 0, 1);
            this.warningMessageArea.Name = "warningMessageArea";
            this.warningMessageArea.Spring = true;
            // 
            // dummy
            // 
            resources.ApplyResources(this.dummy, "dummy");
            this.dummy.BorderSides = ToolStripStatusLabelBorderSides.Right;
            this.dummy.BorderStyle = Border3DStyle.RaisedOuter;
            this.dummy.Name = "dummy";
            // 
            // DeviceStatusBarPanel
            // 
            this.Controls.Add(this.statusStrip);
            this.ForeColor = Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this, "$this");
            this.Name = "DeviceStatusBarPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
