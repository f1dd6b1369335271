/*
 * Builds a context configuration file and downloads it to a fixed path on the connected device,
 * with message dialogs telling the user what happens. The constructor resolves the owning device,
 * its root system device and the function manager. ExecuteFunction checks the device state first,
 * then builds the file content. It hands that content to a communication provider that is fetched
 * from the kernel's elements on first use and cached after that.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;
using DtmCommonShared.Common;
using AladdinSystemServices.Common;
using ParametersManager.Valorizations.Attributes;

namespace AladdinDriveFunctionServices
{
	public class UmasFileDownloadService : FunctionService
	{
		#region Fields

		/// <summary>
		/// Appended to the kernel's domain id to form the full element path of the function
		/// manager, so the lookup is scoped to the current domain.
		/// </summary>
		private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

		private readonly FunctionsManagerBrick functionManager;
		private readonly DeviceBrick deviceBrick;
		private SystemDeviceBrick systemDeviceBrick;
		private CommunicationProvider communicationProvider;

		#endregion

		#region Construction and Initialization

		public UmasFileDownloadService(IArchitectureElement serviceOwner) : base("UmasFileDownloadService", "UmasFileDownloadService", serviceOwner)
		{
			// An owner that is not a DeviceBrick leaves systemDeviceBrick and functionManager
			// null, and the null checks below then skip the state check and every dialog.
			deviceBrick = serviceOwner as DeviceBrick;
			if (deviceBrick != null)
			{
				systemDeviceBrick = deviceBrick.GetRootDevice() as SystemDeviceBrick;
			}

			if (deviceBrick?.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
			{
				functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
			}
		}

		#endregion

		#region Functions

		protected override bool ExecuteFunction()
		{
			var status = true;

			try
			{
				if (systemDeviceBrick?.ExtraDataParametersManager != null)
				{
					systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED");
					var avatarConfigured = (systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as IAttribute)?.AsBoolean();

					// A missing attribute, or one that is not an IAttribute, yields null and
					// passes this check; only an explicit false or a device outside synchro mode
					// stops the download.
					if ((avatarConfigured == false) || systemDeviceBrick.IsInSynchroMode == false)
					{
						functionManager?.DisplayMessageDialogBox(new MsgConf() { title = "Context File", iconType = MsgIco.ModalErrorType, buttonsList = MsgStyle.Ok }, new List<string>()
						{
							"Can not download the IPCL-NG.cfg file in current state.",
							" - Configure Island or Avatars before generating the context file.",
							" - DTM should be in online state"
						});
						// Returns true right after the refusal dialog, before any content is built
						// or sent.
						return true;
					}
				}

				functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Information, MsgStyle.Ok, MsgBt.Ok, "File Transfer"), new List<string>()
				{"Downloading the IPCL-NG.cfg to /usr/update/config/IPCL-NG.cfg"});

				var contextFileHelper = new ContextFileHelper(kernel);
				var fileContent = contextFileHelper.CreateInspConfigFile();

				// A null content, a missing provider or a provider in timeout each lead to status
				// false without any transfer being attempted.
				if(fileContent != null && this.CommunicationProvider != null &&  this.CommunicationProvider.IsInTimeout() == false)
				{
					status = this.CommunicationProvider.DownloadFile("/usr/update/config/IPCL-NG.cfg", fileContent, new FMP.FileTransfert.FileTransferArgs());
				}
				else
				{
					status = false;
				}

				// Shown after the transfer attempt whether it succeeded or not, with the boolean
				// printed as True or False.
				functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Information, MsgStyle.Ok, MsgBt.Ok, "File Transfer"), new List<string>()
				{
					"/usr/update/config/IPCL-NG.cfg file download. Status=" + status.ToString()
				});
			}
			catch (Exception ex)
			{
				// Exceptions are reported to the user but not rethrown, and the method still
				// returns the current value of status.
				functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.ModalErrorType, MsgStyle.Ok, MsgBt.Ok, "File Transfer"), new List<string>()
				{
					"Error occured during the file transfer Error=" + ex.Message
				});
			}

			return status;
		}
		/// <summary>
		/// Resolved lazily and cached: while no CommunicationProvider element is registered it
		/// returns null and retries the lookup on the next access, and once found the same instance
		/// is reused.
		/// </summary>
		private CommunicationProvider CommunicationProvider
		{
			get
			{
				if (communicationProvider == null && kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
				{
					communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
				}

				return communicationProvider;
			}
		}
		#endregion

	}
}
