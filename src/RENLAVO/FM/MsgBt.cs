namespace RENLAVO.FM
{
    /// <summary>
    /// Button of a message dialog box: the default button asked for and the button the user pressed. The files spell
    /// the same buttons in several ways: the aliases share the value.
    /// </summary>
    public enum MsgBt
    {
        None = 0,
        none = None,

        Ok = 1,
        OK = Ok,
        msgBtOK = Ok,
        BUTTON_OK = Ok,
        OKButton = Ok,
        OKOnly = Ok,
        OkCancel = Ok,
        OK_CANCEL = Ok,
        Bt1 = Ok,
        MsgBt1 = Ok,

        Cancel = 2,
        CANCEL = Cancel,
        msgBtCancel = Cancel,
        MSG_BUTTON_CANCEL = Cancel,
        MsgBt_Cancel = Cancel,

        Yes = 3,
        MSG_YES = Yes,
        btYes = Yes,
        eYes = Yes,
        MsgBt_Yes = Yes,

        No = 4,
        MSG_NO = No,
        btNo = No,
        MsgBt_No = No,

        Close = 5,

        btIgnore = 6
    }
}
