/*
 * Applies factory settings to a device by delegating to the offline or online factory-settings
 * service, chosen by the online-state argument. An online device runs the online service and then
 * the offline one, while an offline device runs only the offline one.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using System;
using Tools.Xml;

namespace DeviceDomain.FactorySettingsDefaultServices.Services
{
	[DefaultService(true)]
	public class ApplyFactorySettingsService : SynchronousService
	{
		private const string _ApplyFactorySettingsOfflineServiceId = ApplyFactorySettingsOfflineService._ServiceId;
		private const string _ApplyFactorySettingsOnlineServiceId = ApplyFactorySettingsOnlineService._ServiceId;

		public const string _ServiceId = "ApplyFactorySettingsService";

		#region ServiceMethodName
		private const string _FunctionNameDoExecute = "DoExecute";
		#endregion

		#region ServiceMethodArgs
		public enum ServiceArg
		{
			Device,
			OnlineState,
			Hierarchy,
			Version
		}
		#endregion

		private const string _ErrorMsgBadArgumentsCountForFunction = "{0}-{1} : Bad arguments count : found {2} and should be {3}.";

		public ApplyFactorySettingsService(IArchitectureElement serviceOwner)
			: base(_ServiceId, serviceOwner)
		{

		}

		/// <summary>
		/// Arguments are read by ServiceArg position and cast directly, so a wrong type throws. The
		/// service always returns null.
		/// </summary>
		protected override object[] DoExecute(params object[] arguments)
		{
			IDeviceBrick myBrick = (IDeviceBrick)arguments[(int)ServiceArg.Device];
			bool isDeviceOnline = (bool)arguments[(int)ServiceArg.OnlineState];
			string myHierarchy = (string)arguments[(int)ServiceArg.Hierarchy];
			Version myVersion = (Version)arguments[(int)ServiceArg.Version];
			if (isDeviceOnline)
			{
				// The order of these calls is fixed: the online service runs before the offline
				// one.
				kernel.ServicesManager.ExecuteInternalService(_ApplyFactorySettingsOnlineServiceId, myBrick, myBrick, myHierarchy, myVersion);
				kernel.ServicesManager.ExecuteInternalService(_ApplyFactorySettingsOfflineServiceId, myBrick, myBrick, myHierarchy, myVersion);
			}
			else
			{
				kernel.ServicesManager.ExecuteInternalService(_ApplyFactorySettingsOfflineServiceId, myBrick, myBrick, myHierarchy, myVersion);
			}
			return null;
		}
	}
}
