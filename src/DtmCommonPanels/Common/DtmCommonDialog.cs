using System.Collections.Generic;
using System.Windows.Forms;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Common
{
    /// <summary>
    /// Base of the DTM common dialog boxes: a dialog box talking to its business presenter through a DTM common presenter.
    /// Its parameter controls are linked to their parameters as a DTM common panel's are (on BuildLayout, once the dialog
    /// has named their parameters); its OK asks the business presenter to apply (its action "Apply"), Cancel writes back
    /// the values its edits replaced (each edit was written to the model at once), so the model is left as it was when the
    /// dialog opened (edits made outside the dialog stay).
    /// </summary>
    public class DtmCommonDialog : PSDialogBoxStandard
    {
        protected DtmCommonPresenter dtmCommonDialogPresenter;

        /// <summary>The value each parameter shows, by its path</summary>
        private readonly Dictionary<string, string> shownValues = new Dictionary<string, string>();

        /// <summary>The value each parameter the user edited showed before its first edit (its value when the dialog opened)</summary>
        private readonly Dictionary<string, string> openedValues = new Dictionary<string, string>();

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            if (dtmCommonDialogPresenter == null)
                hmiPresenter = dtmCommonDialogPresenter = new DtmCommonPresenter(id, this);
            return dtmCommonDialogPresenter;
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            DtmCommonPanel.LinkControls(dtmCommonDialogPresenter, DtmCommonPanel.GetParameterControls(Controls), ParameterValueEdited);
        }

        /// <summary>
        /// Receives a value from the presenter: a parameter's value shown in its controls
        /// </summary>
        public virtual void SetInfo(string infoId, object newValue)
        {
            if (MessageIds.Event.SetControlValue.Equals(infoId) && newValue is ParameterControlInfo)
            {
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                else
                {
                    var controlInfo = (ParameterControlInfo)newValue;
                    if (controlInfo.FullPath != null)
                        shownValues[controlInfo.FullPath] = controlInfo.Value;
                    DtmCommonPanel.ShowControlValue(DtmCommonPanel.GetParameterControls(Controls), controlInfo);
                }
            }
        }

        protected override void OnDialogBoxClosing(DialogBoxResult result)
        {
            if (result == DialogBoxResult.Ok && dtmCommonDialogPresenter != null)
                dtmCommonDialogPresenter.SendPerformActionRequest("Apply", null);
            else if (result == DialogBoxResult.Cancel && dtmCommonDialogPresenter != null)
            {
                // Written back as the edits were (not to the persisted value), so an edit undone is no longer one to apply
                foreach (KeyValuePair<string, string> opened in openedValues)
                    dtmCommonDialogPresenter.SendPerformActionRequest(MessageIds.PerformAction.WriteEditModeValue,
                        new ParameterControlInfo { FullPath = opened.Key, Value = opened.Value });
            }
            openedValues.Clear();
        }

        private void ParameterValueEdited(object sender, System.EventArgs e)
        {
            var control = (DtmParameterUserControl)sender;
            string shownValue;
            if (!openedValues.ContainsKey(control.LinkedParameterFullPath) && shownValues.TryGetValue(control.LinkedParameterFullPath, out shownValue))
                openedValues[control.LinkedParameterFullPath] = shownValue;
            DtmCommonPanel.WriteEditedValue(dtmCommonDialogPresenter, control);
        }
    }
}
