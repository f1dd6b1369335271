/*
 * Exception type of the extended grid whose message is "method: text", with "%1" and "%2" in the
 * text replaced by the given arguments.
 */
using System;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    /// <summary>
    /// Exception used by the Extended PS Grid.
    /// </summary>
    [Serializable]
    public sealed class ExtGUILibraryException : Exception
    {
        #region Private constants
        private const string _SEP = ": ";
        private const string _MESSAGE_ARG1 = "%1";
        private const string _MESSAGE_ARG2 = "%2";
        #endregion

        #region Constructors
        public ExtGUILibraryException() { }
        public ExtGUILibraryException(string message) : base(message) { }
        public ExtGUILibraryException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Private serialization constructor, used by the runtime to rebuild the exception when it
        /// is deserialized.
        /// </summary>
        private ExtGUILibraryException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public ExtGUILibraryException(string method, string message)
            : base(method + _SEP + message) { }
        /// <summary>
        /// Example: ("GroupBarSetting::CompateTo()", "The object type '%1' is not supported!",
        /// "System.Double") gives "GroupBarSetting::CompateTo(): The object type 'System.Double' is
        /// not supported!"; a null message leaves only the method and separator.
        /// </summary>
        public ExtGUILibraryException(string method, string message, string arg1)
            : base(method + _SEP + (message == null ? string.Empty : message.Replace(_MESSAGE_ARG1, arg1))) { }
        /// <summary>
        /// "%1" is replaced before "%2", so a first argument that itself contains "%2" is also
        /// replaced by the second argument.
        /// </summary>
        public ExtGUILibraryException(string method, string message, string arg1, string arg2)
            : base(method + _SEP + (message == null ? string.Empty : message.Replace(_MESSAGE_ARG1, arg1).Replace(_MESSAGE_ARG2, arg2))) { }
        #endregion
    }
}
