using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.SysDev.Architecture;

namespace DeviceDomain.MacroConfigurationsDefaultServices.Services
{
	#region ApplyMacroConfigurationsService

	/// <summary>
	/// ApplyMacroConfigurationsService definition.
	/// </summary>
	[DefaultService( true )]
	public class ApplyMacroConfigurationsService : SynchronousService
	{
		#region Public Fields

		/// <summary>
		/// ApplyMacroConfigurationsService Service identifier.
		/// </summary>
		public const string _ServiceId = "ApplyMacroConfigurationsService";

		#endregion

		#region Private Fields

		private const string _ApplyMacroConfigurationsOfflineServiceId = "ApplyMacroConfigurationsOfflineService";
		private const string _ApplyMacroConfigurationsOnlineServiceId = "ApplyMacroConfigurationsOnlineService";

		#endregion

		#region ApplyMacroConfigurationsService members

		#region Enums

		/// <summary>
		/// ApplyMacroConfigurationsService Service arguments.
		/// </summary>
		public enum ServiceArg
		{
			/// <summary>
			/// Device attribute flag.
			/// </summary>
			Device,

			/// <summary>
			/// Online state attribute flag.
			/// </summary>
			OnlineState,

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
		/// To instantiate a <see cref="ApplyMacroConfigurationsService"/>
		/// </summary>
		/// <param name="serviceOwner"><see cref="IArchitectureElement"/> that owns the service.</param>
		public ApplyMacroConfigurationsService( IArchitectureElement serviceOwner )
			: base( ApplyMacroConfigurationsService._ServiceId, serviceOwner )
		{
		}

		#endregion

		#endregion

		#region Private members

		#region ApplyMacroConfigurationsService methods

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
			IDeviceBrick device = ( IDeviceBrick ) arguments[ ( int ) ServiceArg.Device ];
			bool onlineState = ( bool ) arguments[ ( int ) ServiceArg.OnlineState ];
			string hierarchy = ( string ) arguments[ ( int ) ServiceArg.Hierarchy ];
			System.Version version = ( System.Version ) arguments[ ( int ) ServiceArg.Version ];

			if ( onlineState )
			{
				kernel.ServicesManager.ExecuteInternalService( _ApplyMacroConfigurationsOnlineServiceId,
				   device, device, hierarchy, version );
				kernel.ServicesManager.ExecuteInternalService( _ApplyMacroConfigurationsOfflineServiceId,
				   device, device, hierarchy, version );
			}
			else
			{
				kernel.ServicesManager.ExecuteInternalService( _ApplyMacroConfigurationsOfflineServiceId,
				   device, device, hierarchy, version );
			}

			return null;
		}

		#endregion

		#endregion

		#endregion

		#endregion

	}

	#endregion

}
