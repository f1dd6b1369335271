/*
 * Builds the topology module list for a drive-type device from its temporary topology parameters.
 * Each entry pairs a module name with the attribute that receives it and with the identification
 * values that select it. DoExecute empties the inherited topologyModulesList and then defers to
 * the base class. RegisterTopologyData fills the list: first the head module and the slot 0 module
 * (writing fixed ID and type values into slot 0), then slots 1 to 49. For those slots it rewrites
 * each slot's type and parent attributes and adds one module per recognised slot ID, then runs
 * BeforeExecute to set two flag attributes.
 */
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.System;
using DtmCommonShared.Common;
using ParametersManager;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace AladdinSystemServices.Topology
{
    /// <summary>
    /// Keeps no state of its own: modules are added to the inherited topologyModulesList and every
    /// attribute read or written goes through the inherited systemDevice.
    /// </summary>
    public class GetDeviceModuleToLoad : GetDevicesModulesToLoad
    {
        #region ConstanteFacilitatingModificationDependenceTree

        /// <summary>
        /// Pipe-separated path to the drive identification block, ending in '|' so an attribute
        /// segment can be appended directly, as the next two constants do.
        /// </summary>
        private const string PATH_TMP_IDENTIFICATION = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification|";
        private const string REFERENCE_SELECTED_ITEM_PATH = PATH_TMP_IDENTIFICATION + "ATB#Drive_Reference";
        private const string FIRMWARE_VERSION_SELECTED_ITEM_PATH = PATH_TMP_IDENTIFICATION + "ATB#Drive_Firmware Version";
        /// <summary>
        /// Attribute that receives the head module registered first in RegisterDriveTopologyData;
        /// it has no slot segment because it sits at drive level.
        /// </summary>
        private const string systemModuleToLoadPath = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|ATB#DeviceModuleToLoad";
        /// <summary>
        /// Per-slot target attribute; {0} is the slot index, so slot 3 gives
        /// "...|CFG#Slot3_Temp|ATB#DeviceModuleToLoad".
        /// </summary>
        private const string slotModuleToLoadPath = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|ATB#DeviceModuleToLoad";
        /// <summary>
        /// Same path as slotModuleToLoadPath with the index fixed at 0; slot 0 gets the VIM module,
        /// which is why the slot scan starts at 1.
        /// </summary>
        private const string slotVIMModuleToLoadPath = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot0_Temp|ATB#DeviceModuleToLoad";
        /// <summary>
        /// {0} occurs three times and string.Format fills every occurrence with the same argument,
        /// so one index yields a consistent path.
        /// </summary>
        private const string slotReferencePath = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Reference";
        /// <summary>
        /// Slot ID attribute whose value selects the module in RegisterAvatarInformation; for slot
        /// 12 every {0} becomes 12, giving
        /// "...|CFG#Slot12_Temp|PRM#Slot12_Identification|ATB#Slot12_ID".
        /// </summary>
        private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";
        /// <summary>
        /// Slot type attribute; RegisterAvatarInformation overwrites it from the slot's ID value on
        /// every scan.
        /// </summary>
        private const string SLOT_TYPE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Type";
        /// <summary>
        /// Slot parent attribute; the scan fills it only while it is empty, for a non-empty,
        /// non-avatar slot.
        /// </summary>
        private const string SLOT_PARENT_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Parent";
        /// <summary>
        /// Slot 0 ID path with the index already substituted; RegisterDriveTopologyData writes
        /// "VIM" here and also uses the path as the slot 0 module's selection condition.
        /// </summary>
        private const string slotIdPath_VIM = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot0_Temp|PRM#Slot0_Identification|ATB#Slot0_ID";
        /// <summary>
        /// Slot 0 type path; RegisterDriveTopologyData writes "Device" here.
        /// </summary>
        private const string slotTypePath_VIM = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot0_Temp|PRM#Slot0_Identification|ATB#Slot0_Type";

        /// <summary>
        /// The only firmware version value the head module's configuration accepts, passed to
        /// DriveVxx by DriveV1.
        /// </summary>
        private const string Drive_V10_VERSION = "V1.0";
        /// <summary>
        /// Value BeforeExecute writes into Drive_IsStandardMode when that attribute is still empty.
        /// </summary>
        private const string EXPERT_MODE = "NO";

        #endregion

        #region Constructor
        /// <summary>
        /// Hands the service owner to the base class; nothing else is initialised here.
        /// </summary>
        public GetDeviceModuleToLoad(IDeviceBrick serviceOwner)
            : base(serviceOwner)
        {
        }

        #endregion

        #region substitution service methodes

        /// <summary>
        /// Empties the module list before the base run so modules registered on an earlier run are
        /// not added a second time; each RegisterTopologyData pass appends without checking for
        /// duplicates.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            // A null list is left alone and the base run proceeds as it would otherwise.
            if (topologyModulesList != null)
            {
                topologyModulesList.Clear();
            }

            // The base result is passed back unchanged.
            return base.DoExecute(arguments);
        }

        #endregion

        #region Versions

        #region Drive

        /// <param name="version">List version que l'on souhaite comparer</param>
        private IEnumerable DriveVxx(List<string> version)
        {
            // Builds a single-condition configuration: the drive firmware version attribute must
            // hold one of the values in version. It is returned as a non-generic IEnumerable, the
            // form TopologyConfiguration is given in RegisterDriveTopologyData.
            List<TopologyParameter> configuration = new List<TopologyParameter>();
            // The constant has no placeholder and no arguments are passed, so the formatted string
            // equals FIRMWARE_VERSION_SELECTED_ITEM_PATH as written.
            string productId = string.Format(FIRMWARE_VERSION_SELECTED_ITEM_PATH);
            configuration.Add(new TopologyParameter(productId, version));

            return configuration;
        }

        /// <summary>
        /// version 1
        /// </summary>
        private IEnumerable DriveV1()
        {
            // Yields the condition "firmware version is V1.0", used by the head module in
            // RegisterDriveTopologyData.
            return DriveVxx(new List<string> { Drive_V10_VERSION });
        }
        /// <summary>
        /// Does nothing of its own when systemDevice is null. Otherwise it sets the services-loaded
        /// attribute to "YES" and fills an empty standard-mode flag, then returns whatever the base
        /// BeforeExecute returns.
        /// </summary>
        public override bool BeforeExecute()
        {
            if (systemDevice != null)
            {
                // SwitchMode is read from ExtraDataParametersManager, a different store from the
                // ParametersManager that holds the two topology attributes below.
                ParametersManager.Valorizations.Attributes.IAttribute settings = systemDevice.ExtraDataParametersManager.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#SwitchMode");
                ParametersManager.Valorizations.Attributes.IAttribute paramRef = systemDevice.ParametersManager.GetAttribute("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_IsStandardMode");

                //Dangerous services to hide during topology detection
                ParametersManager.Valorizations.Attributes.IAttribute servicesReading = systemDevice.ParametersManager.GetAttribute("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Services_Temp|PRM#Services_Identification|ATB#Services_ServiceModuleLoaded");
                // A missing services attribute is skipped without error; the rest of the method
                // still runs.
                if (servicesReading != null)
                    servicesReading.ChangeFrom(this, "YES", true);

                // The standard-mode flag is written only when both attributes are found.
                if (settings != null && paramRef != null)
                {
                    // Only an empty flag is written, so a value set earlier (including by a
                    // previous call) is kept; this makes repeated calls from RegisterTopologyData
                    // harmless for this attribute.
                    if (paramRef.AsString() == string.Empty)
                    {
                        // Whatever SwitchMode holds, the value written is EXPERT_MODE ("NO"); the
                        // comparison only selects which of two identical calls runs.
                        string val = settings.AsString();
                        if (val == "EXPERT_ONLY")
                            paramRef.ChangeFrom(this, EXPERT_MODE, true);
                        else
                            paramRef.ChangeFrom(this, EXPERT_MODE, true);
                    }
                }
            }
            // The base result is returned as is.
            return base.BeforeExecute();
        }

        /// <summary>
        /// Registration runs before BeforeExecute, so the flag attributes are set after the slot
        /// attributes have been rewritten. BeforeExecute's boolean result is not used here.
        /// </summary>
        protected override void RegisterTopologyData()
        {
            // Populates topologyModulesList; DoExecute has emptied it just before the base run.
            RegisterDriveTopologyData();
            // Re-applies the services-loaded and standard-mode flags at the end of registration.
            BeforeExecute();
        }

        /// <summary>
        /// The order is fixed: the head module first, then slot 0, then slots 1 to 49, so list
        /// entries follow slot order.
        /// </summary>
        private void RegisterDriveTopologyData()
        {
            // Added unconditionally on each call; the module is selected only when the drive
            // firmware version is "V1.0", and its target is the drive-level attribute.
            topologyModulesList.Add(new TopologyModule("Head.Smart.V1", systemModuleToLoadPath, new TopologyConfiguration(DriveV1()))); // Default Loaded

            // GetElement is cast with 'as', so an element that exists but is not an IAttribute
            // yields null and the write is skipped.
            ParametersManager.Valorizations.Attributes.IAttribute attribute = systemDevice.ParametersManager.GetElement(slotIdPath_VIM) as ParametersManager.Valorizations.Attributes.IAttribute;
            // Writing "VIM" into slot 0's ID makes the condition in config1 below hold whenever
            // this attribute exists.
            if (attribute != null) attribute.ChangeFrom(this, "VIM", true);

            // Slot 0's type is set to "Device" the same way; it is not derived from the ID as
            // slots 1 to 49 are.
            ParametersManager.Valorizations.Attributes.IAttribute attributeType = systemDevice.ParametersManager.GetElement(slotTypePath_VIM) as ParametersManager.Valorizations.Attributes.IAttribute;
            if (attributeType != null) attributeType.ChangeFrom(this, "Device", true);
            // The slot 0 module is selected when slot 0's ID equals "VIM", the value written just
            // above.
            TopologyConfiguration config1 = new TopologyConfiguration(new List<TopologyParameter>()
                                                                {
                                                                    new TopologyParameter(slotIdPath_VIM, new List<string> {"VIM"})
                                                                });

            // The slot 0 module is added even when the slot 0 attributes were not found, because
            // the configuration does not depend on the writes succeeding.
            topologyModulesList.Add(new TopologyModule("Module.VIM.V1", slotVIMModuleToLoadPath, config1));

            // Slots 1 to 49 are handled after slot 0, so their modules follow the slot 0 module in
            // the list.
            RegisterAvatarInformation();
        }

        /// <summary>
        /// Scans slots 1 to 49 in ascending order. For each slot with both ID and type attributes,
        /// it derives the type from the ID and fills an empty parent with the nearest preceding
        /// avatar slot. It then adds the module that matches the ID, or clears the slot's module
        /// attribute when the ID is empty.
        /// </summary>
        private void RegisterAvatarInformation()
        {
            // Holds the device path of the most recent avatar slot seen so far. It stays empty
            // until the first avatar is reached, so devices before any avatar have an empty string
            // written as their parent.
            string avatarSlot = string.Empty;
            // Slot 0 is excluded because RegisterDriveTopologyData handles it; 49 is the highest
            // slot index scanned.
            for (int i = 1; i < 50; i++)
            {
                // slotType holds the path of the slot's ID attribute and typeOfOption the path of
                // its type attribute.
                string slotType = string.Format(SLOT_ID_PATH, i);
                string typeOfOption = string.Format(SLOT_TYPE_PATH, i);

                // Both lookups use the same 'as' cast as in RegisterDriveTopologyData, so a
                // non-attribute element counts as missing.
                ParametersManager.Valorizations.Attributes.IAttribute Attribut = systemDevice.ParametersManager.GetElement(slotType) as ParametersManager.Valorizations.Attributes.IAttribute;
                ParametersManager.Valorizations.Attributes.IAttribute AttributType = systemDevice.ParametersManager.GetElement(typeOfOption) as ParametersManager.Valorizations.Attributes.IAttribute;

                // A slot missing either attribute is skipped entirely: its type, parent and module
                // are left untouched and avatarSlot does not change.
                if (Attribut != null && AttributType != null)
                {
                    // Target attribute for this slot's module; for slot 5 it is
                    // "...|CFG#Slot5_Temp|ATB#DeviceModuleToLoad".
                    string path = string.Format(slotModuleToLoadPath, i);
                    // The ID value drives every step below. A valid avatar ID makes the type
                    // "Avatar", an empty ID makes it empty, and any other ID makes it "Device",
                    // whether or not a module case below matches it.
                    string value = Attribut.AsString();
                    // The slot's type from its device, as 001 TopologyHelper writes it for an imported island.
                    AttributType.ChangeFrom(this, value.IsAvatarValid() ? "Avatar" : string.IsNullOrEmpty(value) ? string.Empty : "Device", true);
                    // A device given no parent (the topology dialog's) is one of the avatar above it, as 001 TopologyHelper and the
                    // avatars tab place an avatar's devices in the slots after it.
                    ParametersManager.Valorizations.Attributes.IAttribute parent = systemDevice.ParametersManager.GetElement(string.Format(SLOT_PARENT_PATH, i)) as ParametersManager.Valorizations.Attributes.IAttribute;
                    // The avatar check runs before the parent write, so an avatar only affects
                    // slots after it. For example, an avatar in slot 2 followed by a device in
                    // slot 3 with an empty parent gives slot 3 the parent "DEV#Drive$DEV#Slot2".
                    // An avatar's own parent and a device's non-empty parent are left as they are.
                    if (value.IsAvatarValid()) avatarSlot = "DEV#Drive$DEV#Slot" + i;
                    else if (!string.IsNullOrEmpty(value) && parent != null && string.IsNullOrEmpty(parent.AsString())) parent.ChangeFrom(this, avatarSlot, true);

                    // Only a non-empty ID adds a module; an ID that matches no case adds nothing
                    // and leaves the slot's module attribute unchanged.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Every case follows one pattern: a configuration whose single condition
                        // is "this slot's ID equals the case value", added with the case's module
                        // name and the slot's target path. A new ID needs a case of the same
                        // shape.
                        switch (value)
                        {
                            case "Switch":
                                List<TopologyParameter> configList = new List<TopologyParameter>();

                                // Rebuilds the same ID path as slotType, formatted with the
                                // invariant culture.
                                string productId = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList.Add(new TopologyParameter(productId, new List<string> { "Switch" }));

                                TopologyConfiguration SwConfig = new TopologyConfiguration(configList);
                                topologyModulesList.Add(new TopologyModule("Device.Switch.V1", path, SwConfig));
                                break;

                            // "SafeSwitch" is a distinct case, matched exactly; switch on strings
                            // compares ordinally, so case and spacing must match.
                            case "SafeSwitch":
                                List<TopologyParameter> configListSwitch = new List<TopologyParameter>();

                                string productId1 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configListSwitch.Add(new TopologyParameter(productId1, new List<string> { "SafeSwitch" }));

                                TopologyConfiguration SwConfig1 = new TopologyConfiguration(configListSwitch);
                                topologyModulesList.Add(new TopologyModule("Device.SafeSwitch.V1", path, SwConfig1));
                                break;
                            // Device-prefixed module names here and for "Switch" and "SafeSwitch"
                            // are independent of the "Avatar" or "Device" type written above,
                            // which comes from IsAvatarValid.
                            case "PIM":
                                List<TopologyParameter> configList11 = new List<TopologyParameter>();

                                string productId11 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList11.Add(new TopologyParameter(productId11, new List<string> { "PIM" }));

                                TopologyConfiguration SwConfig11 = new TopologyConfiguration(configList11);
                                topologyModulesList.Add(new TopologyModule("Device.PIM.V1", path, SwConfig11));
                                break;
                            // From here the D, L and A prefixed IDs map to Avatar-prefixed module
                            // names, each with its own condition value.
                            case "D001":
                                List<TopologyParameter> configList1 = new List<TopologyParameter>();

                                string productId1a = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1.Add(new TopologyParameter(productId1a, new List<string> { "D001" }));

                                TopologyConfiguration SwConfig1a = new TopologyConfiguration(configList1);
                                topologyModulesList.Add(new TopologyModule("Avatar.Switch.V1", path, SwConfig1a));
                                break;
                            case "D002":
                                List<TopologyParameter> configList2 = new List<TopologyParameter>();

                                string productId2 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList2.Add(new TopologyParameter(productId2, new List<string> { "D002" }));

                                TopologyConfiguration SwConfig2 = new TopologyConfiguration(configList2);
                                topologyModulesList.Add(new TopologyModule("Avatar.SafeSwitchCat2.V1", path, SwConfig2));
                                break;
                            case "D003":
                                List<TopologyParameter> configList3 = new List<TopologyParameter>();

                                string productId3 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList3.Add(new TopologyParameter(productId3, new List<string> { "D003" }));

                                TopologyConfiguration SwConfig3 = new TopologyConfiguration(configList3);
                                topologyModulesList.Add(new TopologyModule("Avatar.D003.V1", path, SwConfig3));
                                break;
                            case "A004":
                                List<TopologyParameter> configList4 = new List<TopologyParameter>();

                                string productId4 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList4.Add(new TopologyParameter(productId4, new List<string> { "A004" }));

                                TopologyConfiguration SwConfig4 = new TopologyConfiguration(configList4);
                                topologyModulesList.Add(new TopologyModule("Avatar.A004.V1", path, SwConfig4));
                                break;
                            // The module names below do not share the ID's numbering, so each
                            // mapping must be read from its case.
                            case "L003":
                                List<TopologyParameter> configListStarter = new List<TopologyParameter>();

                                string productIdStarter = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configListStarter.Add(new TopologyParameter(productIdStarter, new List<string> { "L003" }));

                                TopologyConfiguration SwConfigStarter = new TopologyConfiguration(configListStarter);
                                topologyModulesList.Add(new TopologyModule("Avatar.DOLStarter.V1", path, SwConfigStarter));
                                break;
                            case "L006":
                                List<TopologyParameter> configList5 = new List<TopologyParameter>();

                                string productId5 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList5.Add(new TopologyParameter(productId5, new List<string> { "L006" }));

                                TopologyConfiguration SwConfig5 = new TopologyConfiguration(configList5);
                                topologyModulesList.Add(new TopologyModule("Avatar.ReversingStarter.V1", path, SwConfig5));
                                break;
                            case "L004":
                                List<TopologyParameter> configList6 = new List<TopologyParameter>();

                                string productId6 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList6.Add(new TopologyParameter(productId6, new List<string> { "L004" }));

                                TopologyConfiguration SwConfig6 = new TopologyConfiguration(configList6);
                                topologyModulesList.Add(new TopologyModule("Avatar.DOLSafeStarterCat1_2.V1", path, SwConfig6));
                                break;
                            case "L005":
                                List<TopologyParameter> configList7 = new List<TopologyParameter>();

                                string productId7 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList7.Add(new TopologyParameter(productId7, new List<string> { "L005" }));

                                TopologyConfiguration SwConfig7 = new TopologyConfiguration(configList7);
                                topologyModulesList.Add(new TopologyModule("Avatar.L005.V1", path, SwConfig7));
                                break;
                            case "L007":
                                List<TopologyParameter> configList8 = new List<TopologyParameter>();

                                string productId8 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList8.Add(new TopologyParameter(productId8, new List<string> { "L007" }));

                                TopologyConfiguration SwConfig8 = new TopologyConfiguration(configList8);
                                topologyModulesList.Add(new TopologyModule("Avatar.SafeReversingStarterCat1_2.V1", path, SwConfig8));
                                break;
                            case "L008":
                                List<TopologyParameter> configList9 = new List<TopologyParameter>();

                                string productId9 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList9.Add(new TopologyParameter(productId9, new List<string> { "L008" }));

                                TopologyConfiguration SwConfig9 = new TopologyConfiguration(configList9);
                                topologyModulesList.Add(new TopologyModule("Avatar.L008.V1", path, SwConfig9));
                                break;
                            case "L014":
                                List<TopologyParameter> configList14 = new List<TopologyParameter>();

                                string productId14 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList14.Add(new TopologyParameter(productId14, new List<string> { "L014" }));

                                TopologyConfiguration SwConfig14 = new TopologyConfiguration(configList14);
                                topologyModulesList.Add(new TopologyModule("Avatar.2SpeedReversingStarter.V1", path, SwConfig14));
                                break;
                            case "L017":
                                List<TopologyParameter> configList17 = new List<TopologyParameter>();

                                string productId17 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList17.Add(new TopologyParameter(productId17, new List<string> { "L017" }));

                                TopologyConfiguration SwConfig17 = new TopologyConfiguration(configList17);
                                topologyModulesList.Add(new TopologyModule("Avatar.Resistor.V1", path, SwConfig17));
                                break;
                            case "L018":
                                List<TopologyParameter> configList18 = new List<TopologyParameter>();

                                string productId18 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList18.Add(new TopologyParameter(productId18, new List<string> { "L018" }));

                                TopologyConfiguration SwConfig18 = new TopologyConfiguration(configList18);
                                topologyModulesList.Add(new TopologyModule("Avatar.PowerSupply.V1", path, SwConfig18));
                                break;
                            // Cases are not in ID order; L011 to L013 follow L019, so a missing ID
                            // has to be searched for across the whole switch.
                            case "L019":
                                List<TopologyParameter> configList19 = new List<TopologyParameter>();

                                string productId19 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList19.Add(new TopologyParameter(productId19, new List<string> { "L019" }));

                                TopologyConfiguration SwConfig19 = new TopologyConfiguration(configList19);
                                topologyModulesList.Add(new TopologyModule("Avatar.Transformer.V1", path, SwConfig19));
                                break;
                            case "L011":
                                List<TopologyParameter> configList12 = new List<TopologyParameter>();

                                string productId12 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList12.Add(new TopologyParameter(productId12, new List<string> { "L011" }));

                                TopologyConfiguration SwConfig12 = new TopologyConfiguration(configList12);
                                topologyModulesList.Add(new TopologyModule("Avatar.TwoSpeedStarter.V1", path, SwConfig12));
                                break;
                            case "L012":
                                List<TopologyParameter> configList12a = new List<TopologyParameter>();

                                string productId12a = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList12a.Add(new TopologyParameter(productId12a, new List<string> { "L012" }));

                                TopologyConfiguration SwConfig12a = new TopologyConfiguration(configList12a);
                                topologyModulesList.Add(new TopologyModule("Avatar.SafeTwoSpeedStarterCat1_2.V1", path, SwConfig12a));
                                break;
                            case "L013":
                                List<TopologyParameter> configList13 = new List<TopologyParameter>();

                                string productId13 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList13.Add(new TopologyParameter(productId13, new List<string> { "L013" }));

                                TopologyConfiguration SwConfig13 = new TopologyConfiguration(configList13);
                                topologyModulesList.Add(new TopologyModule("Avatar.L013.V1", path, SwConfig13));
                                break;
                            case "L001":
                                List<TopologyParameter> configList01 = new List<TopologyParameter>();

                                string productId01 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList01.Add(new TopologyParameter(productId01, new List<string> { "L001" }));

                                TopologyConfiguration SwConfig01 = new TopologyConfiguration(configList01);
                                topologyModulesList.Add(new TopologyModule("Avatar.PIMMeasure.V1", path, SwConfig01));
                                break;
                            case "L009":
                                List<TopologyParameter> configList1a = new List<TopologyParameter>();

                                string productId1a1 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1a.Add(new TopologyParameter(productId1a1, new List<string> { "L009" }));

                                TopologyConfiguration SwConfig1a1 = new TopologyConfiguration(configList1a);
                                topologyModulesList.Add(new TopologyModule("Avatar.YDStarter.V1", path, SwConfig1a1));
                                break;
                            case "L010":
                                List<TopologyParameter> configList10 = new List<TopologyParameter>();

                                string productId10 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList10.Add(new TopologyParameter(productId10, new List<string> { "L010" }));

                                TopologyConfiguration SwConfig10 = new TopologyConfiguration(configList10);
                                topologyModulesList.Add(new TopologyModule("Avatar.ReversingYDStarter.V1", path, SwConfig10));
                                break;
                            case "L015":
                                List<TopologyParameter> configList102 = new List<TopologyParameter>();

                                string productId102 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList102.Add(new TopologyParameter(productId102, new List<string> { "L015" }));

                                TopologyConfiguration SwConfig102 = new TopologyConfiguration(configList102);
                                topologyModulesList.Add(new TopologyModule("Avatar.SafeReversingTwoSpeedStarterCat1_2.V1", path, SwConfig102));
                                break;
                            case "L016":
                                List<TopologyParameter> configList16 = new List<TopologyParameter>();

                                string productId16 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList16.Add(new TopologyParameter(productId16, new List<string> { "L016" }));

                                TopologyConfiguration SwConfig16 = new TopologyConfiguration(configList16);
                                topologyModulesList.Add(new TopologyModule("Avatar.L016.V1", path, SwConfig16));
                                break;
                            case "D004":
                                List<TopologyParameter> configList103 = new List<TopologyParameter>();

                                string productId103 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList103.Add(new TopologyParameter(productId103, new List<string> { "D004" }));

                                TopologyConfiguration SwConfig103 = new TopologyConfiguration(configList103);
                                topologyModulesList.Add(new TopologyModule("Avatar.DigitalIO.V1", path, SwConfig103));
                                break;
                            case "D005":
                                List<TopologyParameter> configList104 = new List<TopologyParameter>();

                                string productId104 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList104.Add(new TopologyParameter(productId104, new List<string> { "D005" }));

                                TopologyConfiguration SwConfig104 = new TopologyConfiguration(configList104);
                                topologyModulesList.Add(new TopologyModule("Avatar.AnalogIO.V1", path, SwConfig104));
                                break;
                            case "L002":
                                List<TopologyParameter> configList10X = new List<TopologyParameter>();

                                string productId10X = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList10X.Add(new TopologyParameter(productId10X, new List<string> { "L002" }));

                                TopologyConfiguration SwConfig10X = new TopologyConfiguration(configList10X);
                                topologyModulesList.Add(new TopologyModule("Avatar.PowerInterfacewithIO.V1", path, SwConfig10X));
                                break;
                            // "SIM" maps to a Module-prefixed name like slot 0's VIM module, but
                            // it is placed in the scanned slot's own target path.
                            case "SIM":
                                List<TopologyParameter> configList111 = new List<TopologyParameter>();

                                string productId111 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList111.Add(new TopologyParameter(productId111, new List<string> { "SIM" }));

                                TopologyConfiguration SwConfig111 = new TopologyConfiguration(configList111);
                                topologyModulesList.Add(new TopologyModule("Module.SIM.V1", path, SwConfig111));
                                break;
                            // "DeviceAnalogIO" and "AnalogIO" load the same module name, but each
                            // configuration keeps its own ID value as the condition.
                            case "DeviceAnalogIO":
                                List<TopologyParameter> configList13X = new List<TopologyParameter>();

                                string productId13X = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList13X.Add(new TopologyParameter(productId13X, new List<string> { "DeviceAnalogIO" }));

                                TopologyConfiguration SwConfig13X = new TopologyConfiguration(configList13X);
                                topologyModulesList.Add(new TopologyModule("Device.AnalogIO.V1", path, SwConfig13X));
                                break;
                            case "AnalogIO":
                                List<TopologyParameter> configList131 = new List<TopologyParameter>();

                                string productId131 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList131.Add(new TopologyParameter(productId131, new List<string> { "AnalogIO" }));

                                TopologyConfiguration SwConfig131 = new TopologyConfiguration(configList131);
                                topologyModulesList.Add(new TopologyModule("Device.AnalogIO.V1", path, SwConfig131));
                                break;
                            // "DigitalIO" maps to a Device-prefixed module, while "D004" maps to
                            // an Avatar-prefixed digital I/O module.
                            case "DigitalIO":
                                List<TopologyParameter> configList132 = new List<TopologyParameter>();

                                string productId132 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList132.Add(new TopologyParameter(productId132, new List<string> { "DigitalIO" }));

                                TopologyConfiguration SwConfig132 = new TopologyConfiguration(configList132);
                                topologyModulesList.Add(new TopologyModule("Device.DigitalIO.V1", path, SwConfig132));
                                break;
                            // The A-prefixed avatars come last; A004 is handled earlier among the
                            // D cases.
                            case "A001":
                                List<TopologyParameter> configList1111 = new List<TopologyParameter>();

                                string productId1111 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1111.Add(new TopologyParameter(productId1111, new List<string> { "A001" }));

                                TopologyConfiguration SwConfig1111 = new TopologyConfiguration(configList1111);
                                topologyModulesList.Add(new TopologyModule("Avatar.A001.V1", path, SwConfig1111));
                                break;
                            case "A005":
                                List<TopologyParameter> configList1112 = new List<TopologyParameter>();

                                string productId1112 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1112.Add(new TopologyParameter(productId1112, new List<string> { "A005" }));

                                TopologyConfiguration SwConfig1112 = new TopologyConfiguration(configList1112);
                                topologyModulesList.Add(new TopologyModule("Avatar.A005.V1", path, SwConfig1112));
                                break;
                            case "A003":
                                List<TopologyParameter> configList1113 = new List<TopologyParameter>();

                                string productId1113 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1113.Add(new TopologyParameter(productId1113, new List<string> { "A003" }));

                                TopologyConfiguration SwConfig1113 = new TopologyConfiguration(configList1113);
                                topologyModulesList.Add(new TopologyModule("Avatar.A003.V1", path, SwConfig1113));
                                break;
                            case "A006":
                                List<TopologyParameter> configList1114 = new List<TopologyParameter>();

                                string productId1114 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1114.Add(new TopologyParameter(productId1114, new List<string> { "A006" }));

                                TopologyConfiguration SwConfig1114 = new TopologyConfiguration(configList1114);
                                topologyModulesList.Add(new TopologyModule("Avatar.A006.V1", path, SwConfig1114));
                                break;
                            case "A007":
                                List<TopologyParameter> configList1115 = new List<TopologyParameter>();

                                string productId1115 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1115.Add(new TopologyParameter(productId1115, new List<string> { "A007" }));

                                TopologyConfiguration SwConfig1115 = new TopologyConfiguration(configList1115);
                                topologyModulesList.Add(new TopologyModule("Avatar.A007.V1", path, SwConfig1115));
                                break;
                            case "A008":
                                List<TopologyParameter> configList1116 = new List<TopologyParameter>();

                                string productId1116 = string.Format(System.Globalization.CultureInfo.InvariantCulture, SLOT_ID_PATH, i);
                                configList1116.Add(new TopologyParameter(productId1116, new List<string> { "A008" }));

                                TopologyConfiguration SwConfig1116 = new TopologyConfiguration(configList1116);
                                topologyModulesList.Add(new TopologyModule("Avatar.A008.V1", path, SwConfig1116));
                                break;
                        }
                    }
                    else
                    {
                        // With an empty ID, the slot's module attribute is emptied when it is a
                        // ListOfStringsAttribute; any other attribute type, or none, makes the
                        // null-conditional call do nothing.
                        ListOfStringsAttribute cat = systemDevice.parametersManager.GetAttribute(path) as ListOfStringsAttribute;
                        cat?.Clear();
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
