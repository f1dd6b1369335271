using GUILibraryInterfaces.BaseClassContainer;

namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// Base of the dialog boxes the HMI manager shows: a panel with a title, user data given when it opens and a result read when it closes
    /// </summary>
    public class PSDialogBoxGeneric : PanelContainer, IPSDialogBox
    {
        private object[] result = new object[1];

        /// <summary>
        /// The answer the dialog box's caller reads (one value, or more where the caller reads more, e.g. a file chosen).
        /// </summary>
        public object[] Result
        {
            get { return result; }
            protected set { result = value; }
        }

        public string Title { get; set; }

        public bool ShowTitleBar { get; set; }

        public PSDialogBoxGeneric()
        {
            ShowTitleBar = true;
        }

        /// <summary>
        /// Receives the data the dialog box is opened with
        /// </summary>
        public virtual void SetUserData(params object[] userData)
        {
        }

        /// <summary>
        /// True when the modifications made in the dialog box can be validated
        /// </summary>
        public virtual bool ValidateDialog()
        {
            return hmiPresenter == null || hmiPresenter.ValidateModification();
        }

        public void CloseDialogBox()
        {
            RequestToUnload();
        }
    }
}
