namespace RENLAVO.FM
{
    /// <summary>
    /// Icon of a message dialog box. The files spell the same icons in several ways: the aliases share the value.
    /// </summary>
    public enum MsgIco
    {
        Information = 0,
        information = Information,
        info = Information,
        Info = Information,
        msgIcoInformation = Information,
        MsgIcoInformation = Information,
        MSG_ICON_INFO = Information,
        Announcement = Information,

        Warning = 1,
        WAR = Warning,
        msgIcoWarning = Warning,
        Exclamation = Warning,
        ioAtt = Warning,
        Alert = Warning,
        Hazard = Warning,

        Error = 2,
        error = Error,
        msgIcoError = Error,
        ICOERROR = Error,
        MSG_ICON_FAILD = Error,
        ModalErrorType = Error,

        Question = 3,
        msgIcoQuestion = Question,
        eQuestion = Question,
        MsgIco_Question = Question
    }
}
