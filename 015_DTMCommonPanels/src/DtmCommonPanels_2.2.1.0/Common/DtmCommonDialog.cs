using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Common
{
    /// <summary>
    /// Base of the DTM common dialog boxes: a dialog box talking to its business presenter through a DTM common presenter
    /// </summary>
    public class DtmCommonDialog : PSDialogBoxGeneric
    {
        protected DtmCommonPresenter dtmCommonDialogPresenter;

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            if (dtmCommonDialogPresenter == null)
                hmiPresenter = dtmCommonDialogPresenter = new DtmCommonPresenter(id, this);
            return dtmCommonDialogPresenter;
        }
    }
}
