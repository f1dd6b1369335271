/*
 * Presents diagnostic state to the HMI panel: it reads test-mode and force-mode status flags from
 * the drive's parameter model and the active sub-tab and context-file flags from the system's
 * extra data. It answers HMI queries for these values and pushes each change back through
 * SendInfoToHmi. Two actions let the user leave test or force mode after confirming a dialog, by
 * setting one bit of device parameter 8503 and writing it back. InitializePresenter must run
 * before Initialize, because Initialize subscribes only to the status attributes that
 * InitializePresenter has already looked up. UnlinkDeviceParameters removes every subscription
 * made here.
 */
using System;
using System.Collections.Generic;
using AladdinDtmKernelPresenters.Properties;
using RENLAVO.FM;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using UIMessagesLibrary.UISpecificMessages;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace AladdinDtmKernelPresenters.Diagnostics
{
	public class DiagnosticsPresenter : DtmCommonBusinessPresenter
	{

		#region Const

		/// <summary>
		/// Path of the selected sub-tab attribute, read and written through the system device's
		/// extra data parameters manager.
		/// </summary>
		private const string ActiveSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveSubTab";

		#endregion

		#region fields
		/// <summary>
		/// Each attribute stays null when its source or path is missing, and every use checks for
		/// null first.
		/// </summary>
		private IAttribute activeSubTabAttr;
		private IAttribute testModeStsAttr;
        private IAttribute forceModeStsAttr;
        /// <summary>
        /// Looked up lazily by CheckForContextExists on the first CONTEXT_EXISTS query, not during
        /// initialization.
        /// </summary>
        private IAttribute contextExistsAttr;
        private const string SYSTEM_AVATAR_BRICK = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel";
        #endregion

        public override bool InitializePresenter(string id)
		{
			var result = base.InitializePresenter(id);
			// The active sub-tab is subscribed right away, unlike the two status attributes below,
			// which are only subscribed in Initialize.
			activeSubTabAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveSubTabAttrPath);
			if(activeSubTabAttr != null) {
                activeSubTabAttr.ValueChanged += ActiveSubTabAttr_ValueChanged;
            }

            // Both status attributes come from the drive avatar's parameter model; if that element
            // is absent they stay null and their queries answer null.
            ParametersManagerBrick avatarParametersManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_BRICK);
            if (avatarParametersManager != null)
            {
                testModeStsAttr = avatarParametersManager.GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value") as IAttribute;
                forceModeStsAttr = avatarParametersManager.GetElement("MDL#DeviceParameters|CFG#FORCEDMODE|PRM#D765|ATB#Value") as IAttribute;
            }

			return result;
		}
		
		public override UiResponseMessage PerformAction(string actionId, object arguments)
		{
			UiResponseMessage result;
			var returnResult = false;
			if("TestModeExitCommand".Equals(actionId))
			{
                // The UI culture is fetched only while unset, so the resource strings use the
                // kernel's language.
                Resources.Culture ??= kernel.ServicesManager.GetUICulture();
				var exitTestModeResult = DisplayInformationMessageBox(Resources.Message_Title_TestMode, new List<string>
				                                                          {
					                                                          Resources.Message_ExitTheTestMode
				                                                          }, MsgStyle.OkCancel, MsgBt.Ok);
				// Cancelling, having no communication provider or being in timeout leaves
				// returnResult false, so the HMI gets a failed result without any device access.
				if(exitTestModeResult == MsgBt.Ok && CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
				{
                    // Read-modify-write keeps the other bits of the parameter: OR with 32 sets
                    // only that bit, e.g. 0x0004 becomes 0x0024. A failed read skips the write.
                    returnResult = CommunicationProvider.ReadParameter(8503, out var forceAndSetMode);
                    if (returnResult)
                    {
                        forceAndSetMode = (ushort)(forceAndSetMode | 32);
                        returnResult = CommunicationProvider.WriteParameter(8503, forceAndSetMode);
						System.Diagnostics.Trace.WriteLineIf(!returnResult, "SHG::ControlPanel::ResetTrips()::Failed to write value=" + forceAndSetMode);
					}
				}
				result = new PerformActionRspExt(panelId) { Result = returnResult };
			}
			else if("ForceModeExitCommand".Equals(actionId))
			{
                Resources.Culture ??= kernel.ServicesManager.GetUICulture();
                var exitforceModeResult = DisplayInformationMessageBox(Resources.Message_Title_ForceMode, new List<string>
				                                                          {
					                                                          Resources.Message_ExitTheForceMode
				                                                          }, MsgStyle.OkCancel, MsgBt.Ok);
				if(exitforceModeResult == MsgBt.Ok && CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
				{
					returnResult = CommunicationProvider.ReadParameter(8503, out var forceAndSetMode);
					if(returnResult)
					{
						// Same sequence as the test-mode exit but with 128, e.g. 0x0004 becomes
						// 0x0084.
						forceAndSetMode = (ushort)(forceAndSetMode | 128);
						returnResult = CommunicationProvider.WriteParameter(8503, forceAndSetMode);
						System.Diagnostics.Trace.WriteLineIf(!returnResult, "SHG::ControlPanel::ResetTrips()::Failed to write value=" + forceAndSetMode);
					}
				}
				result = new PerformActionRspExt(panelId) { Result = returnResult };
			}
			else
			{
				result = base.PerformAction(actionId, arguments);
			}
			return result;
		}


		protected override UiResponseMessage GetInfoIdValue(string infoId)
		{
			// Starts null so that a status query whose attribute is missing answers null instead
			// of falling through to the base class.
			UiResponseMessage result = null;
            if ("CONTEXT_EXISTS".Equals(infoId))
            {
                var contextExists = CheckForContextExists();
                result = new GetInfoRsp(panelId) { Value = contextExists };
            }
			else if("TestModeSts".Equals(infoId))
			{
				if(testModeStsAttr != null)
				{
                    result = new GetInfoRsp(panelId) { Value = testModeStsAttr.AsBoolean() };
				}
			}
			else if("ForceModeSts".Equals(infoId))
			{
				if(forceModeStsAttr != null)
				{
					result = new GetInfoRsp(panelId) { Value = forceModeStsAttr.AsBoolean() };
				}
			}
			else if("GetActiveSubTab".Equals(infoId))
			{
				if(activeSubTabAttr != null)
				{
					result = new GetInfoRsp(panelId) { Value = activeSubTabAttr.AsString() };
				}
			}
			else
			{
				result = base.GetInfoIdValue(infoId);
			}
			return result;
		}

		protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
		{
			UiResponseMessage result = null;
			// When the attribute is missing the request goes to the base class; a handled
			// ActiveSubTab request returns null.
			if("ActiveSubTab".Equals(infoId) && activeSubTabAttr != null)
			{
				activeSubTabAttr.ChangeFrom(this, newValue, true);
			}
			else
			{
				result = base.SetInfoIdValue(infoId, newValue);
			}
			return result;
		}

		/// <summary>
		/// Subscribes only if InitializePresenter has already filled the fields; calling this first
		/// leaves status changes unreported.
		/// </summary>
		public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
		{
			if(testModeStsAttr != null)
			{
				testModeStsAttr.ValueChanged += TestModeStsAttr_ValueChanged; 
			}
			if (forceModeStsAttr != null)
			{
				forceModeStsAttr.ValueChanged += ForceModeStsAttr_ValueChanged;
			}
			return base.Initialize(controlsInfo);
		}

		/// <summary>
		/// Removes all four handlers, including the context subscription that CheckForContextExists
		/// may have added lazily.
		/// </summary>
		protected override void UnlinkDeviceParameters()
		{
			if(testModeStsAttr != null)
			{
				testModeStsAttr.ValueChanged -= TestModeStsAttr_ValueChanged;
			}
			if(forceModeStsAttr != null)
			{
				forceModeStsAttr.ValueChanged -= ForceModeStsAttr_ValueChanged;
			}
			if(activeSubTabAttr != null)
			{
				activeSubTabAttr.ValueChanged -= ActiveSubTabAttr_ValueChanged;
			}
            if (contextExistsAttr != null)
            {
                contextExistsAttr.ValueChanged -= OnContextFileExistsValueChanged;
            }
            base.UnlinkDeviceParameters();
        }

		private void ForceModeStsAttr_ValueChanged(object sender, IAttribute attribute)
		{
			SendInfoToHmi("ForceModeSts", attribute.AsBoolean());
		}

        private void TestModeStsAttr_ValueChanged(object sender, IAttribute attribute)
		{
			SendInfoToHmi("TestModeSts", attribute.AsBoolean());
		}

        /// <summary>
        /// Answers true when the attribute cannot be found, so a missing context flag reads as
        /// existing. The null check before subscribing keeps repeated queries from attaching the
        /// handler twice.
        /// </summary>
        private bool CheckForContextExists()
        {
            var result = true;
            if (contextExistsAttr == null)
            {
                contextExistsAttr = systExtraPMPort?.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS");
                if (contextExistsAttr != null)
                {
                    contextExistsAttr.ValueChanged += OnContextFileExistsValueChanged;
                }
            }
            if(contextExistsAttr != null)
            {
                result = contextExistsAttr.AsBoolean();
            }
            return result;
        }

        private void OnContextFileExistsValueChanged(object sender, IAttribute attribute)
        {
            if(attribute != null)
            {
				SendInfoToHmi("CONTEXT_EXISTS", attribute.AsBoolean());
			}
        }

        /// <summary>
        /// Pushes under SetActiveTab, a different id from the GetActiveSubTab query.
        /// </summary>
        private void ActiveSubTabAttr_ValueChanged(object sender, IAttribute attribute)
		{
			if(attribute != null)
			{
				SendInfoToHmi("SetActiveTab", attribute.AsString());
			}
		}
	}
}
