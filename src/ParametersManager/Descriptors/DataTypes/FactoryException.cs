/*
 * Builds framework error exceptions, mainly for failures while reading the types of an assembly.
 * The assembly constructor fills a message template with the assembly's name, its file path and
 * the inner exception's message. It then passes the result to the message-and-inner constructor,
 * so the original error stays reachable through InnerException. The other constructors hand their
 * arguments straight to Exception, including the one for serialization.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// Encapsulate error encountered by the framework.
    ///
    public class FactoryException : Exception
    {
        /// <summary>
        /// Plain string Replace fills the placeholders in order, so assembly "Core", path
        /// "lib/Core.dll" and inner message "load failed" give "...assembly 'Core' from file
        /// 'lib/Core.dll' (load failed)".
        /// </summary>
        private const string ExceptionInAssemblyGetTypes = "Exception while trying to get types from assembly '%1' from file '%2' (%3)";

        #region "Constructors"

        ///
        /// Constructor
        ///
        /// Assembly's name
        /// Path where the exception has been raised
        /// Inner exception
        public FactoryException(string assemblyName, string assemblyPath, Exception innerException)
            : this(ExceptionInAssemblyGetTypes.Replace("%1", assemblyName).Replace("%2", assemblyPath).Replace("%3", innerException.Message), innerException)
        {
        }

        ///
        ///
        /// Constructor
        /// 
        ///
        /// SerializationInfo
        /// StreamingContext
        public FactoryException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        ///
        ///
        ///
        /// Constructor
        /// 
        ///
        /// Message
        /// Inner exception
        public FactoryException(string message, Exception innerException) : base(message, innerException) { }

        ///
        ///
        ///
        ///
        /// Constructor
        /// 
        ///
        /// message
        public FactoryException(string message) : base(message) { }

        ///
        ///
        /// Constructor
        /// 
        /// 
        public FactoryException() { }
        #endregion
    } // FactoryException
}
