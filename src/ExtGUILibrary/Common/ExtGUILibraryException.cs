using System;
using System.Runtime.Serialization;



namespace ExtGUILibrary.Common
{
	/// <summary>
	/// Represents general exceptions in the ExtGUILibrary.
	/// </summary>
	[Serializable]
	public sealed class ExtGUILibraryException : Exception
	{
		#region Constants

		///<summary>
		/// The separator between strings.
		///</summary>
		private const string				_SEP = ": ";

		///<summary>
		/// The first string substitution.
		///</summary>
		private const string				_MESSAGE_ARG1 = "%1";

		///<summary>
		/// The second string substitution.
		///</summary>
		private const string				_MESSAGE_ARG2 = "%2";

		#endregion

		#region Constructors

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		public ExtGUILibraryException()
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="message">The exception's message.</param>
        public ExtGUILibraryException(string message) : base(message)
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="message">The exception's message.</param>
		///<param name="innerException">The inner exception.</param>
        public ExtGUILibraryException(string message, Exception innerException) : base(message, innerException)
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="info">Holds the serialized data associated with a SerializationException.</param>
        ///<param name="context">Contains the contextual information about the source or destination.</param>
        private ExtGUILibraryException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="method">The method where the exception is occured.</param>
		///<param name="message">The exception's message.</param>
        public ExtGUILibraryException(string method, string message) : base(method + ExtGUILibraryException._SEP + message)
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="method">The method where the exception is occured.</param>
		///<param name="message">The exception's message.</param>
		///<param name="arg1">A replaced string in certain parameters for the message.</param>
        public ExtGUILibraryException(string method, string message, string arg1) : base(method + ExtGUILibraryException._SEP + ((message != null)? message.Replace(ExtGUILibraryException._MESSAGE_ARG1, arg1):string.Empty))
		{
		}

		///<summary>
		/// Initializes a new instance of ExtGUILibraryException.
		///</summary>
		///<param name="method">The method where the exception is occured.</param>
		///<param name="message">The exception's message.</param>
		///<param name="arg1">A replaced string in certain parameters for the message.</param>
		///<param name="arg2">The second replaced string in certain parameters for the message.</param>
        public ExtGUILibraryException(string method, string message, string arg1, string arg2) : base(method + ExtGUILibraryException._SEP + ((message != null)?message.Replace(ExtGUILibraryException._MESSAGE_ARG1, arg1).Replace(ExtGUILibraryException._MESSAGE_ARG2, arg2):string.Empty))
		{
		}

		#endregion
	}
}
