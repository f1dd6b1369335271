using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Common
{
    /// <summary>
    /// Base of the DTM common panels: links its parameter controls to the device parameters through its presenter,
    /// shows the values and the online state the presenter sends, and follows the modification and test modes
    /// </summary>
    public class DtmCommonPanel : GUILibraryInterfaces.FunctionalPanel.FunctionalPanel
    {
        protected bool isOnline;

        protected bool testModeActive;

        protected bool isTooltipNeeded;

        protected bool showParameterAlways;

        /// <summary>
        /// Whether BuildLayout has run and DestroyLayout not since
        /// </summary>
        protected bool layoutBuilt;

        protected new DtmCommonPresenter hmiPresenter
        {
            get { return base.hmiPresenter as DtmCommonPresenter; }
            set { base.hmiPresenter = value; }
        }

        /// <summary>
        /// The parameter controls of the panel, its child controls included but those of a child DtmCommonPanel, which links its own
        /// </summary>
        public IEnumerable<DtmParameterUserControl> SketchviewControls
        {
            get { return GetParameterControls(Controls); }
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            return hmiPresenter ?? (hmiPresenter = new DtmCommonPresenter(id, this));
        }

        /// <summary>
        /// Links the parameter controls to their parameters: the presenter then sends their values
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            LinkControls(hmiPresenter, SketchviewControls, ParameterValueEdited);
            layoutBuilt = true;
        }

        /// <summary>
        /// Links the parameter controls (of a panel or a dialog box) to their parameters through the presenter, which then
        /// sends their values; an edited value is handed to the given handler
        /// </summary>
        internal static void LinkControls(DtmCommonPresenter presenter, IEnumerable<DtmParameterUserControl> controls, System.EventHandler valueEdited)
        {
            var controlsInfo = new Dictionary<string, ParameterControlInfo>();
            foreach (DtmParameterUserControl control in controls.Where(control => !string.IsNullOrEmpty(control.LinkedParameterFullPath)))
            {
                controlsInfo[control.Name] = new ParameterControlInfo
                {
                    Id = control.Name,
                    ParameterCode = control.LinkedParameterName,
                    FullPath = control.LinkedParameterFullPath,
                    ValueControlType = control.ValueControlType,
                    Value = control.Value,
                    ValueControlVisible = control.Visible
                };
                control.ValueEdited -= valueEdited;
                control.ValueEdited += valueEdited;
            }

            if (presenter != null)
                presenter.SendPerformActionRequest(MessageIds.PerformAction.Initialize, controlsInfo);
        }

        public override void DestroyLayout()
        {
            // A child DtmCommonPanel's too: one the panel drops without its DestroyLayout (015 AvatarInfoViewPanel's VIM panel) makes
            // its controls anew on its next BuildLayout
            foreach (DtmParameterUserControl control in GetParameterControls(Controls, true).ToList())
            {
                control.ValueEdited -= ParameterValueEdited;
                // A control the panel created for its layout (CreatedDynamically) is created anew by its next BuildLayout
                if (control.CreatedDynamically)
                {
                    control.Parent.Controls.Remove(control);
                    control.Dispose();
                }
            }
            if (hmiPresenter != null)
                hmiPresenter.SendPerformActionRequest(MessageIds.PerformAction.UnregisterLinker, null);
            layoutBuilt = false;
            base.DestroyLayout();
        }

        /// <summary>
        /// Writes the value the user edited to the control's parameter, then shows the parameter's value as its presenter last sent
        /// it: a value refused (out of its range) gives way to the value shown before, a value taken to the one the parameter holds
        /// (016 PumpAvatarInfoPresenter writes D1083 1 for 0 while D1072 is 0; the parameter holding 1 already, nothing is sent)
        /// </summary>
        private void ParameterValueEdited(object sender, System.EventArgs e)
        {
            WriteEditedValue(hmiPresenter, (DtmParameterUserControl)sender);
        }

        internal static void WriteEditedValue(DtmCommonPresenter presenter, DtmParameterUserControl control)
        {
            if (presenter == null)
                return;
            presenter.SendPerformActionRequest(MessageIds.PerformAction.WriteEditModeValue,
                new ParameterControlInfo { Id = control.Name, ParameterCode = control.LinkedParameterName, FullPath = control.LinkedParameterFullPath, Value = control.Value, Unit = control.Unit });
            control.RestoreShownValue();
        }

        /// <summary>
        /// Receives a value from the presenter
        /// </summary>
        public virtual void SetInfo(string infoId, object newValue)
        {
            if (MessageIds.Event.SetControlValue.Equals(infoId) && newValue is ParameterControlInfo)
                SetControlValue((ParameterControlInfo)newValue);
            else if (MessageIds.Event.IsOnline.Equals(infoId) && newValue is bool)
                SynchronizedStateChanged((bool)newValue);
        }

        /// <summary>
        /// Shows the value of a parameter in the controls linked to it
        /// </summary>
        public virtual void SetControlValue(ParameterControlInfo controlInfo)
        {
            if (controlInfo == null)
                return;

            // The label and unit are measured as they change: on the window's thread only (the presenter sends from another)
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetControlValue(controlInfo)));
                return;
            }

            ShowControlValue(SketchviewControls, controlInfo);
        }

        /// <summary>
        /// Shows the value of a parameter in the controls linked to it, among the given controls
        /// </summary>
        internal static void ShowControlValue(IEnumerable<DtmParameterUserControl> controls, ParameterControlInfo controlInfo)
        {
            foreach (DtmParameterUserControl control in controls)
            {
                if (control.Name == controlInfo.Id
                    || (!string.IsNullOrEmpty(controlInfo.FullPath) && controlInfo.FullPath == control.LinkedParameterFullPath))
                {
                    control.LabelText = controlInfo.LongLabel ?? control.LabelText;
                    control.Unit = controlInfo.Unit ?? control.Unit;
                    control.EnumItems = controlInfo.EnumItems ?? control.EnumItems;
                    control.Value = controlInfo.Value;
                }
            }
        }

        /// <summary>
        /// The DTM went online (connected to the device) or offline
        /// </summary>
        public virtual void SynchronizedStateChanged(bool online)
        {
            isOnline = online;
        }

        /// <summary>
        /// The device entered or left its test mode
        /// </summary>
        public virtual void SetTestModeValue(bool testModeValue)
        {
            testModeActive = testModeValue;
        }

        /// <summary>
        /// Gives the labels of the parameter controls one width, the width of the longest label text
        /// </summary>
        public virtual void SetControlLabelWidth()
        {
            var controls = SketchviewControls.ToList();
            if (controls.Count == 0)
                return;

            int width = controls.Max(control => TextRenderer.MeasureText(control.LabelText ?? string.Empty, control.Font).Width);
            foreach (DtmParameterUserControl control in controls)
                control.LabelWidth = width;
        }

        /// <summary>
        /// Reads an image file without keeping it locked
        /// </summary>
        public Image GetImageFromFile(string path)
        {
            Image image = null;
            if (File.Exists(path))
            {
                using (var stream = new MemoryStream(File.ReadAllBytes(path)))
                {
                    image = new Bitmap(Image.FromStream(stream));
                }
            }

            return image;
        }

        internal static IEnumerable<DtmParameterUserControl> GetParameterControls(Control.ControlCollection controls, bool ofChildPanels = false)
        {
            foreach (Control control in controls)
            {
                var parameterControl = control as DtmParameterUserControl;
                if (parameterControl != null)
                    yield return parameterControl;
                else if (ofChildPanels || !(control is DtmCommonPanel))
                    foreach (DtmParameterUserControl childControl in GetParameterControls(control.Controls, ofChildPanels))
                        yield return childControl;
            }
        }
    }
}
