/*
 * Builds the scope screen from a command strip on top and a split container below, whose left
 * panel stacks the channel, trigger, settings and capture widgets and whose right panel is filled
 * by the trace plot. Button clicks go to the controller's trace controller or to the controller
 * itself. The rate and duration drop-downs write the user's choice back through the HMI presenter.
 * ReloadData pulls everything again from the controller and the shared scope configuration, and
 * fills the rate and duration lists only once Presenter is set and returns sampling data. Most of
 * the remaining public methods hand menu commands straight to the controller.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.UIPresenter;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The scope screen: the commands of the acquisition and its state, the widgets choosing channels, trigger, parameters
    /// settings and capture data, the sampling rate and duration the device offers (asked of and handed to the scope's
    /// business presenter), and the traces. Its commands are handed on to the scope controller.
    /// </summary>
    public class ScopeView : UserControl, IScopeView
    {
        /// <summary>
        /// Source of the channel, trigger, settings and capture data read on every reload, and
        /// target of every command.
        /// </summary>
        private readonly ScopeController controller;
        /// <summary>
        /// Handed to each widget on reload; also holds the acquisition state shown in the command
        /// strip.
        /// </summary>
        private readonly IScopeConfiguration scopeConfiguration;
        private readonly SplitContainer split = new SplitContainer();
        private readonly FlowLayoutPanel commands = new FlowLayoutPanel();
        private readonly Button start = new Button { Text = "Start", AutoSize = true };
        /// <summary>
        /// Stop starts disabled; only ShowAcquisition enables it later.
        /// </summary>
        private readonly Button stop = new Button { Text = "Stop", AutoSize = true, Enabled = false };
        private readonly Label state = new Label { AutoSize = true, Padding = new Padding(6) };
        private readonly Label scopeType = new Label { AutoSize = true, Padding = new Padding(6) };
        /// <summary>
        /// DropDownList allows only the offered values; its items are RateDuration objects put
        /// there by ShowChoices.
        /// </summary>
        private readonly ComboBox rate = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private readonly ComboBox duration = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };

        public ScopeView(ScopeController controller, IScopeConfiguration scopeConfiguration)
        {
            this.controller = controller;
            this.scopeConfiguration = scopeConfiguration;
            Channels = new ChannelView { Dock = DockStyle.Top, Height = 190 };
            Trigger = new TriggerView { Dock = DockStyle.Top, Height = 210 };
            // Settings and Capture start hidden: ToggleWidget shows Settings, and ReloadData shows
            // Capture only when the controller supports capture.
            Settings = new SettingsView { Dock = DockStyle.Top, Height = 120, Visible = false };
            Capture = new CaptureView { Dock = DockStyle.Top, Height = 120, Visible = false };
            Traces = new TraceView { Dock = DockStyle.Fill };

            start.Click += delegate { controller.TraceController.StartDataAcquisition(); };
            stop.Click += delegate { controller.TraceController.StopDataAcquisition(); };
            Button force = new Button { Text = "Force trigger", AutoSize = true };
            force.Click += delegate { controller.TraceController.ForceTrigger(); };
            Button clear = new Button { Text = "Delete traces", AutoSize = true };
            clear.Click += delegate { controller.DeleteAllTraces(); };
            commands.Dock = DockStyle.Top;
            commands.Height = 34;
            // SelectionChangeCommitted fires only on a user's choice, not when ShowChoices sets
            // SelectedItem in code, so a reload does not write its own values back to the
            // presenter.
            rate.SelectionChangeCommitted += delegate { Presenter.SetInfo("Rate", ((RateDuration)rate.SelectedItem).Value); };
            duration.SelectionChangeCommitted += delegate { Presenter.SetInfo("Duration", ((RateDuration)duration.SelectedItem).Value); };
            commands.Controls.AddRange(new Control[] { start, stop, force, clear, new Label { Text = "Rate", AutoSize = true, Padding = new Padding(6) }, rate,
                new Label { Text = "Duration", AutoSize = true, Padding = new Padding(6) }, duration, scopeType, state });

            split.Dock = DockStyle.Fill;
            // Keeps the widget column at its width when the view is resized, so the traces take
            // all of the change.
            split.FixedPanel = FixedPanel.Panel1;
            split.Panel1.AutoScroll = true;
            // Top-docked controls are laid out starting from the last one added, so this reversed
            // order puts Channels at the top, then Trigger, Settings and Capture.
            split.Panel1.Controls.AddRange(new Control[] { Capture, Settings, Trigger, Channels });
            split.Panel2.Controls.Add(Traces);
            // The split is added before the command strip so that the strip is docked first and
            // claims the top, and the split fills what is left.
            Controls.Add(split);
            Controls.Add(commands);
            Size = new Size(880, 560);
            // Set after the size, so the 320-pixel column fits inside the 880-pixel width.
            split.SplitterDistance = 320;
        }

        /// <summary>The HMI presenter of the scope panel, through which the view asks the business presenter.</summary>
        public HMIPresenter Presenter { get; set; }

        public ChannelView Channels { get; private set; }

        public TriggerView Trigger { get; private set; }

        public SettingsView Settings { get; private set; }

        public CaptureView Capture { get; private set; }

        public TraceView Traces { get; private set; }

        /// <summary>Whether the acquisition may be started or stopped now, and the state it is in.</summary>
        public void ShowAcquisition(bool? startEnable, bool? stopEnable, string status)
        {
            // A null argument leaves that part unchanged, e.g. ShowAcquisition(null, null,
            // "Running") updates only the status text and keeps both buttons as they are.
            if (startEnable.HasValue)
            {
                start.Enabled = startEnable.Value;
            }
            if (stopEnable.HasValue)
            {
                stop.Enabled = stopEnable.Value;
            }
            if (status != null)
            {
                state.Text = status;
            }
        }

        public void ToggleWidget(WidgetType widgetType, bool show)
        {
            // Widget types GetWidget does not map, such as capture, give null and are ignored.
            Control widget = GetWidget<Control>(widgetType);
            if (widget != null)
            {
                widget.Visible = show;
            }
        }

        public void ShowTraceFull(bool show)
        {
            // True collapses the widget column so the traces take the whole split.
            split.Panel1Collapsed = show;
        }

        /// <summary>
        /// Maps Channel, Trigger and Setting to their widgets; any other type, or a T the widget is
        /// not, gives default(T) (null for reference types) instead of a cast exception.
        /// </summary>
        public T GetWidget<T>(WidgetType widgetType)
        {
            object widget = null;
            switch (widgetType)
            {
                case WidgetType.Channel:
                    widget = Channels;
                    break;
                case WidgetType.Trigger:
                    widget = Trigger;
                    break;
                case WidgetType.Setting:
                    widget = Settings;
                    break;
            }
            return widget is T ? (T)widget : default(T);
        }

        public void ScopeTypeChanged(ScopeType scopeType)
        {
            // ReloadData then sets this label again from the controller and re-reads the whole
            // configuration.
            this.scopeType.Text = Label(scopeType);
            ReloadData();
        }

        /// <summary>Reads the scope's configuration again into every widget and the traces.</summary>
        public void ReloadData()
        {
            scopeType.Text = Label(controller.SelectedScopeType);
            Capture.Visible = controller.CaptureSupported;
            Channels.LoadData(controller.ChannelData, scopeConfiguration);
            Trigger.LoadData(controller.TriggerData, scopeConfiguration);
            Settings.LoadData(controller.SettingsData, scopeConfiguration, null);
            Capture.LoadData(controller.CaptureData, scopeConfiguration);
            Traces.LoadData(scopeConfiguration);
            // Without a presenter, or without a SamplingInfo answer, the rate and duration lists
            // keep their previous items.
            SamplingInfo sampling = Presenter != null ? Presenter.GetInfo("SamplingData") as SamplingInfo : null;
            if (sampling != null)
            {
                ShowChoices(rate, sampling.SupportedRates, Presenter.GetInfo("Rate"));
                ShowChoices(duration, sampling.SupportedDurations, Presenter.GetInfo("Duration"));
            }
            // Runs last, so the buttons and status reflect the configuration just loaded.
            ShowAcquisition(scopeConfiguration.Acquisition.StartEnable, scopeConfiguration.Acquisition.StopEnable, scopeConfiguration.Acquisition.Status);
        }

        /// <summary>The rates or durations the device offers, the one selected in the scope's configuration chosen.</summary>
        private static void ShowChoices(ComboBox choices, List<RateDuration> offered, object selected)
        {
            // Clearing first keeps repeated reloads from duplicating items; it also drops the old
            // selection.
            choices.Items.Clear();
            foreach (RateDuration choice in offered)
            {
                choices.Items.Add(choice);
                // Only a boxed double can match, compared exactly; a selected value of 1000.0
                // picks the offered choice whose Value is 1000.0, while no match or any other type
                // leaves nothing selected.
                if (selected is double && choice.Value == (double)selected)
                {
                    choices.SelectedItem = choice;
                }
            }
        }

        private static string Label(ScopeType type)
        {
            // Every type other than Fast is labelled as the slow scope.
            return type == ScopeType.Fast ? "Fast scope" : "Slow scope";
        }

        /// <summary>
        /// Width in pixels of the widget column, read and written as the splitter distance.
        /// </summary>
        public int SettingPanelWidth
        {
            get { return split.SplitterDistance; }
            set { split.SplitterDistance = value; }
        }

        public void ClearTraceHMI()
        {
            Traces.ClearDataPoints();
        }

        /// <summary>Asks the user for the comment of the traces shown and records it.</summary>
        public void AddTraceComment()
        {
            // The using block disposes the dialog and its controls; the typed text is read before
            // that, inside the block.
            using (Form dialog = new Form { Text = "Trace comment", Size = new Size(360, 120), StartPosition = FormStartPosition.CenterParent })
            {
                TextBox comment = new TextBox { Dock = DockStyle.Top };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(comment);
                dialog.Controls.Add(ok);
                // Enter confirms through the OK button; closing the dialog any other way records
                // no comment.
                dialog.AcceptButton = ok;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    controller.ChannelController.AddCommentTrace(comment.Text);
                }
            }
        }

        public void SaveCopyTraceImage()
        {
            controller.SaveTraceImage();
        }

        public void GetFftConfiguration()
        {
            controller.GetFftConfiguration();
        }

        public void OpenScopeConfiguration()
        {
            controller.OpenScopeConfiguration();
        }

        public void SaveScopeConfiguration()
        {
            controller.SaveScopeConfiguration();
        }

        public void ExportScopeTrace()
        {
            controller.ExportScopeTraces();
        }

        public void ImportScopeTrace()
        {
            controller.ImportScopeTraces();
        }

        public void SelectSlowScope()
        {
            controller.SelectSlowScope();
        }

        public void SelectFastScope()
        {
            controller.SelectFastScope();
        }
    }
}
