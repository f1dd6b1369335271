/*
 * Hosts the scope screen: once the kernel is set, it builds the scope view from the first scope
 * brick, joins each sub-view to its controller in both directions and loads the data.
 * SetConfiguration then picks the fast or slow scope, and ShowScopeEvent moves each scope event
 * onto the UI thread and turns its Id into a call on the view. Until the view exists,
 * configurations and events are ignored.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The panel of the scope screen (GUIViews "ScopeFastService" and "ScopeSlowService", whose configuration names the scope
    /// to select): it shows the scope view, sets its views on the controllers of the scope brick, and shows what the
    /// scope's business presenter tells.
    /// </summary>
    public class ScopePanel : FunctionalPanel
    {
        private ScopeView view;
        private IScopeConfiguration scopeConfiguration;

        public ScopePanel()
        {
            Size = new Size(880, 600);
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // Created once and reused; SetKernel gives the view this field's value as it stands,
            // so a presenter made after the view is built does not reach it.
            return hmiPresenter ?? (hmiPresenter = new ScopeHMIPresenter(id, this));
        }

        /// <summary>The DTM's kernel: the views are made for the controller of its scope brick.</summary>
        public override void SetKernel(IKernel kernel)
        {
            base.SetKernel(kernel);
            IList<ScopeGUIBrick> bricks = kernel.ElementsProvider.GetElements<ScopeGUIBrick>();
            // The view is built only once, from the first brick; with no brick or no controller
            // the panel stays empty until a later call finds one.
            if (view != null || bricks.Count == 0 || bricks[0].Controller == null)
            {
                return;
            }

            ScopeController controller = bricks[0].Controller;
            scopeConfiguration = bricks[0].ScopeConfiguration;
            view = new ScopeView(controller, bricks[0].ScopeConfiguration) { Dock = DockStyle.Fill, Presenter = hmiPresenter };
            // Each controller gets its sub-view and each sub-view its controller, before the view
            // joins the panel and loads its data.
            controller.View = view;
            controller.ChannelController.View = view.Channels;
            view.Channels.Presenter = controller.ChannelController;
            controller.TriggerController.View = view.Trigger;
            view.Trigger.Presenter = controller.TriggerController;
            controller.SettingsController.View = view.Settings;
            view.Settings.Presenter = controller.SettingsController;
            controller.CaptureDataController.View = view.Capture;
            view.Capture.Presenter = controller.CaptureDataController;
            controller.TraceController.View = view.Traces;
            view.Traces.Presenter = controller.TraceController;
            Controls.Add(view);
            view.ReloadData();
        }

        /// <summary>"Fast" or "Slow": the scope the function opening the screen selects.</summary>
        public override void SetConfiguration(string buffer)
        {
            base.SetConfiguration(buffer);
            if (view == null)
            {
                return;
            }
            // Any other buffer, null included, selects the slow scope.
            if (buffer == "Fast")
            {
                view.SelectFastScope();
            }
            else
            {
                view.SelectSlowScope();
            }
            view.ReloadData();
        }

        /// <summary>Shows an event of the scope (from any thread).</summary>
        public void ShowScopeEvent(string infoId, object value)
        {
            if (view == null)
            {
                return;
            }
            // A call from another thread is queued on the UI thread and returns at once; the
            // queued call passes this check and runs the switch.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => ShowScopeEvent(infoId, value)));
                return;
            }

            // trace is null when value is not a TraceControlInfo; UpdateTrace and SelectTrace need
            // one, while the remove events also accept a string.
            TraceControlInfo trace = value as TraceControlInfo;
            // Ids not listed here are ignored.
            switch (infoId)
            {
                case "ReloadData":
                    view.ReloadData();
                    break;
                case "ScopeTypeChanged":
                    // value must hold a ScopeType.
                    view.ScopeTypeChanged((ScopeType)value);
                    break;
                case "AddChannel":
                case "AddChannelTrace":
                    // After the trace is added the channel list is reread to show the new channel.
                    view.Traces.AddChannel(trace);
                    view.Channels.EditItem();
                    break;
                case "UpdateTrace":
                case "UpdateTraceData":
                    view.Traces.UpdateTraceData(trace.TraceId, trace.Data);
                    break;
                case "ClearDataPoints":
                    // A null, empty or non-string value calls the overload without argument; a
                    // non-empty string goes to the overload taking it.
                    if (string.IsNullOrEmpty(value as string))
                    {
                        view.Traces.ClearDataPoints();
                    }
                    else
                    {
                        view.Traces.ClearDataPoints((string)value);
                    }
                    break;
                case "RemoveChannel":
                case "RemoveChannelTrace":
                    if (trace != null)
                    {
                        view.Traces.RemoveChannel(trace);
                    }
                    else
                    {
                        view.Traces.RemoveChannel(value as string);
                    }
                    view.Channels.EditItem();
                    break;
                case "StartEnable":
                    // Each acquisition event sets one part of the display and passes null for the
                    // others; value must hold a bool for the two enable events.
                    view.ShowAcquisition((bool)value, null, null);
                    break;
                case "StopEnable":
                    view.ShowAcquisition(null, (bool)value, null);
                    break;
                case "AcquisitionStatus":
                    view.ShowAcquisition(null, null, value as string);
                    break;
                case "AutoScale":
                    view.Traces.AutoScale();
                    break;
                case "ClearTraceHMI":
                    view.ClearTraceHMI();
                    break;
                case "AddTraceComment":
                    view.AddTraceComment();
                    break;
                case "SelectTrace":
                    view.Channels.SelectTrace(trace.Path, trace.DeviceName, trace.TraceId);
                    break;
                case "ResetTraceAge":
                    // value is the channel Id: each link with that Id has its trace age reset, and
                    // nothing happens if none matches.
                    foreach (ChannelData channel in scopeConfiguration.ChannelLinkList.FindAll(c => c.Id == (string)value))
                    {
                        view.Traces.ResetTraceAge(channel);
                    }
                    break;
                case "UnSelectChannels":
                    view.Channels.UnSelectChannels();
                    break;
                case "SaveTraceImage":
                    TraceImage image = (TraceImage)value;
                    // The traces area is drawn at its current size into a bitmap, saved under the
                    // file name and format of value, then disposed.
                    using (Bitmap bitmap = new Bitmap(view.Traces.Width, view.Traces.Height))
                    {
                        view.Traces.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                        bitmap.Save(image.FileName, image.Format);
                    }
                    break;
            }
        }
    }
}
