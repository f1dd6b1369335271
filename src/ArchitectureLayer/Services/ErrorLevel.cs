namespace ArchitectureLayer.Services
{
    /// <summary>
    /// Indicates a level of error.
    /// </summary>
    public enum ErrorLevel
    {
        /// <summary>
        /// Be careful, there is no error
        /// </summary>
        None,

        /// <summary>
        /// We want to log some information without interruption. Warns the operator for example
        /// </summary>
        Warning,

        /// <summary>
        /// Critical error, make a safe save and restart
        /// </summary>
        SaveAndUnload,

        /// <summary>
        /// Critical error, no save is done
        /// </summary>
        FatalError,
        Fatal = FatalError,

        Info,
        Information = Info,
        Error,
        ERROR = Error,
        UserError,
        Arg_Error,
        Exception,
        Important,
        ErrorLevelMajor,
        Critical,
        Blocking,
    }
}
