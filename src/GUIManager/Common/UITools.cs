/*
 * Declares GUIManagerException, nested in UITools, including a constructor that formats a message
 * about failing to read types from an assembly file.
 */
using System;

namespace GUIManager.Common
{
    class UITools
    {
        public class GUIManagerException : System.Exception
        {
            // Const message definition
            const string ExceptionInAssemblyGetTypes = "Exception while trying to get types from assembly '%1' from file '%2' (%3)";

            /// <summary>
            /// Replaces %1, %2 and %3 by plain string substitution; innerException.Message is read,
            /// so a null innerException throws before construction.
            /// </summary>
            public GUIManagerException(string assemblyName, string assemblyPath, System.Exception innerException)
                : this(ExceptionInAssemblyGetTypes.Replace("%1", assemblyName).Replace("%2", assemblyPath).Replace("%3", innerException.Message), innerException)
            {
            }

            public GUIManagerException(string message, System.Exception innerException)
                : base(message, innerException)
            {
            }


            public GUIManagerException()
            {
            }
        }
    }
}
