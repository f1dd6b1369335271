namespace RENLAVO.FM
{
    /// <summary>
    /// Settings of a message dialog box shown by the functions manager (FunctionsManagerBrick.DisplayMessageDialogBox).
    /// </summary>
    public class MsgConf
    {
        public MsgIco iconType;
        public MsgStyle buttonsList;
        public MsgBt defaultResultButton;
        public string title;

        public MsgConf()
        {
        }

        public MsgConf(MsgIco iconType, MsgStyle buttonsList, MsgBt defaultResultButton, string title)
        {
            this.iconType = iconType;
            this.buttonsList = buttonsList;
            this.defaultResultButton = defaultResultButton;
            this.title = title;
        }
    }
}
