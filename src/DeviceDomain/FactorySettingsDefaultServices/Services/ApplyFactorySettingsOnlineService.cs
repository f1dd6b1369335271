/*
 * A synchronous service registered under a fixed id, whose execution returns null for any
 * arguments.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System;
using Tools.Xml;

namespace DeviceDomain.FactorySettingsDefaultServices.Services
{
	[DefaultService(true)]
	public class ApplyFactorySettingsOnlineService : SynchronousService
	{
		/// <summary>
		/// Passed to the base constructor as this service's identifier.
		/// </summary>
		public const string _ServiceId = "ApplyFactorySettingsOnlineService";

		#region ServiceMethodName
		private const string _FunctionNameDoExecute = "DoExecute";
		#endregion

		#region ServiceMethodArgs
		public enum ServiceArg
		{
			Device,
			Hierarchy,
			Version
		}
		#endregion
		
		/// <summary>
		/// Format string with four slots: two names, then the found and expected argument counts.
		/// </summary>
		private const string _ErrorMsgBadArgumentsCountForFunction = "{0}-{1} : Bad arguments count : found {2} and should be {3}.";

		public ApplyFactorySettingsOnlineService(IArchitectureElement serviceOwner)
			: base(_ServiceId, serviceOwner)
		{

		}

		protected override object[] DoExecute(params object[] arguments)
		{
			// No arguments are read, so callers always get null rather than a result array.
			return null;
		}
	}
}
