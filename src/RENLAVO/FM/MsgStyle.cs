using System;

namespace RENLAVO.FM
{
    /// <summary>
    /// Buttons and modality of a message dialog box (combined with |). The files spell the same styles in several
    /// ways: the aliases share the value.
    /// </summary>
    [Flags]
    public enum MsgStyle
    {
        Ok = 0x01,
        BtOK = Ok,
        msgStyleOK = Ok,
        OkOnly = Ok,
        MsgOkButtons = Ok,
        Single = Ok,
        Warning = Ok,
        WARNING = Ok,
        FTI = Ok,

        OkCancel = 0x03,

        Yes = 0x04,
        No = 0x08,
        YesNo = Yes | No,
        Yes_No = YesNo,
        MSG_YES_NO = YesNo,
        msgStyleYesNo = YesNo,
        mbcYesNo = YesNo,
        eYesNo = YesNo,
        STYLE_YESNO = YesNo,
        MsgStyle_YesNo = YesNo,

        YesNoCancel = Yes | No | 0x02,

        DefaultButton1 = 0x10,

        ApplicationModal = 0x100,
        ApplModal = ApplicationModal,
        Application = ApplicationModal,
        Modal = ApplicationModal,
        STYLE_MODAL_APPLICATION = ApplicationModal,

        SystemModal = 0x200,
        System_Modal = SystemModal
    }
}
