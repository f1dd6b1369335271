/*
 * Uploads the device's event log through the communication provider and saves it in a
 * ContextFiles\Active folder on the current user's desktop, with dialogs before and after the
 * transfer. Construction and the lazy provider lookup follow the same pattern as the download
 * service. ExecuteFunction transfers only when a provider is available and not in timeout.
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
using System.IO;

namespace AladdinDriveFunctionServices
{
	public class UmasFileUploadService : FunctionService
	{
		#region Fields

		private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";

		private readonly FunctionsManagerBrick functionManager;
		private readonly DeviceBrick deviceBrick;
		private SystemDeviceBrick systemDeviceBrick;
		private CommunicationProvider communicationProvider;

		#endregion

		#region Construction and Initialization

		public UmasFileUploadService(IArchitectureElement serviceOwner) : base("UmasFileUploadService", "UmasFileUploadService", serviceOwner)
		{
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
				functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Information, MsgStyle.Ok, MsgBt.Ok, "File Tansfer"), new List<string>()
				{"Uploading the EventLog.csv from /usr/active/log/EventLog.csv"});

				// Reset to false after the opening dialog, so a missing provider, a timeout, a
				// null upload or an exception thrown from here on all return false.
				status = false;

				// When the provider is missing or in timeout no result dialog is shown, and the
				// method simply returns false.
				if (this.CommunicationProvider != null && this.CommunicationProvider.IsInTimeout() == false)
				{
					// Builds a path such as <Desktop>\ContextFiles\Active\EventLog.csv. The
					// folders are not created here, so File.WriteAllBytes throws if they are
					// absent, and the catch below reports the error.
					var fldPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
					fldPath = Path.Combine(fldPath, "ContextFiles");
					fldPath = Path.Combine(fldPath, "Active");
					fldPath = Path.Combine(fldPath, "EventLog.csv");

					var content = this.CommunicationProvider.UploadFile("/usr/active/log/EventLog.csv");

					if (content != null)
					{
						// Overwrites any existing file at that path.
						File.WriteAllBytes(fldPath, content);
						status = true;
					}

					functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Information, MsgStyle.Ok, MsgBt.Ok, "File Tansfer"), new List<string>()
					{
						"Upload from: /usr/active/log/EventLog.csv",
						"To " + fldPath,
						"Status=" + status.ToString()
					});
				}
			}
			catch (Exception ex)
			{
				functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.ModalErrorType, MsgStyle.Ok, MsgBt.Ok, "File Tansfer"), new List<string>()
				{
					"Error occured during the file transfer Error=" + ex.Message
				});
			}

			return status;
		}
		/// <summary>
		/// Cached after the first successful lookup; returns null, and retries on the next access,
		/// while no CommunicationProvider element is registered.
		/// </summary>
		private CommunicationProvider CommunicationProvider
		{
			get
			{
				if (communicationProvider == null && this.kernel.ElementsProvider.ContainsElement("CommunicationProvider"))
				{
					communicationProvider = this.kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
				}

				return communicationProvider;
			}
		}
		#endregion

	}
}
