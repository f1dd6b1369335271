using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.SysDev.Architecture;

namespace DeviceDomain.MacroConfigurationsDefaultServices.Services
{
	#region ApplyMacroConfigurationsOnlineService

	/// <summary>
	/// ApplyMacroConfigurationsOnlineService definition.
	/// </summary>
	[DefaultService( true )]
	public class ApplyMacroConfigurationsOnlineService : SynchronousService
	{
		#region Public Fields

		/// <summary>
		/// ApplyMacroConfigurationsOnlineService Service identifier.
		/// </summary>
		public const string _ServiceId = "ApplyMacroConfigurationsOnlineService";

		#endregion

		#region ApplyMacroConfigurationsOnlineService members

		#region Enums

		/// <summary>
		/// ApplyMacroConfigurationsOnlineService Service arguments.
		/// </summary>
		public enum ServiceArg
		{
			/// <summary>
			/// Device attribute flag.
			/// </summary>
			Device,

			/// <summary>
			/// Hierarchy attribute flag.
			/// </summary>
			Hierarchy,

			/// <summary>
			/// Version attribute flag.
			/// </summary>
			Version
		}

		#endregion

		#region Constructor

		/// <summary>
		/// To instantiate a <see cref="ApplyMacroConfigurationsOnlineService"/>
		/// </summary>
		/// <param name="serviceOwner"><see cref="IArchitectureElement"/> that owns the service.</param>
		public ApplyMacroConfigurationsOnlineService( IArchitectureElement serviceOwner )
			: base( ApplyMacroConfigurationsOnlineService._ServiceId, serviceOwner )
		{
		}

		#endregion

		#endregion

		#region Private members

		#region Execute Methods

		#region Service

		private const string _FunctionNameDoExecute = "DoExecute";
		private const string _ErrorMsgBadArgumentsCountForFunction =
			@"{0}-{1} : Bad arguments count : found {2} and should be {3}.";

		/// <summary>
		/// Do execution method.
		/// </summary>
		/// <param name="arguments"><see cref="IService"/> implied execution parameters.</param>
		/// <returns>Service execution result.</returns>
		protected override object[] DoExecute( params object[] arguments )
		{

			return null;
		}

		#endregion

		#endregion

		#endregion
	}

	#endregion

}
