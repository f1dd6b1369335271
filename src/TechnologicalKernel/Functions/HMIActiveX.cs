/*
 * Hosts a screen produced by a panel loader inside a COM-visible user control and drives its
 * release with the container. The public Init reads the screen provider and UI messaging from the
 * DTM. The private Init then decodes the function call, loads the panel loader by reflection,
 * docks the returned control, reads and subscribes presenter properties, and displays it. Release
 * is two-phase: PrepareToRelease may be vetoed and asks the screen to release on its own thread,
 * then OnReadyToRelease tears everything down and notifies the provider. The CET property methods
 * forward to the DTM while it is still attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Forms;
using CommonTools;

using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using KernelInterfaces.Techno;
using KernelInterfaces.Architecture;
using JaldeMex.Cet.FrameDtm;



namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// ActiveX control.
	/// </summary>
	[ComVisible(true)]
	[Guid("3b9a3ce0-0702-4e7d-9c16-394ed2890d35")]
	public partial class HMIActiveX :
		UserControl,
		IDtmActiveXControl,
		IScreenContainer,
		ICetDtmActiveX,
		ICetPropertyServer,
		ICetEventable
	{
		/// <summary>
		/// Sets only the name and a 50x50 default; Init later replaces Size with the loaded
		/// control's size.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// HMIActiveX
			// 
			this.Name = "HMIActiveX";
			this.Size = new System.Drawing.Size(50, 50);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// Read once from the presenter during subscription and pushed to the screen as
		/// PROPERTY_READ.
		/// </summary>
		const string SHOW_AREA_PROPERTY = "ShowArea";
		/// <summary>
		/// Subscribed on the presenter during Init and unsubscribed in PrepareToRelease.
		/// </summary>
		const string WIZARD_BUTTON_PRESSED_EVENT = "ButtonPressed";

		/// <summary>
		/// Decides the handling in SubscribeActiveXPresenterCETProperties: "PROPERTY" entries are
		/// read once, and every other entry is subscribed as an event; Event forwards only ids
		/// found here.
		/// </summary>
		private Dictionary<string, string> activeXPresenterProperties = new Dictionary<string, string>()
        {
            {WIZARD_BUTTON_PRESSED_EVENT, "EVENT"},
            {SHOW_AREA_PROPERTY, "PROPERTY"}
        };

		/// <summary>
		/// The functionCall of the HMI.
		/// </summary>
		private HMIFunctionCall hmiFunctionCall;

		/// <summary>
		/// The embedded screen.
		/// </summary>
		private Control embeddedScreen;

		/// <summary>
		/// Set by the public Init and cleared in OnReadyToRelease, after which the CET forwarding
		/// methods return ERR_NOT_EXIST.
		/// </summary>
		private IDtm dtmDevice;
		/// <summary>
		/// Stays null if the CET frame lookup fails or throws.
		/// </summary>
		private ICetFrameActiveXPresenter activeXPresenter;

		/// <summary>
		/// Screen provider.
		/// </summary>
		private IScreenProvider screenProvider;

		/// <summary>
		/// Backs InvokeId and is handed to the provider's CloseHMI and OnHmiRelease.
		/// </summary>
		private string internalInvokeId;

		private IDTMUIMessaging.IDtmUiMessaging dtmUIMessaging;

		/// <summary>
		/// Created by reflection in the private Init; OnReadyToRelease calls Release on it.
		/// </summary>
		private IPanelLoader iHmiManager;

		/// <summary>
		/// Wraps dtmUIMessaging; created in Init and disposed in OnReadyToRelease.
		/// </summary>
		private IAKUIMessaging akuiMessaging = null;

		/// <summary>
		/// Controls the disposal of the objects.
		/// </summary>
		private bool disposeCalled;
		/// <summary>
		/// Set true on entry to PrepareToRelease and replaced by its result at the end, except
		/// after a BeforeCloseHMI refusal, where it stays true; Dispose reads it.
		/// </summary>
		private bool _prepareToReleaseCalled = false;
		/// <summary>
		/// Serialises PrepareToRelease between the container's call and the one made from Dispose.
		/// </summary>
		private object prepareReleaseSyncObject = new object();

		public HMIActiveX()
		{
			InitializeComponent();
			// Fills the hosting window.
			this.Dock = DockStyle.Fill;
		}

		public string InvokeId
		{
			get
			{
				return this.internalInvokeId;
			}
		}

		/// <summary>
		/// Initialises the HMI.
		/// </summary>
		/// <param name="invokeId">The invoke identifier.</param>
		/// <param name="functionCall">The functionCall SheduledFunctionDESC.</param>
		/// <param name="dtm">The calling DTM.</param>
		/// <returns></returns>
		public bool Init( string invokeId, string functionCall, IDtm dtm )
		{
			// Stays false for a null DTM or when any cast below throws.
			bool ret = false;
			if ( dtm != null )
			{
				IScreenProvider screenProvider = null;
				try
				{
					// Stored before the casts, so it remains set even if a cast fails and the
					// catch returns false.
					this.dtmDevice = dtm;
					// We get the screen provider from the Dtm.
					screenProvider = ((IHMIEntryPoint)dtm).GetScreenProvider();

					this.dtmUIMessaging = (IDTMUIMessaging.IDtmUiMessaging)dtm;

					// Zero minimums let the docked screen shrink with the host window instead of
					// forcing scrollbars.
					this.MinimumSize = new Size(0, 0);
					this.AutoScrollMinSize = new Size(0, 0);

					ret = Init(invokeId, functionCall, screenProvider);
				}
				catch (Exception ex)
				{
					
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Initialises the HMI.
		/// </summary>
		/// <param name="invokeId">The invoke identifier.</param>
		/// <param name="functionCall">The functionCall SheduledFunctionDESC.</param>
		/// <param name="provider">The screen provider.</param>
		/// <returns></returns>
		private bool Init(string invokeId, string functionCall, IScreenProvider provider)
		{
			bool ret = false;

			// Resumed only when a control is obtained; otherwise layout stays suspended.
			this.SuspendLayout();
			this.internalInvokeId = invokeId;

			this.hmiFunctionCall = DecodeFunctionCall(functionCall);
			this.screenProvider = provider;

			Control control = null;

			// Relies on dtmUIMessaging having been set by the public Init, which is this
			// overload's only caller.
			this.akuiMessaging = new COMConvertor(this.dtmUIMessaging);

			// Resolves to the executing assembly's full name, so Assembly.Load returns the
			// assembly this control lives in.
			string _hmiManagerPath = ResolveNameToLoad();
			string type = "";

			// Load inner Display manager
			Assembly asm = Assembly.Load(_hmiManagerPath);
			if (asm != null)
			{
				type = asm.GetType("HMIManager.Manager.HMIManager").FullName;
				// The loader's constructor receives the COMConvertor as its single argument.
				this.iHmiManager = (IPanelLoader)asm.CreateInstance(type, false, BindingFlags.Default, null, new object[] { this.akuiMessaging }, null, null);
				// The raw FDT function call, not the decoded form, is what the loader uses to pick
				// the screen.
				control = (Control)this.iHmiManager.RetreiveUseOfScreen(functionCall);
			}

			if (control != null)
			{
				// Copied before docking so the control reports the screen's natural size to its
				// host.
				this.Size = control.Size;
				this.embeddedScreen = control;
				// Runs before Display, so PROPERTY_READ values reach the screen before it is
				// shown.
				SubscribeActiveXPresenterCETProperties(this.hmiFunctionCall.functionId);
				Control c = this.embeddedScreen;
				c.Dock = DockStyle.Fill;
				this.Controls.Add(c);
				c.SuspendLayout();

				((IScreen)this.embeddedScreen).Display(this, this.hmiFunctionCall.operationPhase);

				c.ResumeLayout();
				c.PerformLayout();
				ret = true;
				this.ResumeLayout(false);
				this.PerformLayout();
			}

			return ret;
		}

		private string ResolveNameToLoad()
		{
			// HMIManager (056) is built into the same assembly as the Technological kernel.
			Assembly assembly_HMIManager = Assembly.GetExecutingAssembly();
			// Example: the full name carries name, version, culture and key token, which
			// Assembly.Load accepts as is.
			return assembly_HMIManager.FullName;
		}

		/// <summary>
		/// Decodes the function call
		/// </summary>
		/// <param name="fdtFunctionCall"></param>
		/// <returns></returns>
		public HMIFunctionCall DecodeFunctionCall(string fdtFunctionCall)
		{
            // Reader is created with an empty schema list.
            System.Xml.XmlReader xmlReader = TechnologicalKernel.Shared.CommonTools.CreateXmlReader(fdtFunctionCall, true, true, true, new string[0]);

            string functionId = null;
            string operationPhase = null;
            while (xmlReader.Read())
            {
                // Only the first FDTFunctionCall element is read; its attributes are
                // namespace-qualified, so unqualified ones yield null.
                if (xmlReader.Name == "FDTFunctionCall")
                {
                    functionId = xmlReader.GetAttribute("functionId", FunctionsManager.NS_FUNCTION_NAMESPACE);
                    operationPhase = xmlReader.GetAttribute("operationPhase", FunctionsManager.NS_OPERATION_PHASE_NAMESPACE);
                    break;
                }
            }
            // Both fields are null if no FDTFunctionCall element exists.
            return new HMIFunctionCall(functionId, operationPhase);
		}

		/// <summary>
		/// The container is informed that the FDT function is going to be closed and that
		/// it has to prepare to removed it when <see cref="OnReadyToRelease"/> is called.
		/// The container may finally refuse to deliver the Screen to FDT Technological Kernel,
		/// in this case, it must return False, and FDT Technological container will not call
		/// OnReadyToRelease.
		/// </summary>
		/// <returns></returns>
		public bool PrepareToRelease()
		{
			bool ret = false;
			// Enter plus try/finally Exit behaves like a lock statement; the monitor is re-entrant
			// on the same thread.
			var monitor = prepareReleaseSyncObject;
			Monitor.Enter(monitor);
			try
			{
				_prepareToReleaseCalled = true;
				try
				{

					// Only function id "0", and only outside Dispose, gives the provider a veto; a
					// refusal returns false before the screen is touched.
					if (this.screenProvider != null && this.hmiFunctionCall != null && this.hmiFunctionCall.functionId == "0" && disposeCalled == false)
					{
						ret = this.screenProvider.BeforeCloseHMI();
						if (ret == false)
						{
							return ret;
						}
					}

					// Releasing must run on the screen's UI thread; Invoke marshals there and
					// blocks for the answer.
					if (this.embeddedScreen != null && this.embeddedScreen.InvokeRequired)
					{
						ret = (bool)this.embeddedScreen.Invoke(new ReleasingDelegate(ReleaseScreen));
					}
					else
						ret = ReleaseScreen();

					// The event subscription is removed before the presenter reference is dropped.
					if (activeXPresenter != null)
					{
						var cetCore = (ICetDtmCore)dtmDevice;
						if (cetCore != null)
						{
							try
							{
								activeXPresenter.Unsubscribe(cetCore.GetDtmID(), WIZARD_BUTTON_PRESSED_EVENT);
							}
							catch
							{
							}
						}
					}
					activeXPresenter = null;
				}
				catch (Exception ex)
				{
				}

				// A false result lets a later Dispose try the release sequence again.
				_prepareToReleaseCalled = ret;
				return ret;
			}
			finally
			{
				Monitor.Exit(monitor);
			}
		}


		/// <summary>
		/// Called when the Container is ready to release the Screen.
		/// </summary>
		public void OnReadyToRelease()
		{
			// Expected only after PrepareToRelease returned true; the loader is released before
			// the controls are removed and the provider is notified.
			this.iHmiManager.Release();
			this.Controls.Clear();

			if (this.screenProvider != null)
			{
				// The screen reference is dropped only when a provider exists.
				this.screenProvider.OnHmiRelease(this.internalInvokeId);
				this.embeddedScreen = null;
			}
			this.dtmDevice = null;

			if (this.akuiMessaging != null)
			{
				((COMConvertor)(this.akuiMessaging)).Dispose();
				this.akuiMessaging = null;
			}
		}

		/// <summary>
		/// Called by the HMI when it wants to be closed.
		/// </summary>
		/// <returns></returns>
		public bool RequestToReleaseScreen()
		{
			// With a provider, closing is delegated and its answer returned; without one, the
			// screen is released directly.
			if( this.screenProvider != null )
			{
				return this.screenProvider.CloseHMI(this.InvokeId);
			}
			else
			{
				return ReleaseScreen();
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Set first so the nested PrepareToRelease skips the BeforeCloseHMI veto.
			disposeCalled = true;
			if (_prepareToReleaseCalled == false)
			{
				PrepareToRelease();
			}
			this.screenProvider = null;
			base.Dispose( disposing );
		}

		// ICetPropertyServer
		public int GetProperty(string propID, out string value)
		{
			// On failure value is null and ERR_NOT_EXIST is returned, as when dtmDevice was
			// cleared or does not implement ICetDtmCore.
			value = null;
			var cetCore = dtmDevice as ICetDtmCore;
			if (cetCore != null)
			{
				return cetCore.GetProperty(propID, out value);
			}
			return (int)ERROR.ERR_NOT_EXIST;
		}

		/// <summary>
		/// Forwards to the DTM's CET core, like GetProperty.
		/// </summary>
		public int Subscribe(string targetID, string propID, ICetEventable target)
		{
			var cetCore = dtmDevice as ICetDtmCore;
			if (cetCore != null)
			{
				return cetCore.Subscribe(targetID, propID, target);
			}
			return (int)ERROR.ERR_NOT_EXIST;
		}

		/// <summary>
		/// Forwards to the DTM's CET core, like GetProperty.
		/// </summary>
		public int Unsubscribe(string targetID, string propID)
		{
			var cetCore = dtmDevice as ICetDtmCore;
			if (cetCore != null)
			{
				return cetCore.Unsubscribe(targetID, propID);
			}
			return (int)ERROR.ERR_NOT_EXIST;
		}

		public int Event(string sourceID, string eventID, string value) // ICetEventable
		{
            // Known ids reach the screen as PROPERTY_CHANGED; OK is returned even when the event
            // is ignored.
            if (activeXPresenterProperties.ContainsKey(eventID) && (IScreen)this.embeddedScreen != null)
            {
                ((IScreen)this.embeddedScreen).SetPresenterProperty("PROPERTY_CHANGED", eventID, value);
            }
			return (int)ERROR.OK;
		}

		// Keeps the current scroll position when a child control gets activated.
		protected override Point ScrollToControl( Control activeControl )
		{
			// Returning the current location stops the control from auto-scrolling to the focused
			// child.
			return this.DisplayRectangle.Location;
		}

		private void SubscribeActiveXPresenterCETProperties(string functionId)
		{
			ICetDtmCore cetCore = (ICetDtmCore)dtmDevice;
			bool ok = false;
			// Starts as not-found so nothing is applied unless GetActiveXPresenter succeeds.
			int ret = (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;

			if (cetCore != null)
			{
				var cetFrame = cetCore.GetCetFrame();
				if(cetFrame != null)
				{
					string propertyList;

					try
					{
						// Also fills activeXPresenter, which PrepareToRelease later uses to
						// unsubscribe.
						ret = cetFrame.GetActiveXPresenter(cetCore.GetDtmID(), functionId, this, out propertyList, out activeXPresenter);
						ok = true;

					}
					catch
					{
						ok = false;
					}

					if (ok && ret == (int)ICetLayerError.CET_FRM_ERR_OK)
					{
						if (activeXPresenter != null)
						{
							string properties = null;
							string value = null;
							// PropertyList must answer OK, but its content is not examined; the
							// dictionary alone decides what is read.
							if (activeXPresenter.GetProperty("PropertyList", out properties) == (int)ICetLayerError.CET_FRM_ERR_OK)
							{
								foreach(KeyValuePair<string, string> kvp in activeXPresenterProperties)
								{
									if (kvp.Value == "PROPERTY")
									{
										ret = activeXPresenter.GetProperty(kvp.Key, out value);
										if (ret == (int)ICetLayerError.CET_FRM_ERR_OK)
										{
                                            if ((IScreen)this.embeddedScreen != null)
                                            {
												((IScreen)this.embeddedScreen).SetPresenterProperty("PROPERTY_READ", kvp.Key, value);
                                            }
                                                
										}

									}
									else // EVENT
									{
										try
										{
											ret = activeXPresenter.Subscribe(cetCore.GetDtmID(), kvp.Key, this);
											// "true" tells the screen that the event subscription
											// is active.
											value = "true";
                                            if (ret == (int)ICetLayerError.CET_FRM_ERR_OK)
                                            {
                                                if ((IScreen)this.embeddedScreen != null)
                                                {
                                                    ((IScreen)this.embeddedScreen).SetPresenterProperty("PROPERTY_READ", kvp.Key, value);
                                                }

                                            }
										}
										catch
										{
										}
									}

								}

							}

						}

					}

					cetFrame = null;
				}


				cetCore = null;
			}
		}

		#region COM registration specifics

		/// <summary>
		/// Adds the Control, MiscStatus, TypeLib and Version subkeys under the class's CLSID key,
		/// which must already exist since it is opened rather than created.
		/// </summary>
		[ComRegisterFunction]
		public static void ComRegister( Type t )
		{
			string keyName = "CLSID\\" + t.GUID.ToString( "B" );

			using( RegistryKey key = Registry.ClassesRoot.OpenSubKey( keyName, true ) )
			{
				key.CreateSubKey( "Control" ).Close();

				using( RegistryKey subKey = key.CreateSubKey( "MiscStatus" ) )
				{
					subKey.SetValue( "", "131457" );
				}

				using( RegistryKey subKey = key.CreateSubKey( "TypeLib" ) )
				{
					Guid id = Marshal.GetTypeLibGuidForAssembly( t.Assembly );
					subKey.SetValue( "", id.ToString( "B" ) );
				}

				using( RegistryKey subKey = key.CreateSubKey( "Version" ) )
				{
					Version version = t.Assembly.GetName().Version;
					string s = string.Format( "{0}.{1}", version.Major, version.Minor );
					if( s == "0.0" )
						s = "1.0";
					subKey.SetValue( "", s );
				}
			}
		}

		[ComUnregisterFunction]
		public static void ComUnregister( Type t )
		{
			string keyName = "CLSID\\" + t.GUID.ToString( "B" );
			// Removes the CLSID key and all its subkeys.
			Registry.ClassesRoot.DeleteSubKeyTree( keyName );
		}

		#endregion

		#region Thread management

		private delegate bool ReleasingDelegate();

		/// <summary>
		/// Asks the embedded screen to release itself.
		/// </summary>
		/// <returns>true if the screen is released, false if it refuses.</returns>
		private bool ReleaseScreen()
		{
			// With no screen loaded, release counts as successful.
			bool ret = true;
			if (this.embeddedScreen != null)
			{
				ret = ((IScreen)this.embeddedScreen).Releasing();
			}
			return ret;
		}

		#endregion
	}
}
