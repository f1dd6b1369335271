/*
 * Turns DTM view requests into WinForms panels and keeps them in step with the DTM for as long as
 * they live. A function id or a panel id is resolved through a request/response round trip on
 * hmiuiMessaging into a RegisterViewRsp, which becomes a ScreenData entry in screensCollection.
 * The panel is then instantiated by reflection, its presenter is wired to the messaging handlers,
 * and its widgets, actions and referenced sub-panels are linked. Events pushed by the DTM arrive
 * in OnSpecificEventOccuredFromDtm and are routed to help, culture change, suspend/resume, owner
 * removal or the addressed panel's presenter. SetViewByFunctionId stores the bin directory and
 * domain id that later assembly paths and attribute names are built from.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Remoting;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using HMIManager.UIMessenger;

namespace HMIManager.Manager {
	/// <summary>
	/// Serves both as the HMI manager and as the panel loader that referenced panel containers call
	/// back into; every ScreenData it builds is kept in screensCollection until released.
	/// </summary>
	public class HMIManager : IHMIManager, KernelInterfaces.Architecture.IPanelLoader {
		/// <summary>
		/// Set by Release; after that GetViewByPanelId no longer asks the DTM about unknown panel
		/// ids and returns null for them.
		/// </summary>
		bool isReleaseMode;
		/// <summary>
		/// Taken from the messaging object in the constructor; when true, RetreiveUseOfScreen only
		/// builds screens whose registration declares multi-process support.
		/// </summary>
		readonly bool isMultiProcSupportedDtm = false;
		readonly HMIUIMessaging hmiuiMessaging;
		/// <summary>
		/// Used only for its InvokeRequired test; GetViewToDisplay replaces it with a control
		/// created on the calling thread when the current one belongs to another thread.
		/// </summary>
		System.Windows.Forms.Control creationThreadControl;
		DictionnaryScreens screensCollection;
		/// <summary>
		/// Both come from the last registration that SetViewByFunctionId added to the collection,
		/// and stay null until then.
		/// </summary>
		string binDirectoryPath;
		string dtmDomainId;
		/// <summary>
		/// Global enable switch written by ChangeAllPanelsState; it starts false, and while false
		/// ApplyPanelEnabledState disables every panel whatever state is requested.
		/// </summary>
		bool panelsEnabled;
		global::HMIManager.HelpManager.HelpFilter helpFilter;
		global::HMIManager.HelpManager.HMIHelpManager helpManager;
		/// <summary>
		/// Inserted between a panel id and a user count to name further instances of a referenced
		/// panel already in use, e.g. "P" with a count of 2 becomes "P#ReferencedPanel#2".
		/// </summary>
		public const string REFERENCED_PANEL_TAG = "#ReferencedPanel#";
		/// <summary>
		/// Joined as owner + "|" + this constant to key the per-owner virtual root entry that
		/// groups the referenced panels of that owner.
		/// </summary>
		public const string VIRTUAL_REFERENCED_ROOT_PANEL = "VIRTUAL_REFERENCED_ROOT_PANEL";
		/// <summary>
		/// Prefix for the ids of referenced-panel child entries, followed by "#" and a counter; the
		/// first child under a root is VIRTUAL_CHILD_REFERENCED_PANEL#1.
		/// </summary>
		public const string VIRTUAL_CHILD_REFERENCED_PANEL = "VIRTUAL_CHILD_REFERENCED_PANEL";
		FunctionalPanelGUITool functionalPanelGUITool;
		/// <summary>
		/// Maps the event name of a pending asynchronous action to the widget that launched it, so
		/// the later completion event can be routed back; a second launch under the same event name
		/// overwrites the first.
		/// </summary>
		Dictionary<string, GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl> actionLaunchers;
		/// <summary>
		/// Used to run owner removal on the UI thread; null when the constructor did not run under
		/// a WinForms synchronization context.
		/// </summary>
		System.Windows.Forms.WindowsFormsSynchronizationContext syncContext;
		Stopwatch applyCultureStopWatch;
		System.Globalization.CultureInfo currentCulture = new System.Globalization.CultureInfo("en-US");
		#region c'tor
		public HMIManager(KernelInterfaces.Techno.IAKUIMessaging akUiMessaging) {
			// The "as" cast leaves syncContext null when the current context exists but is not a
			// WinForms one.
			if (System.Threading.SynchronizationContext.Current != null) {
				syncContext = System.Threading.SynchronizationContext.Current as System.Windows.Forms.WindowsFormsSynchronizationContext;
			}
			screensCollection = new DictionnaryScreens();
			// Created on the constructing thread; GetViewToDisplay compares later callers against
			// it.
			creationThreadControl = new System.Windows.Forms.Control();
			isMultiProcSupportedDtm = akUiMessaging.IsMultiProc;
			hmiuiMessaging = new HMIUIMessaging(akUiMessaging);
			// From here on DTM events reach OnSpecificEventOccuredFromDtm, even before any screen
			// exists; events for unknown panel ids are ignored there.
			hmiuiMessaging.DtmEventOccured += OnSpecificEventOccuredFromDtm;

			actionLaunchers = new Dictionary<string, GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl>();
			// Given to every FunctionalPanel this manager instantiates, so such panels can open
			// and release other panels through this manager.
			functionalPanelGUITool = new FunctionalPanelGUITool(this);
			// Replaces the en-US default with the culture actually in use, which ChangeUICulture
			// compares against.
			currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			helpManager = new global::HMIManager.HelpManager.HMIHelpManager();
			helpManager.SetHMIManager(this);
			// F1 on a screen shows the help of the control's help context (its tag).
			helpFilter = new global::HMIManager.HelpManager.HelpFilter(helpManager.ShowHelp);
			// The filter sees messages of the process's WinForms message loops; Release removes it
			// again.
			System.Windows.Forms.Application.AddMessageFilter(helpFilter);
		}
		#endregion c'tor
		#region FUNCTION NAMESPACE

		/// <summary>
		/// Namespace URI the functionId attribute of FDTFunctionCall must be in; an attribute
		/// without this namespace is not found.
		/// </summary>
		public const string NS_FUNCTION_NAMESPACE = "x-schema:DTMFunctionsSchema.xml";
		#endregion

		#region IHMIManager members

		/// <summary>
		/// Returns null when the registration is unknown, when the DTM is multi-process but the
		/// panel is not, or when the entry already has a panel instance (see InstanciateNewScreen).
		/// </summary>
		public KernelInterfaces.Architecture.IScreen RetreiveUseOfScreen(string functionCallBufferXml) {
			KernelInterfaces.Architecture.IScreen screen = null;
			// Get id in  function id to retreive screen id. 
			string functionIdAttributValue = ExtractFunctionId(functionCallBufferXml);

			ScreenData screenData = SetViewByFunctionId(functionIdAttributValue);
			// e.g. a multi-process DTM with a single-process panel makes all three tests false and
			// the screen stays null; with a single-process DTM every found entry goes on to
			// CreateScreen.
			if (screenData == null || screenData.MultiProcSupported || (!this.isMultiProcSupportedDtm))
				screen = CreateScreen(screenData);
			return screen;
		}

		/// <summary>
		/// Reads forward to the first element whose qualified name is exactly FDTFunctionCall, so a
		/// prefixed name does not match; throws when that element or its namespaced functionId is
		/// missing, hence callers never get null.
		/// </summary>
		string ExtractFunctionId(string functionCall) {
			System.Xml.XmlReader reader = Tools.Xml.Reading.CreateXmlReader(functionCall, true, true, true);
			string functionIdAttributValue = null;

			while (reader.Read()) {
				if (reader.Name == "FDTFunctionCall") {
					functionIdAttributValue = reader.GetAttribute("functionId", NS_FUNCTION_NAMESPACE);
					break;
				}
			}
			if (functionIdAttributValue == null) {
				throw new Exception("Unable to extract the functionId, from the functionCall buffer.");
			}

			return functionIdAttributValue;
		}


		/// <summary>
		/// Unlike the function-id path this applies no multi-process check; it still yields null
		/// for an unknown id or an entry that already has a panel.
		/// </summary>
		public KernelInterfaces.Architecture.IScreen RetreiveUseOfScreenByPanelId(string panelId) {
			ScreenData screenData = GetViewByPanelId(panelId);
			return CreateScreen(screenData);
		}


		KernelInterfaces.Architecture.IScreen CreateScreen(ScreenData screenData) {
			return InstanciateNewScreen(screenData);
		}

		/// <summary>
		/// Only an entry without a Panel gets a new GUIUserScreen, so an entry reached a second
		/// time yields null instead of a second instance of its panel.
		/// </summary>
		ArchitectureLayer.HMI.IDomainScreen InstanciateNewScreen(ScreenData screenData) {

			ArchitectureLayer.HMI.IDomainScreen screen = null;

			if ((screenData != null) && (screenData.Panel == null)) {
				screen = new GUIUserScreen(GetViewToDisplay(screenData));
			}
			return screen;
		}


		public GUILibraryInterfaces.BaseClassContainer.IPanelContainer GetViewToDisplay(ScreenData screenData) {
			// When the caller is on another thread than the one owning creationThreadControl, a
			// new control is created on the current thread, so later checks are made against the
			// latest calling thread.
			if (this.creationThreadControl.InvokeRequired) {
				this.creationThreadControl = new System.Windows.Forms.Control();
				this.creationThreadControl.CreateControl();
			}
			return GetGraphicalScreen(screenData);
		}


		/// <summary>
		/// Builds a fresh panel on every call and overwrites screenData.Panel; GetPanel reuses an
		/// existing panel by checking Panel first. Functional properties are fetched only for
		/// single-process panels, and dialog user data is applied last, once the presenter exists.
		/// </summary>
		public GUILibraryInterfaces.BaseClassContainer.IPanelContainer GetGraphicalScreen(ScreenData screenData) {
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = null;
			if (screenData != null) {
				container = InitializeNewMultiProcPanel(screenData);
				if (!screenData.MultiProcSupported) {
					MapFunctionalPropertiesToPanel(screenData);
				}
				SetUserDataToDialogBox(screenData);
			}
			return container;
		}

		/// <summary>
		/// False when screenData is null; otherwise the result of ReleaseMultiProcPanel.
		/// </summary>
		public bool ReleaseGraphicalScreen(string panelId, ScreenData screenData) {
			bool bOk = false;
			if (screenData != null) {
				bOk = ReleaseMultiProcPanel(panelId, screenData);
			}
			return bOk;
		}


		/// <summary>
		/// Reuses the entry's panel if it has one, otherwise builds it; ids not yet in the
		/// collection are requested from the DTM through GetViewByPanelId.
		/// </summary>
		public GUILibraryInterfaces.BaseClassContainer.IPanelContainer GetPanel(string panelId) {
			ScreenData screenData = GetViewByPanelId(panelId);
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer panelContainer = null;
			if (screenData != null) {
				panelContainer = screenData.Panel ?? GetGraphicalScreen(screenData);
			}
			return panelContainer;
		}
		/// <summary>
		/// Only ids already in the collection are handled; the ScreenData is disposed and removed
		/// only when unregistering the panel succeeded, because &amp;&amp; skips the second call
		/// after a failure.
		/// </summary>
		public bool ReleasePanel(string panelId) {
			bool result = false;
			ScreenData screenData = screensCollection.GetScreenData(panelId);
			if (screenData != null) {
				result = ReleaseGraphicalScreen(panelId, screenData);
				result = result && ReleaseViewByPanelId(panelId, screenData);
			}
			return result;
		}
		#endregion
		/// <summary>
		/// Order matters: Panel is set before MapPanelPropertiesToPanel walks its controls, and
		/// IsLinked is set only at the end because MapPanelPropertiesToPanel does nothing for an
		/// entry already marked linked. The cast requires the reflected type to be a
		/// PanelContainer.
		/// </summary>
		GUILibraryInterfaces.BaseClassContainer.PanelContainer InitializeNewMultiProcPanel(ScreenData screenData) {
			GUILibraryInterfaces.BaseClassContainer.PanelContainer mainPanel = (GUILibraryInterfaces.BaseClassContainer.PanelContainer)(Tools.Reflection.Load.InstanciateByReflection(screenData.Assembly, screenData.FullTypeName));
			screenData.Panel = mainPanel;
			// The help context from the DTM is put in front of whatever Tag the panel already has,
			// e.g. context "C" and tag "T" give "CT"; the F1 filter reads this tag.
			screenData.Panel.Tag = GetHelpContextByPanelId(screenData.Id) + screenData.Panel.Tag;
			screenData.Panel.AllowModification = screenData.AllowModification;
			GUILibraryInterfaces.FunctionalPanel.FunctionalPanel funcPanel = screenData.Panel as GUILibraryInterfaces.FunctionalPanel.FunctionalPanel;
			if (funcPanel != null) {
				funcPanel.SetGUITool(this.functionalPanelGUITool);
			}
			MapPanelPropertiesToPanel(screenData, screenData.Panel);
			screenData.Presenter = mainPanel.CreateHMIPresenter(screenData.Id);
			if (screenData.Presenter != null) {
				// Presenter requests go straight to the messaging object; ReleaseMultiProcPanel
				// detaches these same three handlers.
				screenData.Presenter.SendUIRequestHandler += hmiuiMessaging.SendUIRequestAsync;
				screenData.Presenter.WaitUIResponseHandler += hmiuiMessaging.WaitUIResponseAsync;
				screenData.Presenter.SendSyncUIRequestHandler += hmiuiMessaging.SendUIRequestSync;
				screenData.Presenter.Initialize(screenData.GetPSProperties());
				screenData.Presenter.HelpManager = helpManager;
			}
			screenData.IsLinked = true;
			return mainPanel;
		}

		/// <summary>
		/// Re-applies currentCulture to the panel and, recursively, to every referenced panel
		/// entry, all between one SuspendUI and ResumeUI on the outer panel; entries without a
		/// panel are skipped with their sub-entries.
		/// </summary>
		void ApplyCultureOnPanel(ScreenData ScreenData) {
			if (ScreenData.Panel != null) {
				ScreenData.Panel.SuspendUI();
				ScreenData.Panel.ChangeUICulture(this.currentCulture);
				foreach (var referencedPanelPair in ScreenData.ReferencedPanelsList) {
					ApplyCultureOnPanel(referencedPanelPair.Value);
				}
				ScreenData.Panel.ResumeUI();
			}
		}

		#region private members

		/// <summary>
		/// Plain concatenation with no separator added: "dir\" and "a.dll" give "dir\a.dll", so the
		/// bin path must end with a separator. While binDirectoryPath is null the StringBuilder
		/// starts empty and the result is the assembly string alone.
		/// </summary>
		string GetAssemblyPath(string assembly) {
			StringBuilder assemblyPath = new StringBuilder(binDirectoryPath);
			assemblyPath.Append(assembly);
			return assemblyPath.ToString();
		}

		/// <summary>
		/// return the screenData and create a new screenData if does not exist 
		/// Search the screen by panelId or more precisely by functionalUIId
		/// </summary>
		/// <param name="panelId"></param>
		/// <returns></returns>
		public ScreenData GetViewByPanelId(string panelId) {
			// Asks the DTM with function id -1 so the lookup goes by panel id; unlike
			// SetViewByFunctionId it leaves binDirectoryPath and dtmDomainId untouched and builds
			// the assembly path from whatever they hold.
			ScreenData screen = null;
			if (screensCollection.GetScreenData(panelId) == null) {
				if (this.isReleaseMode == false) {
					UIMessagesLibrary.UISpecificMessages.RegisterViewRsp register_view_rsp = GetRegisteredView(-1, panelId);
					GUILibraryInterfaces.BaseClassContainer.PanelContainer container = null;

					if (register_view_rsp != null) {

						ScreenData item = new ScreenData(
													 register_view_rsp.OwnerUIModule
													, register_view_rsp.PanelId
													, register_view_rsp.IsMultiProcPanel
													, GetAssemblyPath(register_view_rsp.AssemblyPath)
													, register_view_rsp.PanelFullNameType
													, register_view_rsp.IsDialogBox
													, register_view_rsp.IsEnabled
													, register_view_rsp.Visible
													, register_view_rsp.AllowModification
													, register_view_rsp.Configuration
													, container
													, null
													, this);
						screensCollection.Add(item.OwnerUIModule, item);
						screen = item;
					}
				}
			}
			else {
				screen = screensCollection.GetScreenData(panelId);
			}

			return screen;
		}
		/// <summary>
		/// release screen data
		/// </summary>
		/// <param name="panelId"></param>
		/// <param name="screen"></param>
		public bool ReleaseViewByPanelId(string panelId, ScreenData screen) {
			// The owner id is read before Dispose so the removal below does not depend on the
			// entry's state after disposal; a null screen returns false.
			bool bOk = false;
			if (screen != null) {
				string screenOwnerModuleId = screen.OwnerUIModule;
				screen.Dispose();
				screensCollection.Remove(screenOwnerModuleId, panelId);
				bOk = true;
			}
			return bOk;
		}

		/// <summary>
		/// return the screenData and create a new screenData if does not exist 
		/// </summary>
		/// <param name="strFunctionId"></param>
		/// <returns></returns>
		public ScreenData SetViewByFunctionId(string strFunctionId) {
			ScreenData screen = null;
			int functionId;
			// A function of the DTM's list is its number; a dialog the DTM opens itself is its panel id.
			UIMessagesLibrary.UISpecificMessages.RegisterViewRsp register_view_rsp = int.TryParse(strFunctionId, out functionId)
				? GetRegisteredView(functionId, String.Empty)
				: GetRegisteredView(-1, strFunctionId);
			// Only a registration whose PanelId is not yet in the collection creates an entry and
			// overwrites binDirectoryPath and dtmDomainId; a known one returns the existing entry,
			// and no reply returns null.
			if (register_view_rsp != null && screensCollection.GetScreenData(register_view_rsp.PanelId) == null) {

				// Used by GetAssemblyPath just below and by every later GetViewByPanelId.
				binDirectoryPath = register_view_rsp.BinaryPath;

				GUILibraryInterfaces.BaseClassContainer.PanelContainer container = null;

				// Later substituted for {domainId} in the attribute names of widget properties.
				dtmDomainId = register_view_rsp.DomainId;

				ScreenData item = new ScreenData(	
											 register_view_rsp.OwnerUIModule
											, register_view_rsp.PanelId
											, register_view_rsp.IsMultiProcPanel
											, GetAssemblyPath(register_view_rsp.AssemblyPath)
											, register_view_rsp.PanelFullNameType
											, register_view_rsp.IsDialogBox
											, register_view_rsp.IsEnabled
											, register_view_rsp.Visible
											, register_view_rsp.AllowModification
											, register_view_rsp.Configuration
											, container
											, null
											, this);
				screensCollection.Add(item.OwnerUIModule, item);
				screen = item;

			}
			else if (register_view_rsp != null) {
				screen = screensCollection.GetScreenData(register_view_rsp.PanelId);
			}

			return screen;
		}

		public void Release() {
			bool bOk = false;
			// Set first so that any GetViewByPanelId call made during teardown returns null
			// instead of messaging the DTM.
			this.isReleaseMode = true;
			System.Windows.Forms.Application.RemoveMessageFilter(helpFilter);
			// Releasing a screen removes the sub-panels it opened (a tab's screens) from the collection
			foreach (KeyValuePair<string, ScreenData> entry in new List<KeyValuePair<string, ScreenData>>(System.Linq.Enumerable.Cast<KeyValuePair<string, ScreenData>>(screensCollection))) {
				bOk = true;
				// The snapshot lets releases change the collection during the loop; an entry whose
				// key no longer maps to this same ScreenData was removed or replaced by an earlier
				// release and is skipped.
				if (screensCollection.GetScreenData(entry.Key) == entry.Value) {
					ReleaseMultiProcPanel(entry.Key, entry.Value);
				}
			}

			// Every entry still present is disposed, including those just released above.
			foreach (KeyValuePair<string, ScreenData> entry in screensCollection) {
				entry.Value.Dispose();
			}
			// bOk turns true only when the snapshot held at least one entry, so with an empty
			// collection the messaging object is neither unsubscribed nor released here.
			if (bOk) {
				screensCollection.Clear();
				this.hmiuiMessaging.DtmEventOccured -= OnSpecificEventOccuredFromDtm;
				this.hmiuiMessaging.Release();
			}
		}

		/// <summary>
		/// Order: the dialog result is passed on while the presenter is still alive, then the
		/// presenter is released, the view is unregistered on the DTM with function id -1, and only
		/// then the messaging handlers are detached and the ScreenData released. Multi-process
		/// dialogs hand their result to the presenter, single-process dialogs send it to the DTM;
		/// dialogs must be PSDialogBoxGeneric.
		/// </summary>
		private bool ReleaseMultiProcPanel(string screenId, ScreenData screen) {
			bool bOk = false;
			if (!string.IsNullOrEmpty(screenId) && (screen != null)) {
				if (screen.Presenter != null) {
					if (screen.IsDialogBox && screen.MultiProcSupported) {
						screen.Presenter.SetInfo("DialogResult", ((GUILibraryInterfaces.DialogBox.PSDialogBoxGeneric)(screen.Panel)).Result);
					}
					else if (screen.IsDialogBox) {
						this.SetDialogResult(screen.Id, ((GUILibraryInterfaces.DialogBox.PSDialogBoxGeneric)(screen.Panel)).Result);
					}
					screen.Presenter.Release();
				}
				this.ReleaseRegisteredView(-1, screenId);
				if (screen.Presenter != null) {
					screen.Presenter.SendUIRequestHandler -= hmiuiMessaging.SendUIRequestAsync;
					screen.Presenter.WaitUIResponseHandler -= hmiuiMessaging.WaitUIResponseAsync;
					screen.Presenter.SendSyncUIRequestHandler -= hmiuiMessaging.SendUIRequestSync;
				}
				screen.Release();
				bOk = true;
			}

			return bOk;
		}
		/// <summary>
		/// Blocks on the reply; null when there is none or it is of another type.
		/// MapFunctionalPropertiesToPanel needs a non-null result.
		/// </summary>
		Dictionary<string, object> RetreiveFunctionnalProperties(string panelId) {
			Dictionary<string, object> retValue = null;

			IAsyncResult asyncResutl = this.hmiuiMessaging.SendUIRetreiveFunctionnalProperties(panelId);
			var uiMessages = this.hmiuiMessaging.WaitUINoComResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				UIMessagesLibrary.UISpecificMessages.GetListFunctionnalPropertiesRsp getListFunctionnalPropertiesRsp = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.GetListFunctionnalPropertiesRsp);
				if (getListFunctionnalPropertiesRsp != null) {
					retValue = getListFunctionnalPropertiesRsp.FunctionalPropertiesDico;
				}
			}
			return retValue;
		}

		/// <summary>
		/// Waits for the reply and drops it, so the caller goes on only after the DTM has answered.
		/// </summary>
		void SetDialogResult(string panelId, object[] dialogResult) {
			IAsyncResult asynResult = this.hmiuiMessaging.SetDialogResult(panelId, dialogResult);
			this.hmiuiMessaging.WaitUINoComResponseAsync(this, asynResult);
		}

		/// <summary>
		/// Null when the reply is empty or not a GetUserDataRsp.
		/// </summary>
		object[] RetreiveUserData(string panelId) {
			object[] userData = null;

			IAsyncResult asyncResutl = this.hmiuiMessaging.SendRetreiveUserData(panelId);
			var uiMessages = this.hmiuiMessaging.WaitUINoComResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				UIMessagesLibrary.UISpecificMessages.GetUserDataRsp userDataMsg = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.GetUserDataRsp);
				if (userDataMsg != null) {
					userData = userDataMsg.UserData;
				}
			}
			return userData;
		}


		/// <summary>
		/// Packs the reply into four positional slots: file path, help navigator, help context,
		/// MIME type; callers index it by position. Null when the reply is missing or of another
		/// type.
		/// </summary>
		public object[] RetreiveHelpData(string deviceID) {
			object[] HelpData = null;

			IAsyncResult asyncResutl = this.hmiuiMessaging.SendRetreiveHelpData(deviceID);
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0) && uiMessages[0] is UIMessagesLibrary.UISpecificMessages.GetHelpDataRsp) {
				UIMessagesLibrary.UISpecificMessages.GetHelpDataRsp helpDataMsg = (UIMessagesLibrary.UISpecificMessages.GetHelpDataRsp)(uiMessages[0]);
				HelpData = new object[4] { helpDataMsg.FilePath, helpDataMsg.HelpNavigator, helpDataMsg.HelpContext, helpDataMsg.MimeType };
			}
			return HelpData;
		}

		/// <summary>
		/// Null when the reply is missing or not a GetFromExtraDataPMRsp.
		/// </summary>
		public object GetFromExtraDataPM(string attributeFullPath) {
			object result = null;
			IAsyncResult asyncResutl = this.hmiuiMessaging.SendGetFromExtraDataPM(attributeFullPath);
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				UIMessagesLibrary.UISpecificMessages.GetFromExtraDataPMRsp getFromExtraDataPMRsp = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.GetFromExtraDataPMRsp);
				if (getFromExtraDataPMRsp != null) {
					result = getFromExtraDataPMRsp.AttributeValue;
				}
			}
			return result;
		}

		/// <summary>
		/// Defaults to false when no usable reply arrives.
		/// </summary>
		public bool GetShowHelp() {
			bool showHelp = false;
			IAsyncResult asyncResutl = this.hmiuiMessaging.SendRetreiveShowHelpData();
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0) && (uiMessages[0] is UIMessagesLibrary.UISpecificMessages.GetShowHelpRsp)) {
				showHelp = ((UIMessagesLibrary.UISpecificMessages.GetShowHelpRsp)uiMessages[0]).ShowHelp;
			}
			return showHelp;
		}

		/// <summary>
		/// Defaults to an empty string when the reply is missing or of another type, so
		/// InitializeNewMultiProcPanel then leaves the panel's Tag as it was.
		/// </summary>
		public string GetHelpContextByPanelId(string panelId) {
			string helpContext = "";
			IAsyncResult asyncResutl = this.hmiuiMessaging.SendGetHelpContextByPanelId(panelId);
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				UIMessagesLibrary.UISpecificMessages.GetHelpContextByPanelIdRsp getHelpContextByPanelId = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.GetHelpContextByPanelIdRsp);
				if (getHelpContextByPanelId != null) {
					helpContext = getHelpContextByPanelId.HelpContext;
				}
			}
			return helpContext;
		}

		/// <summary>
		/// Function id -1 with a panel id asks by panel; a parsed function id with an empty panel
		/// id asks by function. Only the first reply message counts, and a reply of another type
		/// gives null.
		/// </summary>
		UIMessagesLibrary.UISpecificMessages.RegisterViewRsp GetRegisteredView(int uiFunctionId, string panelId) {
			IAsyncResult asyncResutl = this.hmiuiMessaging.SendUIViewRequestAsync(panelId, uiFunctionId);
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			UIMessagesLibrary.UISpecificMessages.RegisterViewRsp register_view_rsp = null;
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				register_view_rsp = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.RegisterViewRsp);
			}

			return register_view_rsp;
		}

		/// <summary>
		/// Same pattern as GetRegisteredView; the result is null when the first reply is not an
		/// UnRegisterViewRsp.
		/// </summary>
		UIMessagesLibrary.UISpecificMessages.UnRegisterViewRsp ReleaseRegisteredView(int uiFunctionId, string panelId) {
			IAsyncResult asyncResutl = this.hmiuiMessaging.SendUIReleaseViewRequestAsync(panelId, uiFunctionId);
			KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
			UIMessagesLibrary.UISpecificMessages.UnRegisterViewRsp register_view_rsp = null;
			if ((uiMessages != null) && (uiMessages.Length > 0)) {
				register_view_rsp = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.UnRegisterViewRsp);
			}
			return register_view_rsp;
		}

		/// <summary>
		/// Sends nothing and returns null when the action has no synchronous service id.
		/// </summary>
		UIMessagesLibrary.UISpecificMessages.ExecuteSyncActionRsp ExecuteSyncAction(string eventName, GUILibraryInterfaces.Common.ActionProperty action) {
			UIMessagesLibrary.UISpecificMessages.ExecuteSyncActionRsp result = null;
			if (!string.IsNullOrEmpty(action.SynchronousServiceId)) {
				IAsyncResult asyncResutl = this.hmiuiMessaging.SendUIExecuteSyncAction(eventName, action.SynchronousServiceId, null);
				KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
				if ((uiMessages != null) && (uiMessages.Length > 0)) {
					result = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.ExecuteSyncActionRsp);
				}
			}
			return result;
		}

		/// <summary>
		/// Gated on the asynchronous service id but sends both ids; the reply returned here is not
		/// the action's result, which arrives later as a UIDtmAsyncResponseEvent.
		/// </summary>
		UIMessagesLibrary.UISpecificMessages.OnExecuteAsyncActionRsp ExecuteAsyncAction(string eventName, GUILibraryInterfaces.Common.ActionProperty action, Delegate del) {
			UIMessagesLibrary.UISpecificMessages.OnExecuteAsyncActionRsp result = null;
			if (!string.IsNullOrEmpty(action.AsynchronousServiceId)) {
				IAsyncResult asyncResutl = this.hmiuiMessaging.SendUIExecuteAsyncAction(eventName, action.SynchronousServiceId, action.AsynchronousServiceId, null);
				KernelInterfaces.Techno.UiResponseMessage[] uiMessages = this.hmiuiMessaging.WaitUIResponseAsync(this, asyncResutl);
				if ((uiMessages != null) && (uiMessages.Length > 0)) {
					result = (uiMessages[0] as UIMessagesLibrary.UISpecificMessages.OnExecuteAsyncActionRsp);
				}
			}
			return result;
		}

		/// <summary>
		/// Indexes GetScreenIdsList by panel id directly, so the entry must already be in the
		/// collection. Multi-process dialogs take their user data from the presenter's "UserData"
		/// info, other dialogs fetch it from the DTM; non-dialogs and panels that are not
		/// PSDialogBoxGeneric receive nothing.
		/// </summary>
		public void SetUserDataToDialogBox(ScreenData screenData) {
			string panelId = screenData.Id;
			bool dialogBox = IsDialogBox(panelId);
			var panelContainer = screensCollection.GetScreenIdsList()[panelId].Panel;
			object[] userData = null;
			if (dialogBox && screenData.MultiProcSupported) {
				userData = screenData.Presenter.GetInfo("UserData") as object[];
			}
			else if (dialogBox) {
				userData = RetreiveUserData(panelId);
			}
			if (panelContainer is GUILibraryInterfaces.DialogBox.PSDialogBoxGeneric && dialogBox && panelContainer != null) {
				((GUILibraryInterfaces.DialogBox.PSDialogBoxGeneric)panelContainer).SetUserData(userData);
			}
		}
		/// <summary>
		/// Check if the view is a dialog box
		/// </summary>
		/// <param name="panelId"></param>
		/// <returns></returns>
		public bool IsDialogBox(string panelId) {
			bool dialogBox = false;
			// Ids not in the collection report false.
			if (screensCollection.GetScreenIdsList().ContainsKey(panelId)) {
				dialogBox = screensCollection.GetScreenIdsList()[panelId].IsDialogBox;
			}
			return dialogBox;
		}

		#endregion

		#region FunctionalPanelGUITool
		/// <summary>
		/// Forwards the panel requests of functional panels to the owning manager; Unload drops
		/// that reference, and the other methods need it to be set.
		/// </summary>
		class FunctionalPanelGUITool : GUILibraryInterfaces.FunctionalPanel.FunctionalPanel.IGUITool {
			HMIManager hmiManager;

			public FunctionalPanelGUITool(HMIManager hmiManager) {
				this.hmiManager = hmiManager;
			}

			public void Unload() {
				hmiManager = null;
			}

			public GUILibraryInterfaces.BaseClassContainer.IPanelContainer GetPanel(string thePanelId) {
				return hmiManager.GetPanel(thePanelId);
			}

			public bool ReleasePanel(string thePanelId) {
				return hmiManager.ReleasePanel(thePanelId);
			}

			public void GetReferencedPanel(string uiOwner, GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer referencedPanelContainer) {
				hmiManager.GetReferencedPanel(uiOwner, referencedPanelContainer);
			}
			public void ReleaseReferencedPanel(string uiOwner, GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer referencedPanelContainer) {
				hmiManager.ReleaseReferencedPanel(uiOwner, referencedPanelContainer);
			}

			public void ChangePanelVisibility(string panelId, bool visible) {
				hmiManager.ChangePanelVisibility(panelId, visible);
			}
		}
		#endregion
		#region Mapping Properties

		/// <summary>
		/// Loads the functional properties of the panel (!= linked attributes from PM) from the server process, for a single host,
		/// and applies the configuration set on the panel.
		/// </summary>
		/// <param name="rootPanel"></param>
		void MapFunctionalPropertiesToPanel(ScreenData rootPanel) {
			Dictionary<string, object> funcProperties = this.RetreiveFunctionnalProperties(rootPanel.Id);
			// The dictionary must hold a "KERNEL" entry; the kernel is set before the
			// configuration, and the loop below applies the KERNEL key again like any other
			// property.
			rootPanel.Panel.SetKernel((ArchitectureLayer.Architecture.IKernel)funcProperties["KERNEL"]);
			if (!string.IsNullOrEmpty(rootPanel.Configuration)) {
				rootPanel.Panel.SetConfiguration(rootPanel.Configuration);
			}
			foreach (KeyValuePair<string, object> keyValue in funcProperties) {
				string key = keyValue.Key;

				// Keys carrying a "#" suffix are reduced to their base name, e.g.
				// "UNREGISTER_CLIENT#7" becomes "UNREGISTER_CLIENT". The UNREGISTER test comes
				// first because "UNREGISTER_CLIENT#" also contains "REGISTER_CLIENT#".
				if (key.Contains("UNREGISTER_CLIENT#")) {
					key = "UNREGISTER_CLIENT";
				}
				else if (key.Contains("REGISTER_CLIENT#")) {
					key = "REGISTER_CLIENT";
				}
				rootPanel.Panel.ApplyProperty(key, keyValue.Value);
			}
		}
		/// <summary>
		/// Loads the linked properties of the loaded panels,
		/// and registers the panels with eachother for widgets, attributes and information communication
		/// within a single host or multiple hosts
		/// </summary>
		/// <param name="rootPanel"></param>
		/// <param name="control"></param>
		void MapPanelPropertiesToPanel(ScreenData rootPanel, System.Windows.Forms.Control control) {
			// Recursive walk over the control tree; one control may be a widget, an action control
			// and a referenced container at once. Recursion stops at referenced panel containers,
			// whose content is linked through ParseReferencedPanelContainer, and nothing happens
			// for an entry already marked IsLinked.
			if (!rootPanel.IsLinked) {
				GUILibraryInterfaces.LinkerWidgetToPM.IWidgetControl widgetControl = control as GUILibraryInterfaces.LinkerWidgetToPM.IWidgetControl;
				if (widgetControl != null) {
					SubscribePropertiesToAttributes(rootPanel, widgetControl);
				}
				GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl actionsControl = control as GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl;
				if (actionsControl != null) {
					actionsControl.SetActionSubscriber(rootPanel);
				}
				GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer panelContainer = control as GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer;
				if (panelContainer != null) {
					ParseReferencedPanelContainer(rootPanel, panelContainer);
				}
				else {
					foreach (System.Windows.Forms.Control controlInRoot in control.Controls) {
						MapPanelPropertiesToPanel(rootPanel, controlInRoot);
					}
				}
			}
		}

		/// <summary>
		/// Retrieves the attributes subscribed by widgets on the panel (process by process or per module),
		/// and maps them to their respective widgets and attributes
		/// </summary>
		/// <param name="rootPanel"></param>
		/// <param name="widget"></param>
		void SubscribePropertiesToAttributes(ScreenData rootPanel, GUILibraryInterfaces.LinkerWidgetToPM.IWidgetControl widget) {
			// Placeholders are expanded, e.g. owner "M1" and domain "D" turn
			// "{moduleId}.{domainId}.x" into "M1.D.x"; while dtmDomainId is null, Replace removes
			// "{domainId}". Properties without an attribute name are skipped.
			widget.SetPropertiesSubscriber(rootPanel);
			foreach (KeyValuePair<string, GUILibraryInterfaces.Common.PropertyModel.PropertyModel> kvp in widget.GetAttributesPropertiesList()) {
				string propPmName = kvp.Value.AttributeName;
				if (!string.IsNullOrEmpty(propPmName)) {
					propPmName = propPmName.Replace("{moduleId}", rootPanel.OwnerUIModule)
						.Replace("{domainId}", dtmDomainId);
					rootPanel.CreateWidgetPropertyLink(new GUILibraryInterfaces.LinkerWidgetToPM.WidgetProperty(widget, kvp.Key), propPmName);

				}
			}
		}

		#endregion
		#region Actions
		/// <summary>
		/// Sync actions wait for the reply and notify the nearest enclosing PanelContainer; async
		/// actions record their launcher under the event name and return, and
		/// OnEventAsyncExecuteActionFinished finishes them.
		/// </summary>
		public void ExecuteAction(GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl widgetActions, string eventName, GUILibraryInterfaces.Common.ActionProperty action) {
			if (action.ActionType == GUILibraryInterfaces.Common.ActionType.Sync) {
				var result = ExecuteSyncAction(eventName, action);
				if (result != null) {
					// Requires widgetActions to be a Control placed inside a PanelContainer; no
					// notification is sent when the DTM gives no ExecuteSyncActionRsp.
					GUILibraryInterfaces.BaseClassContainer.PanelContainer panelContainer = FindParentPanelContainer(widgetActions as System.Windows.Forms.Control);
					panelContainer.NotifySynchronousActionFinished(widgetActions, eventName, result.SynchronousServiceId, (object[])(object)result.SyncResult);
				}
			}
			else if (action.ActionType == GUILibraryInterfaces.Common.ActionType.Async) {
				actionLaunchers[eventName] = widgetActions;
				// Get a callback to trigger the response to the asynchronous action.
				ExecuteAsyncAction(eventName, action, null);
			}
		}
		/// <summary>
		/// The launcher is looked up and then removed, so each recorded launch is answered once; an
		/// EventTrigger never recorded by ExecuteAction makes the dictionary indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public void OnEventAsyncExecuteActionFinished(UIMessagesLibrary.UISpecificMessages.OnAsyncActionEvent eventMessage) {
			GUILibraryInterfaces.LinkerWidgetToPM.IActionsControl widgetActions;
			widgetActions = actionLaunchers[eventMessage.EventTrigger];
			actionLaunchers.Remove(eventMessage.EventTrigger);

			GUILibraryInterfaces.BaseClassContainer.PanelContainer panelContainer;

			panelContainer = FindParentPanelContainer(widgetActions as System.Windows.Forms.Control);
			panelContainer.NotifyAsynchronousActionFinished(widgetActions, eventMessage.EventTrigger, eventMessage.AsynchronousServiceId, (object[])(object)eventMessage.AsyncResult, eventMessage.SynchronousServiceId, (object[])(object)eventMessage.SyncResult);
		}

		/// <summary>
		/// Starts from the control's parent, so the control itself is never returned, and walks up
		/// recursively; null when no ancestor is a PanelContainer.
		/// </summary>
		static GUILibraryInterfaces.BaseClassContainer.PanelContainer FindParentPanelContainer(System.Windows.Forms.Control control) {
			GUILibraryInterfaces.BaseClassContainer.PanelContainer panelContainer = null;
			if (control.Parent != null) {
				if (control.Parent is GUILibraryInterfaces.BaseClassContainer.PanelContainer) {
					panelContainer = (GUILibraryInterfaces.BaseClassContainer.PanelContainer)control.Parent;
				}
				else {
					panelContainer = FindParentPanelContainer(control.Parent);
				}
			}
			return panelContainer;
		}
		#endregion
		#region BinDirectoryPath data
		/// <summary>
		/// return global environment path 
		/// </summary>
		/// <returns></returns>
		public object GetFullAbsoluteBinPath() {
			return binDirectoryPath;
		}

		#endregion


		#region ReferencedPanel IPanelLoader
		/// <summary>
		/// Ensures the owner has a virtual root entry keyed owner|VIRTUAL_REFERENCED_ROOT_PANEL,
		/// then builds a child entry numbered from the root's current referenced count, so the
		/// first is #1. A container already in the root's list keeps its existing entry and the new
		/// child is not used.
		/// </summary>
		public void GetReferencedPanel(string uiOwner, GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer referencedPanelContainer) {
			ScreenData rootPanel = null;
			if (screensCollection.ContainsKey(uiOwner)) {

				if (!screensCollection.GetScreensByUIOwner(uiOwner).ContainsKey(uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL)) {

					rootPanel = new ScreenData(uiOwner, uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL, false, "", "", false, false, false, false, "", null, null, this);
					screensCollection.Add(uiOwner, rootPanel);
				}
			}
			else {
				rootPanel = new ScreenData(uiOwner, uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL, false, "", "", false, false, false, false, "", null, null, this);
				screensCollection.Add(uiOwner, rootPanel);
			}

			// Read back from the collection so the root is found whichever branch above ran.
			rootPanel = screensCollection.GetScreensByUIOwner(uiOwner)[uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL];
			string panelId = VIRTUAL_CHILD_REFERENCED_PANEL + "#" + (rootPanel.ReferencedPanelsList.Count + 1); ;
			ScreenData panelData = new ScreenData(uiOwner, panelId, false, "", "", false, false, false, false, "", referencedPanelContainer, rootPanel, this);
			if (rootPanel.ReferencedPanelsList.ContainsKey(referencedPanelContainer) == false) {
				rootPanel.ReferencedPanelsList.Add(referencedPanelContainer, panelData);
				rootPanel.AddUser(panelData.OwnerUIModule, panelData.Id);
				// The child entry acts as the root for the panel the container references, which
				// is loaded and placed inside the container.
				ParseReferencedPanelContainer(panelData, referencedPanelContainer);
			}
		}
		/// <summary>
		/// Acts only when the owner is known, the container has a child and the container was
		/// registered under the owner's virtual root. The layout is destroyed first, then preloaded
		/// panels are detached, then the entry and its user registration are removed.
		/// </summary>
		public void ReleaseReferencedPanel(string uiOwner, GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer referencedPanelContainer) {

			if (screensCollection.ContainsKey(uiOwner) && referencedPanelContainer.HasChild())
		{

				if (screensCollection.GetScreensByUIOwner(uiOwner).ContainsKey(uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL)) {

					ScreenData rootPanel = screensCollection.GetScreensByUIOwner(uiOwner)[uiOwner + "|" + HMIManager.VIRTUAL_REFERENCED_ROOT_PANEL];
					if (rootPanel.ReferencedPanelsList.ContainsKey(referencedPanelContainer)) {
						ScreenData panelContainer = rootPanel.ReferencedPanelsList[referencedPanelContainer];
						referencedPanelContainer.DestroyLayout();
						DetachThePreloadedPanels(panelContainer);
						if (rootPanel.ReferencedPanelsList.ContainsKey(referencedPanelContainer)) {
							rootPanel.ReferencedPanelsList.Remove(referencedPanelContainer);
							rootPanel.RemoveUser(uiOwner, panelContainer.Id);
						}
					}
				}
			}
		}
		/// <summary>
		/// Recursive. A sub-entry that is itself an original (OriginalPanel null) is detached from
		/// its parent only if RemoveUser reports success for this entry, and marked free for reuse;
		/// a copy is recursed into and its list cleared. Then this entry: a copy unregisters from
		/// its original, an original is unparented and freed.
		/// </summary>
		void DetachThePreloadedPanels(ScreenData panelData) {
			foreach (KeyValuePair<GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer, ScreenData> element in panelData.ReferencedPanelsList) {
				if (element.Value.OriginalPanel == null) {
					if (element.Value.RemoveUser(panelData.OwnerUIModule, panelData.Id)) {
						// Visible is read before clearing Parent and written back after, so the
						// detached panel keeps its visibility setting.
						bool visible = element.Value.Panel.Visible;
						element.Value.Panel.Parent = null;
						element.Value.Panel.Visible = visible;
						element.Value.InstanceIsUsed = false;
					}
				}
				else if (element.Value.OriginalPanel != null) {
					DetachThePreloadedPanels(element.Value);
					element.Value.ReferencedPanelsList.Clear();
				}
			}
			ScreenData panelPreLoaded = panelData.OriginalPanel;
			if (panelPreLoaded != null) {
				if (panelPreLoaded.RemoveUser(panelData.OwnerUIModule, panelData.Id) == false) {
				}
			}
			else {
				if (panelData.Panel != null) {
					panelData.Panel.Parent = null;
				}
				panelData.InstanceIsUsed = false;
			}
			panelData.ReferencedPanelsList.Clear();
		}

		/// <summary>
		/// The first user of a panel id gets the shared instance; later users get a fresh instance
		/// of the same type, created through its assembly and linked to the original through
		/// OriginalPanel. e.g. with UsersListCount 1, id "P" becomes "P#ReferencedPanel#1".
		/// </summary>
		public void ParseReferencedPanelContainer(ScreenData rootPanel, GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer referencedPanelContainer) {
			GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer panelContainer = referencedPanelContainer;
			string panelId = panelContainer.PSReferencedPanelId.identifierPanel;
			ScreenData panelData = LoadPanelData(panelId);
			if (panelData != null) {
				ScreenData screenDataInstance = null;
				if (panelData.InstanceIsUsed == false) {
					screenDataInstance = panelData;
					panelData.InstanceIsUsed = true;
					panelData.AddUser(rootPanel.OwnerUIModule, rootPanel.Id);
				}
				else {

					// Building a copy needs the original's Panel, which LoadPanelData has
					// instantiated.
					Type typePanel = panelData.Panel.GetType();
					panelId += REFERENCED_PANEL_TAG + panelData.UsersListCount;
					GUILibraryInterfaces.BaseClassContainer.PanelContainer newPanel = typePanel.Assembly.CreateInstance(typePanel.FullName) as GUILibraryInterfaces.BaseClassContainer.PanelContainer;
					screenDataInstance = new ScreenData(rootPanel.OwnerUIModule, panelId, false
								 , typePanel.Assembly.GetName().ToString()
								 , typePanel.FullName
								 , panelData.IsDialogBox
								 , panelData.IsEnabled
								 , panelData.Visible
								 , panelData.AllowModification
								 , panelData.Configuration
								 , newPanel// new panel instance
								 , panelData// link the original panel
								 , this);

					panelData.AddUser(rootPanel.OwnerUIModule, panelId);
					// For the copy only widgets, actions and nested containers are linked in this
					// method; no presenter or functional properties are set up for it here.
					MapPanelPropertiesToPanel(screenDataInstance, screenDataInstance.Panel);
				}

				rootPanel.ReferencedPanelsList.Add(referencedPanelContainer, screenDataInstance);
				// Fills the container with no margin; the container is sized to the panel before
				// the panel is added.
				screenDataInstance.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
				screenDataInstance.Panel.Margin = new System.Windows.Forms.Padding(0);
				// A container holds one referenced panel; loading into a container that already
				// has controls throws, as the message says, until ReleaseReferencedPanel empties
				// it.
				if (panelContainer.Controls.Count == 0) {
					panelContainer.Size = screenDataInstance.Panel.Size;
					panelContainer.Controls.Add(screenDataInstance.Panel);
				}
				else {
					throw new Exception("GUIManager: a referenced panel is already added - Call ReleaseReferencedPanel before the GetReferencedPanel");
				}
			}
		}

		/// <summary>
		/// Known ids come from the collection, unknown ones are requested from the DTM; either way
		/// the panel is instantiated if it has none yet. Null when the DTM does not know the id or
		/// release mode is on.
		/// </summary>
		private ScreenData LoadPanelData(string panelId) {
			ScreenData panelData = screensCollection.GetScreenData(panelId);
			if (panelData == null) {
				panelData = this.GetViewByPanelId(panelId);
			}
			LoadPanelData_Internal(panelData);
			return panelData;
		}

		/// <summary>
		/// Same steps as GetGraphicalScreen, but skipped for an entry that already has a Panel, so
		/// a preloaded instance is reused.
		/// </summary>
		void LoadPanelData_Internal(ScreenData screenData) {
			if ((screenData != null) && (screenData.Panel == null)) {
				InitializeNewMultiProcPanel(screenData);

				if (!screenData.MultiProcSupported) {
					MapFunctionalPropertiesToPanel(screenData);
				}
				SetUserDataToDialogBox(screenData);
			}
		}

		#endregion ReferencedPanel

		#region Event Queue

		/// <summary>
		/// Thread Reception to notify udpate from Dtm.
		/// </summary>
		public void OnSpecificEventOccuredFromDtm(KernelInterfaces.Techno.UiEventMessage[] eventMessages) {
			// Messages without a PanelId are manager-level commands, matched on exact runtime type
			// (subclasses do not match) and then on a request string; unknown strings are ignored.
			// Messages with a PanelId go to that panel, and are dropped when the panel or its
			// presenter is unknown.
			for (ushort idx = 0; idx < eventMessages.Length; idx++) {
				KernelInterfaces.Techno.UiEventMessage eventMessage = eventMessages[idx];
				// If the the UIMessage is not an UIEvent (attribute change notification)
				if (eventMessage.PanelId == null) {
					// Local HMI events to be executed by HMIManager
					if (eventMessage.GetType() == typeof(UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage)) {
						switch (((UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage)eventMessage).RequestType) {
							case "suspendUIEvent":
								// Classic suspendUI method
								this.SupendUI();
								break;
							case "resumeUIEvent":
								// Classic resumeUI method
								this.ResumeUI();
								break;
							case "RemoveScreenCollectionFromUIOwner":
								// To remove a Screen collection ( View to delete by Dtm )
								string ownerId = ((UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage)eventMessage).Message;
								// Removal runs synchronously on the UI thread captured at
								// construction when there is one; otherwise it runs on the calling
								// thread.
								if (this.syncContext != null) {
									this.syncContext.Send(this.RemoveUIOwners, ownerId);
								}
								else {
									this.screensCollection.RemoveUIOwner(ownerId);
								}
								break;
							case "changeUICultureEvent":
								// Value must be a culture name GetCultureInfo knows, otherwise it
								// throws CultureNotFoundException.
								System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo(((UIMessagesLibrary.UISpecificMessages.HMILocaleEventMessage)eventMessage).Value);
								ChangeUICulture(culture);

								break;
							case "UIDtmAsyncResponseEvent":
								// Assumes a local event with this request type is an
								// OnAsyncActionEvent; the cast throws otherwise.
								OnEventAsyncExecuteActionFinished((UIMessagesLibrary.UISpecificMessages.OnAsyncActionEvent)eventMessage);
								break;
						}
					}
					else if (eventMessage.GetType() == typeof(UIMessagesLibrary.UISpecificMessages.HMIEventMessage)) {
						switch (((UIMessagesLibrary.UISpecificMessages.HMIEventMessage)eventMessage).HmiEvent) {
							// Both cases pass a fixed help id to the help manager and do nothing
							// if it is null.
							case "ShowDtmCHMFile":
								if (helpManager != null) {
									helpManager.ShowHelp("HHID=DTMHelp");
								}
								break;
							case "ShowProgMnCHMFile":
								if (helpManager != null) {
									helpManager.ShowHelp("HHID=ProgrammingManual");
								}
								break;
						}
					}
				}
				else         // If the UiMessage is an UiEvent (attribute change notification)
				{
					ScreenData screenData = this.screensCollection.GetScreenData(eventMessage.PanelId);
					if ((screenData != null) && (screenData.Presenter != null)) {
						// Linked property changes are handed to the ScreenData on the calling
						// thread; no marshalling is done here.
						if (eventMessage.GetType() == typeof(UIMessagesLibrary.UISpecificMessages.NotificationLinkedPropertyChanged)) {
							UIMessagesLibrary.UISpecificMessages.NotificationLinkedPropertyChanged notificationLinkedPropertyChanged = (UIMessagesLibrary.UISpecificMessages.NotificationLinkedPropertyChanged)eventMessage;
							screenData.LinkedDataHasChanged(notificationLinkedPropertyChanged.PropertyName, notificationLinkedPropertyChanged.PropertyValue);
						}
						else if (eventMessage.GetType() == typeof(UIMessagesLibrary.UISpecificMessages.AllowModificationEventMessage)) {
							UIMessagesLibrary.UISpecificMessages.AllowModificationEventMessage hmiEventMessage = (UIMessagesLibrary.UISpecificMessages.AllowModificationEventMessage)eventMessage;
							// Off the panel's thread the change is queued with BeginInvoke and
							// this loop continues without waiting.
							if (screenData.Panel.InvokeRequired) {
								screenData.Panel.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate {
									screenData.Panel.SetAllowModificationValue(hmiEventMessage.Value);

								});
							}
							else {
								screenData.Panel.SetAllowModificationValue(hmiEventMessage.Value);
							}
						}

						else if (screenData.Panel != null && screenData.Panel.InvokeRequired) {
							// Send messages to the presenter methods in the panel's thread context
							screenData.Panel.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate {
								screenData.Presenter.SetMessagesFromExternal(new KernelInterfaces.Techno.UiEventMessage[] { eventMessage });
							});
						}
						else {
							screenData.Presenter.SetMessagesFromExternal(new KernelInterfaces.Techno.UiEventMessage[] { eventMessage });
						}
					}
				}
			}
		}
		/// <summary>
		/// Matches the SendOrPostCallback signature used by syncContext.Send; a non-string argument
		/// is ignored.
		/// </summary>
		private void RemoveUIOwners(object ownerId) {
			string owner = ownerId as string;
			if (owner != null) {
				this.screensCollection.RemoveUIOwner(owner);
			}
		}


		/// <summary>
		/// Expects a two-element array of {UiEventMessage[], ScreenData}; any other shape, or a
		/// missing ScreenData, is ignored.
		/// </summary>
		private void SetMessagesFromExternal(object data) {
			if (data != null) {
				if (data is object[]) {
					object[] valuesToTreat = data as object[];
					if ((valuesToTreat != null) && (valuesToTreat.Length == 2)) {
						KernelInterfaces.Techno.UiEventMessage[] eventMessages = valuesToTreat[0] as KernelInterfaces.Techno.UiEventMessage[];
						ScreenData screenData = valuesToTreat[1] as ScreenData;
						if (screenData != null) {
							// Send messages to the presenter methods
							screenData.Presenter.SetMessagesFromExternal(eventMessages);
						}
					}
				}
			}
		}


		#endregion
		/// <summary>
		/// CultureInfo has no == overload, so != compares references and an equal but distinct
		/// object still runs a full update. The calling thread's UI culture is set, then each panel
		/// is updated on its own thread when needed; currentCulture changes before queued updates
		/// may have run.
		/// </summary>
		public void ChangeUICulture(System.Globalization.CultureInfo newCulture) {
			if (this.currentCulture != newCulture) {
				System.Threading.Thread.CurrentThread.CurrentUICulture = newCulture;
				foreach (KeyValuePair<string, ScreenData> element in screensCollection) {
					// Entries without a panel, such as virtual roots or panels not yet
					// instantiated, are skipped.
					GUILibraryInterfaces.Architecture.IUICulture localizedPanel = element.Value.Panel;
					System.Windows.Forms.Control control = localizedPanel as System.Windows.Forms.Control;
					if (control != null && control.InvokeRequired) {
						control.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate {
							if (localizedPanel != null) {
								localizedPanel.SuspendUI();
								localizedPanel.ChangeUICulture(newCulture);
								localizedPanel.ResumeUI();
							}
						});
					}
					else if (localizedPanel != null) {
						localizedPanel.SuspendUI();
						localizedPanel.ChangeUICulture(newCulture);
						localizedPanel.ResumeUI();
					}
				}
				this.currentCulture = newCulture;
			}
		}

		/// <summary>
		/// Suspends every instantiated panel on the calling thread; the suspendUIEvent case calls
		/// it directly from the event thread.
		/// </summary>
		public void SupendUI() {
			foreach (KeyValuePair<string, ScreenData> element in screensCollection) {
				GUILibraryInterfaces.Architecture.IUICulture localizedPanel = element.Value.Panel;
				if (localizedPanel != null) {
					localizedPanel.SuspendUI();
				}
			}
		}
		/// <summary>
		/// Counterpart of SupendUI, resuming every instantiated panel on the calling thread.
		/// </summary>
		public void ResumeUI() {
			foreach (KeyValuePair<string, ScreenData> element in screensCollection) {
				GUILibraryInterfaces.Architecture.IUICulture localizedPanel = element.Value.Panel;
				if (localizedPanel != null) {
					localizedPanel.ResumeUI();
				}
			}
		}

		#region HMIManager handler


		/// <summary>
		/// GetPanel builds the panel if needed, so this can trigger DTM requests and panel
		/// creation; unknown ids are ignored.
		/// </summary>
		public void ChangePanelVisibility(string panelId, bool visible) {
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = this.GetPanel(panelId);
			if (container != null) {
				container.Visible = visible;
			}
		}

		/// <summary>
		/// IsEnabled always records the request; the panel itself is enabled only when both the
		/// global switch and the request are true. e.g. panelsEnabled false and enable true give
		/// IsEnabled true but Panel.Enabled false.
		/// </summary>
		void ApplyPanelEnabledState(ScreenData screenData, bool enable) {
			screenData.IsEnabled = enable;
			if (screenData.Panel != null) {
				if (this.panelsEnabled) {
					screenData.Panel.Enabled = enable;
				}
				else {
					screenData.Panel.Enabled = this.panelsEnabled;
				}
			}
		}

		/// <summary>
		/// Unknown ids are ignored; an entry without a Panel only has IsEnabled updated, which
		/// later panel code can read.
		/// </summary>
		public void ChangePanelEnableState(string panelId, bool enable) {
			//apply on panel not loaded
			if (screensCollection.GetScreenIdsList().ContainsKey(panelId)) {
				ScreenData screenData = screensCollection.GetScreenIdsList()[panelId];
				ApplyPanelEnabledState(screenData, enable);
			}
		}

		/// <summary>
		/// The switch is stored first so ApplyPanelEnabledState uses the new value for every entry.
		/// </summary>
		public void ChangeAllPanelsState(bool enable) {
			this.panelsEnabled = enable;
			foreach (ScreenData screenData in screensCollection.GetScreenIdsList().Values) {
				ApplyPanelEnabledState(screenData, enable);
			}
		}

		/// <summary>
		/// Like ChangePanelVisibility, this and the following accessors go through GetPanel and may
		/// instantiate the panel; the getters return false for unknown panels.
		/// </summary>
		public void ChangeCanBeClosedStatus(string panelId, bool canBeClosed) {
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = this.GetPanel(panelId);
			if (container != null) {
				container.CanBeClosed = canBeClosed;
			}
		}

		public bool GetCanBeClosedStatus(string panelId) {
			bool canBeClosed = false;
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = this.GetPanel(panelId);
			if (container != null) {
				canBeClosed = container.CanBeClosed;
			}
			return canBeClosed;
		}

		public void ChangeDisplayWarningBeforeClosingStatus(string panelId, bool displayWarningBeforeClosing) {
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = this.GetPanel(panelId);
			if (container != null) {
				container.DisplayWarningBeforeClosing = displayWarningBeforeClosing;
			}
		}

		public bool GetDisplayWarningBeforeClosingStatus(string panelId) {
			bool displayWarningBeforeClosing = false;
			GUILibraryInterfaces.BaseClassContainer.IPanelContainer container = this.GetPanel(panelId);
			if (container != null) {
				displayWarningBeforeClosing = container.DisplayWarningBeforeClosing;
			}
			return displayWarningBeforeClosing;
		}


		#endregion
	}
}
