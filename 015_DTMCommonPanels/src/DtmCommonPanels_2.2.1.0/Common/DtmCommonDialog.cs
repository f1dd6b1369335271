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
    /// has named their parameters); its OK asks the business presenter to apply (its action "Apply"), Cancel closes it.
    /// </summary>
    public class DtmCommonDialog : PSDialogBoxStandard
    {
        protected DtmCommonPresenter dtmCommonDialogPresenter;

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
                    DtmCommonPanel.ShowControlValue(DtmCommonPanel.GetParameterControls(Controls), (ParameterControlInfo)newValue);
            }
        }

        protected override void OnDialogBoxClosing(DialogBoxResult result)
        {
            if (result == DialogBoxResult.Ok && dtmCommonDialogPresenter != null)
                dtmCommonDialogPresenter.SendPerformActionRequest("Apply", null);
        }

        private void ParameterValueEdited(object sender, System.EventArgs e)
        {
            DtmCommonPanel.WriteEditedValue(dtmCommonDialogPresenter, (DtmParameterUserControl)sender);
        }
    }
}
