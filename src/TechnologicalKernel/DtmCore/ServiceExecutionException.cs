using System;
using System.Windows.Forms;

namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// Summary description for ServiceExecutionException.
	/// </summary>
	internal class ServiceExecutionException : Exception 
	{
		/// <summary>
		/// Initialises a new instance of the <see cref="ServiceExecutionException"/> class.
		/// </summary>
		/// <param name="message">The message to display.</param>
		public ServiceExecutionException(string message) : base (message)
		{
		}
	}
}
