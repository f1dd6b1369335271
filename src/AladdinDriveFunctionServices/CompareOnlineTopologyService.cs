/*
 * Switches the application to the topology comparison view when the island and avatar flags allow
 * it, and shows an error dialog when they do not. The constructor resolves the owning device
 * brick, its root system device, the user-functions manager and three state attributes from the
 * root's extra-data parameters, and caches them for every later run. ExecuteFunction checks the
 * island and avatar flags, activates the diagnostics tab and selects the Compare subtab. It then
 * picks the compare subtab from the context-file flag and finally pulses the compare trigger
 * attribute. Exceptions are written to the trace rather than rethrown.
 */
using System;
using System.Collections.Generic;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared.Common;
using RENLAVO.FM.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Attributes;
using AladdinDriveFunctionServices.Properties;
using System.Diagnostics;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// Compare Online topology service
    ///</summary>
    public class CompareOnlineTopologyService : RENLAVO.SysDev.Device.FunctionService
    {
        # region palette constant
        /// <summary>
        /// Path of the palette
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>
        /// Appended to the kernel's domain id to locate the functions manager brick; the constant
        /// has its own leading separator, so a domain id D gives
        /// D#FunctionModule#FunctionModule.DD.UserFunctions.
        /// </summary>
        private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";
        /// <summary>
        /// Attribute path for Active Subtab
        /// </summary>
        private const string ActiveSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveSubTab";

        /// <summary>
        /// Attribute path for the compare subtab choice, which ExecuteFunction sets to either
        /// AvatarView or DeviceView.
        /// </summary>
        private const string ActiveCompareSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveCompareSubTab";

        /// <summary>
        /// Attribute path for the compare trigger; ExecuteFunction writes false and then true, so
        /// every run ends with a false-to-true transition even when the value was already true.
        /// </summary>
        private const string DoCompareAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DoCompare";
        #endregion

        #region fields
       
        /// <summary>
        /// Resolved once in the constructor; stays null when the owner is not a DeviceBrick with a
        /// kernel and an elements provider.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// The device brick.
        /// </summary>
        private readonly DeviceBrick deviceBrick;

        /// <summary>
        /// Root of the device tree; null when the root is not a SystemDeviceBrick, in which case
        /// ExecuteFunction does nothing and returns true.
        /// </summary>
        private readonly IDeviceBrick systemDeviceBrick;
        /// <summary>
        /// Attribute for ActiveSubTab
        /// </summary>
        private IAttribute activeSubTabAttr = null;

        /// <summary>
        /// Cached in the constructor; null when the root or its extra-data manager is missing, and
        /// the null-conditional write in ExecuteFunction then skips it.
        /// </summary>
        private IAttribute activeCompareSubTabAttr;

        /// <summary>
        /// Cached like the other state attributes; both writes to it use ?., so a missing attribute
        /// is simply not pulsed.
        /// </summary>
        private IAttribute doCompareAttr;
        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serviceOwner">This service is for this Service Owner.</param>
        public CompareOnlineTopologyService(IArchitectureElement serviceOwner)
            : base("CompareOnlineTopologyService", "CompareOnlineTopologyService", serviceOwner)
        {
            // The cast yields null for any owner that is not a DeviceBrick, which leaves every
            // field below unset.
            this.deviceBrick = serviceOwner as DeviceBrick;
            if ((this.deviceBrick != null) && (this.deviceBrick.Kernel != null) && (this.deviceBrick.Kernel.ElementsProvider != null))
            {
                this.systemDeviceBrick = this.deviceBrick.GetRootDevice() as SystemDeviceBrick;
                this.functionManager = this.deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(this.deviceBrick.Kernel.DomainId + functionManagerBrickPath);
                // The ?. chains tolerate a root that is not a SystemDeviceBrick, or one without an
                // extra-data manager, by storing null.
                this.activeSubTabAttr = systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(ActiveSubTabAttrPath);
                this.activeCompareSubTabAttr =systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(ActiveCompareSubTabAttrPath);
                this.doCompareAttr=systemDeviceBrick?.ExtraDataParametersManager?.GetAttribute(DoCompareAttrPath);
            }
        }
        #endregion

        #region functions
        
        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <returns> returns true if the execution succeeded; false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            bool isExcecuted = true;
            try
            {
                // Without the root's extra-data manager none of the state flags can be read, so
                // the run ends with true and shows nothing.
                if (this.systemDeviceBrick != null && this.systemDeviceBrick.ExtraDataParametersManager != null)
                {
                    IAttribute islandConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED") as IAttribute;
                    IAttribute avatarConfiguredAttribute = this.systemDeviceBrick.ExtraDataParametersManager.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED") as IAttribute;
                    // A missing attribute gives null, and the == false test treats null as not
                    // blocking, so only an explicit false leads to the error dialog; for example,
                    // island true with avatar null goes on to the compare view.
                    bool? islandConfigured = islandConfiguredAttribute?.AsBoolean();
                    bool? avatarConfigured = avatarConfiguredAttribute?.AsBoolean();
                    if (avatarConfigured == false || islandConfigured == false)
                    {
                        functionManager.DisplayMessageDialogBox(
                            new MsgConf()
                            {
                                title = Resource.CompareOnlineTopologyTitle,
                                iconType = MsgIco.Error,
                                buttonsList = MsgStyle.BtOK
                            },
                            new List<string>() { Resource.CompareOnlineTopologyError });
                    }
                    else
                    {
                        // Activates the DiagnosticsTab of the System tabs panel before the subtabs
                        // inside it are selected.
                        this.kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
                        this.activeSubTabAttr?.ChangeFrom(this, "Compare", true);
                        if (this.ContextExistAttr != null)
                        {
                            // A true context-file flag selects AvatarView and false selects
                            // DeviceView; when the flag attribute is missing, the compare subtab
                            // keeps its previous value.
                            activeCompareSubTabAttr?.ChangeFrom(this, this.ContextExistAttr.AsBoolean() ? "AvatarView" : "DeviceView", true);
                        }
                        doCompareAttr?.ChangeFrom(this, false, true);
                        doCompareAttr?.ChangeFrom(this, true, true);
                    }

                }
            }
            catch (Exception e)
            {
                // Failures in lookups, dialogs or attribute writes end up here; they are traced
                // and do not change the returned value.
                Trace.WriteLine("Exception:" + e.Message);
            }
            return isExcecuted;
        }
        private IAttribute contextExistsAttr;
        private const string CONTEXT_FILE_EXISTS_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";
        /// <summary>
        /// Lazily resolves and caches the context-file attribute. It dereferences systemDeviceBrick
        /// and its extra-data manager without checks, so it is only read after ExecuteFunction has
        /// confirmed both are non-null. A null lookup result is not cached, so the lookup repeats
        /// on the next read.
        /// </summary>
        private IAttribute ContextExistAttr
        {
            get
            {
                if (this.contextExistsAttr == null)
                {
                    this.contextExistsAttr = this.systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
                }

                return this.contextExistsAttr;
            }
        }
        #endregion
    }
}
