using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;
using CommonTools;
using CommonTools.IO;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using KernelInterfaces.Techno;
using KernelInterfaces.Architecture;
using TechnologicalKernel.DtmCore;

namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// The FunctionsManager class is responsable for managing all the working of the
	/// functions provided by the Technological kernel. In the IDtmEvents, it
	/// implements the OnFunctionChanged method which is called when the service
	/// FunctionsListChanged is called by the Technological kernel. In the FdtInterface,
	/// is handles the operations like loading a DTM, initialising the DTM SheduledFunctionDESC, starting
	/// the DTM and finally loading the SheduledFunctionDESC's screen.
	/// </summary>
	internal class FunctionsManager :
		FdtDtmInterfaceManager,
		IScreenProvider
	{
		#region "Fields"

		/// <summary>
		/// The interface used to notify FDT Container about events.
		/// </summary>
		private IDtmEvents dtmEvents;

		/// <summary>
		/// The interface used to notify FDT Container about application window servcies.
		/// </summary>
		private IFdtActiveX2 fdtActiveX2;

		/// <summary>
		/// The interface used to get embedded window position.
		/// </summary>
		private IFdtActiveX fdtActiveX;

		/// <summary>
		/// The interface used to open modal dialog window services.
		/// </summary>
		private IFdtDialog fdtDialog;

		/// <summary>
		/// Stores the GUI label set by the last call to SetSystemGuiLabel.
		/// </summary>
		private string guiLabel;

		/// <summary>
		/// Stores the functionCall InvockIDs.
		/// </summary>
		private readonly Dictionary<string, string> invokeFunctionIds;

		/// <summary>
		/// All the window embeded inside FDT technological kernel.
		/// </summary>
		private readonly Dictionary<string, ApplicationForm> windows;

		/// <summary>
		/// The namespace the function call idelivered by the Technolgical kernel belong to.
		/// </summary>
		public const string NS_FUNCTION_NAMESPACE = "x-schema:DTMFunctionsSchema.xml";

		/// <summary>
		/// The namespace the operation phase is specified in.
		/// </summary>
		public const string NS_OPERATION_PHASE_NAMESPACE = "x-schema:FDTOperationPhaseSchema.xml";

		/// <summary>
		/// The DTM handed to the embedded HMI.
		/// </summary>
		private DtmWrapper dtmWrapper;

		private Thread currentThreadApplication;

		/// <summary>
		/// Set by the application's thread once its window is registered and shown.
		/// </summary>
		private readonly AutoResetEvent applicationWindowShown = new AutoResetEvent(false);

		/// <summary>
		/// Indicates whether a notification is in progress.
		/// </summary>
		private bool notificationInProgess;

		#endregion "Fields"

		#region Constructor

		/// <summary>
		/// Initialises a new instance of the <see cref="FunctionsManager"/> class.
		/// </summary>
		/// <param name="fdt">The FDT container.</param>
		/// <param name="systemTag">The system tag.</param>
		/// <param name="fdtVersion">The FDT version to stick to.</param>
		/// <param name="filesManagerToUse">The file manager to use to read the files.</param>
		public FunctionsManager(IFdtContainer fdt, string systemTag, FdtDtmVersion fdtVersion, FilesManager filesManagerToUse, DtmWrapper dtmWrapper)
			: base(fdt, systemTag, fdtVersion, filesManagerToUse)
		{
			// Treating IFdtContainer interface as IDtmEvents to avoid having to turn everything into a call back. Makes things harder 
			this.dtmEvents = fdt as IDtmEvents;
			this.fdtActiveX2 = fdt as IFdtActiveX2;
			this.fdtActiveX = fdt as IFdtActiveX;
			this.fdtDialog = fdt as IFdtDialog;

			this.dtmWrapper = dtmWrapper;

			this.guiLabel = string.Empty;
			this.invokeFunctionIds = new Dictionary<string, string>();
			this.windows = new Dictionary<string, ApplicationForm>();
			// Order of call of the constructor is important!
			this.fdtDtmDataConvertor = new FunctionsDataConvertor(filesManagerToUse, systemTag);
		}

		#endregion "Implementation of the profile"

		#region Implementation of the IFunctionsDtm

		/// <summary>
		/// Gets the list of functions available in the operation phase passed as argument.
		/// </summary>
		/// <param name="operationState">The operation phase in which to get the functions.</param>
		/// <returns>A string containing the functions.</returns>
		public string GetFunctions(string operationState)
		{
			List<string> args = new List<string>(1);
			args.Add(operationState);

			string functionArgs = this.fdtDtmDataConvertor.FromFdtDtmToPS3(args, FunctionsFormatId.GetFunctionsArgs);

			string functions = string.Empty;
			if (!string.IsNullOrEmpty(functionArgs))
			{
				string ret = this.servicesProvider.ExecuteInternalService("GetFunctions", functionArgs);

				List<string> inputs = new List<string>(1);
				inputs.Add(ret);

				functions = this.fdtDtmDataConvertor.FromPS3ToFdtDtm(inputs, FunctionsFormatId.GetFunctionsRet);
			}

			return functions;
		}

		/// <summary>
		/// Invokes a function to be executed by the FdtTechnologicalKernel.
		/// </summary>
		/// <param name="invokeId">A unique identifier for the functionCall.</param>
		/// <param name="functionCall">The FunctionCall expressed in the FDT format.</param>
		/// <returns>
		/// True if the request succeeded, false if not.
		/// </returns>
		public bool InvokeFunctionRequest(string invokeId, string functionCall)
		{
			bool ret = false;
			string functionId = ExtractFunctionId(functionCall);
			if (!string.IsNullOrEmpty(functionId))
			{
				lock (this.invokeFunctionIds)
				{
					this.invokeFunctionIds.Add(functionId, invokeId);
				}

				//compose the XML input message for the function "InvokeFunctionRequest"
				string inputMsg = this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.InvokeFunctionRequestArgs, functionCall);
				string outputMsg = this.servicesProvider.ExecuteInternalService("InvokeFunctionRequest", inputMsg);

				if (!string.IsNullOrEmpty(outputMsg))
				{
					XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {Path.Combine(filesManager.DataFolderAbsolutePath, "./data/Schemas/DtmFmk/Interface_DD_TL/DDTechnoInt/Services/Internal/App/InvokeFunctionRet.xsd")});
					if (xr.ReadToFollowing("InvokeFunctionRequestRet"))
					{
						bool.TryParse(xr.GetAttribute("started"), out ret);
					}
				}

				if (!ret)
				{
					lock (this.invokeFunctionIds)
					{
						this.invokeFunctionIds.Remove(functionId);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Extracts the function id from a function call string.
		/// </summary>
		/// <param name="functionCall">The function call.</param>
		/// <returns>The function id.</returns>
		private string ExtractFunctionId(string functionCall)
		{
			string functionId = null;

			XmlReader functionCallReader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, functionCall, true, true, true, new string[] {});
			while (functionCallReader.Read())
			{
				if (functionCallReader.Name == "FDTFunctionCall")
				{
					functionId = functionCallReader.GetAttribute("functionId", NS_FUNCTION_NAMESPACE);
					break;
				}
			}

			if (functionId == null)
			{
				CoreManager._ThrowError(FdtDataError.INVALID_PARAMETER, "Unable to extract the functionId, from the functionCall buffer.");
			}

			return functionId;
		}

		/// <summary>
		/// Enables or disables the private dialog.
		/// </summary>
		/// <param name="enabled">Indicates if the private dialog is enabled(true) or disabled(false).</param>
		/// <returns>
		/// True if the request succeeded, false if not.
		/// </returns>
		public bool PrivateDialogEnabled(bool enabled)
		{
			//Function name:	EnablePrivateDialog
			//Description:		Enable/Disable the private dialog. 
			//Function args:	bit char*       
			//Function output:	bool successed		

			string enabledString = enabled.ToString(this.defaultCulture).ToLower(this.defaultCulture);

			string inputMsg = this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.EnablePrivateDialogArgs, new string[] {enabledString});
			string outputMsg = this.SendInternalService("EnablePrivateDialog", inputMsg);

			XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {Path.Combine(filesManager.DataFolderAbsolutePath, "./data/Schemas/DtmFmk/Interface_DD_TL/DDTechnoInt/Services/Internal/App/EnablePrivateDialogRet.xsd")});
			bool ret = false;
			while (xr.Read())
			{
				if (xr.Name == "EnablePrivateDialogRet")
				{
					ret = bool.Parse(xr.GetAttribute("successed"));
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Changes the external GUI label of the system.
		/// </summary>
		/// <param name="systemGuiLabel">The system gui label to use as a complement of hte DtmGUiLabel.</param>
		/// <returns>
		/// True if the request succeeded, false if not.
		/// </returns>
		public bool SetSystemGuiLabel(string systemGuiLabel)
		{
			//Function name:	SetSystemGuiLabel
			//Description:		Changes the external GUI label of the system. Eg SystemGUILabel ::= "SYSTEM_ID : DtmGUiLabel".
			//Function args:	char* systemGUiLabel
			//Function output:	bool successed
			this.guiLabel = systemGuiLabel;

			string inputMsg = this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.SetSystemGuiLabelArgs, this.guiLabel);
			string outputMsg = this.SendInternalService("SetSystemGuiLabel", inputMsg);

			XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {Path.Combine(filesManager.DataFolderAbsolutePath, "./data/Schemas/DtmFmk/Interface_DD_TL/DDTechnoInt/Services/Internal/App/SetSystemGuiLabelRet.xsd")});
			bool ret = false;
			while (xr.Read())
			{
				if (xr.Name == "SetSystemGuiLabelRet")
				{
					ret = bool.Parse(xr.GetAttribute("success"));
				}
			}
			return ret;
		}

		#endregion "Implementation of the IDtmEvents"

		#region Events notification

		/// <summary>
		/// Notifies FDT Container that the functions list changed.
		/// </summary>
		private void NotifyAsynchronouslyFunctionsListChanged()
		{
			object[] args = { this.systemTag };
			new Thread(new ParameterizedThreadStart(this.OnFunctionChanged)).Start(args);
		}

		/// <summary>
		/// Notifies FDT Container that the functions list changed.
		/// </summary>
		private void OnFunctionChanged(object args)
		{
			try
			{
				this.dtmEvents.OnFunctionChanged(this.systemTag);
			}
			catch (ExecutionEngineException)
			{
				// Shared security FDT Framework bug. Container of the special case when the IDtmEvents are not available,
				// to get rid of a NullReferenceException when not instancied, throws an ExecutionEngineException
				// instead. This exception doesn't exist any longer in .NET > 1.0.
				// As such, this disables all the features to be linked appropriately with the Container, but lets DtmSamples
				// be buildable for all the environments. 
			}
			catch (Exception)
			{
				// FDT container doesn't want to know about that.
			}
		}

		/// <summary>
		/// Notifies FDT Container that an previously invoked function has finished.
		/// </summary>
		/// <param name="functionFinishedEventArgs">Event Arguments.</param>
		private void NotifyFunctionFinished(string functionFinishedEventArgs)
		{
			string functionId = null;
			bool success = false;

			XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, functionFinishedEventArgs, true, true, true, new string[] {Path.Combine(filesManager.DataFolderAbsolutePath, "./data/Schemas/DtmFmk/Interface_DD_TL/DDTechnoInt/Events/FunctionFinishedArgs.xsd")});
			while (xr.Read())
			{
				if (xr.Name == "FunctionFinishedArgs")
				{
					functionId = xr.GetAttribute("functionId");
					success = bool.Parse(xr.GetAttribute("success"));
				}
			}

			if (functionId == null)
			{
				CoreManager._ThrowError(FdtDataError.INTERNAL_ERROR, "Function id of the finished function is null.");
			}

			lock (this.invokeFunctionIds)
			{
				try
				{
					this.dtmEvents.OnInvokedFunctionFinished(this.invokeFunctionIds[functionId], success);
				}
				catch (ExecutionEngineException)
				{
					// Shared security FDT Framework bug. Container of the special case when the IDtmEvents are not available,
					// to get rid of a NullReferenceException when not instancied, throws an ExecutionEngineException
					// instead. This exception doesn't exist any longer in .NET > 1.0.
					// As such, this disables all the features to be linked appropriately with the Container, but lets DtmSamples
					// be buildable for all the environments.
				}
				catch (Exception)
				{
				}
				finally
				{
					this.invokeFunctionIds.Remove(functionId);
				}
			}
		}

		#endregion "Implementation of the IScreenProvider"

		#region HMI Management

		/// <summary>
		/// Opens a function's screen in a modal window.
		/// </summary>
		/// <param name="ps3FunctionCall">The PS3 function call.</param>
		/// <returns></returns>
		private string OpenScreenModalDlg(string ps3FunctionCall)
		{
			// The first step of openning an embedded window is to convert the function call from the PS3 format into
			// the FDT format
			string fdtFunctionCall = this.fdtDtmDataConvertor.FromPS3ToFdtDtm(FunctionsFormatId.OpenScreenInModalWindowArgs, ps3FunctionCall);
			string outputMsg;

			// The second step is to open the window and then to format the answer in the PS3 outut format.
			if (this.fdtActiveX2 != null)
			{
				bool ret = this.fdtActiveX2.OpenDialogActiveXControlRequest(this.systemTag, fdtFunctionCall);
				outputMsg = this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.OpenScreenInModalWindowRet, ret.ToString());
			}
			else
			{
				outputMsg = null;
			}

			return outputMsg;
		}

		/// <summary>
		/// Opens a function's screen in a embedded window.
		/// </summary>
		/// <param name="ps3FunctionCall">The PS3 function call</param>
		/// <returns></returns>
		private string OpenScreenEmbeddedDlg(string ps3FunctionCall)
		{
			// The first step of openning an embedded window is to convert the function call from the PS3 format into
			// the FDT format
			string fdtFunctionCall = this.fdtDtmDataConvertor.FromPS3ToFdtDtm(FunctionsFormatId.OpenScreenInEmbbeddedWindowArgs, ps3FunctionCall);

			// The second step is to open the window and then to format the answer in the PS3 outut format.
			bool ret = this.fdtActiveX.OpenActiveXControlRequest(this.systemTag, fdtFunctionCall);
			return this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.OpenScreenInEmbbeddedWindowRet, ret.ToString());
		}

		/// <summary>
		/// Opens a text in a modal dialog window.
		/// </summary>
		/// <param name="ps3FunctionCall">The PS3 function call</param>
		/// <returns></returns>
		private string OpenScreenMessageDlg(string ps3FunctionCall)
		{
			// The first step of openning an embedded window is to convert the function call from the PS3 format into
			// the FDT format
			string fdtFunctionCall = this.fdtDtmDataConvertor.FromPS3ToFdtDtm(FunctionsFormatId.OpenScreenMessageInModalWindowArgs, ps3FunctionCall);

			// The second step is to open the window and then to format the answer in the PS3 outut format.

			string ret = this.fdtDialog.UserDialog(this.systemTag, fdtFunctionCall);
			return this.fdtDtmDataConvertor.FromFdtDtmToPS3(FunctionsFormatId.OpenScreenMessageInModalWindowRet, ret);
		}

		/// <summary>
		/// Returns the way to load the HMI.
		/// </summary>
		/// <returns>The HMI ScreenLoader compliant with the modality of the screen call.</returns>
		public bool LoadUseOfScreen(string functionId)
		{
			bool ret = false;

			StringBuilder sb = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, sb);

			writer.WriteStartDocument();
			writer.WriteStartElement("GetServiceIdArgs");
			writer.WriteAttributeString("functionId", functionId);
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();

			string outputMsg = this.servicesProvider.ExecuteInternalService("GetServiceId", sb.ToString());

			if (!string.IsNullOrEmpty(outputMsg))
			{
				XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {});
				xr.ReadToFollowing("GetServiceIdRet");

				string serviceId = xr.GetAttribute("serviceId");
				ret = this.servicesProvider.GetGraphicalServiceScreen(serviceId);
			}

			return ret;
		}

		/// <summary>
		/// Returns the way to load the HMI.
		/// </summary>
		/// <param name="functionId">[IN] FunctionId: The HMI ScreenLoader compliant with the modality of the screen call.</param>
		/// <param name="controSize">[OUT] The HMI ScreenLoader screen's embedded control's size.</param>
		/// <returns>true if Loaded succeeded, false if not.</returns>
		[Obsolete("Use LoadUseOfScreen(string functionId, out string panelId)")]
		public bool LoadUseOfScreen(string functionId, out Size controSize)
		{
			bool ret = false;
			controSize = new Size(700, 500);

			StringBuilder sb = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, sb);

			writer.WriteStartDocument();
			writer.WriteStartElement("GetServiceIdArgs");
			writer.WriteAttributeString("functionId", functionId);
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();

			string outputMsg = this.servicesProvider.ExecuteInternalService("GetServiceId", sb.ToString());

			if (!string.IsNullOrEmpty(outputMsg))
			{
				XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {});
				xr.ReadToFollowing("GetServiceIdRet");

				string serviceId = xr.GetAttribute("serviceId");
				ret = this.servicesProvider.GetGraphicalServiceScreen(serviceId, out controSize);
			}

			return ret;
		}

		/// <summary>
		/// Returns the way to load the HMI.
		/// </summary>
		/// <param name="functionId">[IN] FunctionId: The HMI ScreenLoader compliant with the modality of the screen call.</param>
		/// <param name="panelId">[OUT] The panelId used.</param>
		/// <returns>true if Loaded succeeded, false if not.</returns>
		public bool LoadUseOfScreen(string functionId, out string panelId)
		{
			panelId = string.Empty;
			bool ret = false;

			StringBuilder sb = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(true, sb);

			writer.WriteStartDocument();
			writer.WriteStartElement("GetServiceIdArgs");
			writer.WriteAttributeString("functionId", functionId);
			writer.WriteEndElement();
			writer.WriteEndDocument();
			writer.Flush();
			writer.Close();

			string outputMsg = this.servicesProvider.ExecuteInternalService("GetServiceId", sb.ToString());

			if (!string.IsNullOrEmpty(outputMsg))
			{
				XmlReader xr = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(filesManager, outputMsg, true, true, true, new string[] {});
				xr.ReadToFollowing("GetServiceIdRet");

				string serviceId = xr.GetAttribute("serviceId");
				panelId = serviceId;
				ret = this.servicesProvider.GetGraphicalServiceScreen(serviceId);
			}

			return ret;
		}
		#endregion "Implementation of the IScreenRequester"

		#region IScreenProvider Members

		/// <summary>
		/// Method delegate to the main thread to close the embedded window.
		/// </summary>
		/// <param name="invokeId">The invoke id corresponding to the window to close.</param>
		/// <returns>true if the workflow succeeded, false if not.</returns>
		public bool CloseHMI(string invokeId)
		{
            Thread tr = new Thread(new ParameterizedThreadStart(CloseHMIAsync));
            tr.Start(invokeId);
            return false;
		}

		private void CloseHMIAsync(object args)
		{
			// Extracting the invoke id
			string invokeId = args as string;

			if (!string.IsNullOrEmpty(invokeId) && this.windows.ContainsKey(invokeId))
			{
				// The DTM's own window (StartApplication) closes as ExitApplication closes it.
				this.ExitApplication(invokeId);
			}
			else if (!string.IsNullOrEmpty(invokeId))
			{
				this.fdtActiveX.CloseActiveXControlRequest(invokeId);
			}
		}

		/// <summary>
		/// This function ask application to check if a UI is opened and can be closed for the function call.
		/// </summary>
		/// <returns>true if ok to Close the HMI function, false if device not in state to do it.</returns>
		public bool BeforeCloseHMI()
		{
			bool ret = false;
			string cancelActionRet = this.servicesProvider.ExecuteInternalService("CancelActionService", "BeforeCloseHMI");

			if (!string.IsNullOrEmpty(cancelActionRet))
			{
				bool.TryParse(cancelActionRet, out ret);
			}

			return ret;
		}

		/// <summary>
		/// Called by the DTM when its interface has been released.
		/// </summary>
		/// <param name="invokeId"></param>
		public void OnHmiRelease(string invokeId)
		{
			// We are in our own thread so the thread from the container
			// already left the method, we just need to notify it.
			try
			{
				this.dtmEvents.OnApplicationClosed(invokeId);
			}
			catch (ExecutionEngineException)
			{
				// Shared security FDT Framework bug. Container of the special case when the IDtmEvents are not available,
				// to get rid of a NullReferenceException when not instancied, throws an ExecutionEngineException
				// instead. This exception doesn't exist any longer in .NET > 1.0.
				// As such, this disables all the features to be linked appropriately with the Container, but lets DtmSamples
				// be buildable for all the environments.
			}
			catch (Exception)
			{
			}
		}

		private void OnHmiReleaseAsync(object args)
		{
			// Extracting the invoke id
			string invokeId =  args as string;

			if (!string.IsNullOrEmpty(invokeId))
			{
				this.dtmEvents.OnApplicationClosed(invokeId);
			}
		}

		#endregion

		#region Internal services and events

		#region Private delegates

		/// <summary>
		/// The delegate used to invoke GetGraphicalScreen delegate.
		/// </summary>
		/// <param name="serviceId">The target service id.</param>
		/// <returns>The IScreen corresponding to the operation's service's screen to display</returns>
		private delegate IScreen GetGraphicalScreenDel(string serviceId);

		#endregion

		/// <summary>
		/// Extern services implementation.
		/// </summary>
		/// <param name="serviceId"></param>
		/// <param name="serviceArgs"></param>
		/// <returns></returns>
		public override string ExecuteExternalService(string serviceId, string serviceArgs)
		{
			string outputMsg = null;

			if (serviceId.CompareTo("OpenScreenInModalWindow") == 0)
			{
				outputMsg = this.OpenScreenModalDlg(serviceArgs);
			}
			else if (serviceId.CompareTo("OpenScreenMessageInModalWindow") == 0)
			{
				outputMsg = this.OpenScreenMessageDlg(serviceArgs);
			}
			else if (serviceId.CompareTo("OpenScreenInEmbbeddedWindow") == 0)
			{
				if (serviceId.CompareTo("OpenScreenInEmbbeddedWindow") == 0)
				{
					outputMsg = this.OpenScreenEmbeddedDlg(serviceArgs);
				}
				else
				{
					outputMsg = null;
					CoreManager._ThrowError(FdtDataError.MISSING_REQUIREMENT, "Unknown service : " + serviceId.ToString());
				}
			}

			return outputMsg;
		}

		public override void OnEvent(string eventId, string eventArgs)
		{
			if (eventId.CompareTo("FunctionsListChanged") == 0)
			{
				NotifyAsynchronouslyFunctionsListChanged();
				return;
			}

			if (eventId.CompareTo("FunctionFinished") == 0)
			{
				NotifyFunctionFinished(eventArgs);
				return;
			}

			CoreManager._ThrowError(FdtDataError.MISSING_REQUIREMENT, "Unknow event : " + eventId.ToString());
		}

		#region Thread management

		private void StartApplicationAsync(object parameters)
		{
			object[] parametersArray = (object[])parameters;
			string invokeId = (string)parametersArray[0];
			string functionCall = (string)parametersArray[1];
			string windowTitle = (string)parametersArray[2];

			if (windows.ContainsKey(invokeId))
			{
				windows[invokeId].BringToFront();
				this.applicationWindowShown.Set();
				return;
			}

			ApplicationForm newWindow = new ApplicationForm();
			windows.Add(invokeId, newWindow);
			newWindow.Text = windowTitle;
			newWindow.FormClosed += new FormClosedEventHandler(this.OnWindowclosed);
			newWindow.Closing += this.newWindow_Closing;
			
			HMIActiveX hmiActiveX = new HMIActiveX();
			hmiActiveX.Init(invokeId, functionCall, this.dtmWrapper);
			newWindow.invokeId = invokeId;
			newWindow.SetEmbeddedHMI(hmiActiveX);
			newWindow.Show();
			newWindow.BringToFront();
			this.applicationWindowShown.Set();

			Application.Run(newWindow);
		}

		#endregion

		#endregion Internal services and events

		public bool StartApplication(string invokeId, string functionCall, string windowTitle)
		{
			object[] parameters = { invokeId, functionCall, windowTitle };
			this.currentThreadApplication = new Thread(this.StartApplicationAsync);
			this.currentThreadApplication.Start(parameters);
			// The window is registered by the application's thread: ExitApplication finds it once StartApplication has returned.
			this.applicationWindowShown.WaitOne();
			return true;
		}

		public bool ExitApplication(string invokeId)
		{
			bool returnvalue = false;
			ApplicationForm window = null;
			if (this.windows.ContainsKey(invokeId))
			{
				window = this.windows[invokeId];
				if (window.CanClose())
				{
					window.CloseApplicationForm();
					OnWindowclosed(windows[invokeId], null);
					this.windows.Remove(invokeId);
					returnvalue = true;
					if (this.currentThreadApplication != Thread.CurrentThread)
					{
						this.currentThreadApplication.Join();
					}
					this.currentThreadApplication = null;
				}
			}
			return returnvalue;
		}

		private void newWindow_Closing(object sender, CancelEventArgs e)
		{
			var window = (ApplicationForm)sender;
			if (!window.closing)
			{
				this.ExitApplication(window.invokeId);
			}
		}

		private void OnWindowclosed(object sender, FormClosedEventArgs e)
		{
			// We are in our own thread so the thread from the container
			// already left the method, we just need to notify it.
			var window = (ApplicationForm)sender;
			try
			{
				this.dtmEvents.OnApplicationClosed(window.invokeId);
			}
			catch (ExecutionEngineException)
			{
			}
			catch (Exception)
			{
			}
		}
	}
}
