/*
 * Presents an island drive's parameters, plus a bill of material (BOM) for its avatar devices, on
 * top of the common DTM business presenter. InitializePresenter finds the island attributes and
 * hooks unit and rating changes. The display, edit and possible-value overrides rewrite the text
 * of parameter D661 and the voltage choices of D414 and D645. SetPropertyValue builds one
 * BillOfMaterialMapping per registered client key and subscribes attributes whose changes
 * OnBillOfMaterialAttributeChanged turns into row updates and REGISTER_AVATAR or UPDTE_BOM events.
 * bomMappings, billOfMaterialInfoList and three attribute lookup maps are shared by these paths.
 * The UNREGISTER_CLIENT branch and ReleasePresenter detach the handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DtmCommonPresenter.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonShared;
using System.Collections.ObjectModel;
using AladdinDtmKernelPresenters.Properties;
using System.Collections.Concurrent;

namespace AladdinDtmKernelPresenters.MyIsland
{
    /// <summary>
    /// Keeps BOM rows in two places that hold the same BillOfMaterial objects: each mapping's
    /// MyAvatarBillOfMaterial and the flat billOfMaterialInfoList sent to the HMI. Because the
    /// objects are shared, a field changed through one place shows up in the other without copying.
    /// Rows are located by the attribute key PMId + Path through each mapping's
    /// MyAvatarBillOfMaterialInternal dictionary.
    /// </summary>
    public class MyIslandBusinessPresenter : DtmCommonBusinessPresenter
    {
        #region Private Variable(s)
        /// <summary>
        /// InitializePresenter reads this attribute from systExtraPMPort. TreatCurrentRequest
        /// returns its text for a GetInfoRqst with id "DTM_STATE", and only when the attribute was
        /// found; otherwise that request goes to the base presenter.
        /// </summary>
        private const string DTM_STATE_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";
        /// <summary>
        /// GoToParentAvatar writes the target avatar's SlotId into the attribute at this path,
        /// which it reads from the system device's extra-data parameters manager.
        /// </summary>
        const string ActiveNodeAttrPath = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode";
        /// <summary>
        /// Internal service that GoToParentAvatar runs with the arguments "System" and
        /// "MyAvatarTab". A non-empty array returned by the service turns the navigation result
        /// into false.
        /// </summary>
        private const string ActivateTab = "DeviceView.TabsPanel.ActivateTab";

        /// <summary>
        /// Configuration name used two ways. For the "DEV#Drive" key, each of its
        /// sub-configurations becomes one BOM row. For a parent avatar, its AvatarPosition, groupId
        /// and vimLinked attributes are read from it.
        /// </summary>
        private const string AvatarModules = "AvatarModules";
        private const string DeviceModule = "DeviceModule";

        /// <summary>
        /// Serves both as the attribute name looked up in configurations and as a case label in
        /// OnBillOfMaterialAttributeChanged. It has to stay a const, and its text has to equal the
        /// attribute Id that the switch compares against.
        /// </summary>
        private const string DevicePosition = "DevicePosition";
        private const string Width = "Width";
        private const string Weight = "Weight";
        private const string Heat = "Heat";
        private const string EnergyConsumption = "EnergyConsumption";
        /// <summary>
        /// Prefixed to each avatar position number when locations are formatted. Position 3 becomes
        /// "A3", and several positions are joined as "A1, A4".
        /// </summary>
        private const string AvatarLocationPrefix = "A";

        /// <summary>
        /// The power supply type at this path selects the voltage choices in
        /// GetPossibleValuesOfEditionAttribute. A write to D762 through WriteEditModeValue also
        /// makes UpdateDefaultValueOfVoltage reset both voltage attributes.
        /// </summary>
        private const string ISLAND_POWER_SUPPLY_TYPE_PATH = @"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D762|ATB#Value";
        private const string ISLAND_MAIN_VOLTAGE_KW_ATTR_PATH = @"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value";
        private const string ISLAND_MAIN_VOLTAGE_HP_ATTR_PATH = @"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D645|ATB#Value";

        /// <summary>
        /// Stays null when systExtraPMPort has no attribute at DTM_STATE_ATTR_PATH; the DTM_STATE
        /// request then falls through to the base presenter.
        /// </summary>
        ParametersManager.Valorizations.Attributes.IAttribute dtmStateAttr;
        /// <summary>
        /// The three unit attributes are the Unit attributes of D417, D416 and D697. All three
        /// share LengthUnitAtb_ValueChanged, which tells them apart through the Id of their parent
        /// parameter.
        /// </summary>
        ParametersManager.Valorizations.Attributes.IAttribute lengthUnitAtb;
        ParametersManager.Valorizations.Attributes.IAttribute widthUnitAtb;
        ParametersManager.Valorizations.Attributes.IAttribute weightUnitAtb;
        ParametersManager.Valorizations.Attributes.IAttribute motorRatingUnitAttribute;

        /// <summary>
        /// Holds the result of the base initialization. SetPropertyValue sends REGISTER_AVATAR only
        /// when this is true, so rows from clients registered earlier are announced once at the end
        /// of InitializePresenter.
        /// </summary>
        private bool isPresenterInitialized = false;

        /// <summary>
        /// false when the rating unit text is "kW", true for any other text. TreatCurrentRequest
        /// returns it for the "RATING_UNIT" info id.
        /// </summary>
        private bool motorRating;

        /// <summary>
        /// The flat row list sent as the payload of REGISTER_AVATAR. The same list object is passed
        /// every time, so the receiver holds a live reference to it rather than a snapshot.
        /// </summary>
        private readonly List<BillOfMaterial> billOfMaterialInfoList = new List<BillOfMaterial>();
        /// <summary>
        /// Keyed by the client key given at registration. Other lookups search it linearly by
        /// SlotId or ParentSlotId, and a default KeyValuePair with a null Value means no mapping
        /// matched.
        /// </summary>
        private readonly Dictionary<string, BillOfMaterialMapping> bomMappings = new Dictionary<string, BillOfMaterialMapping>();

        /// <summary>
        /// The three island attributes come from the drive parameter brick in InitializePresenter
        /// and are null when the brick or the path is missing; every use checks for null.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute islandPowerSupplyTypeAttr;
        private ParametersManager.Valorizations.Attributes.IAttribute islandMainVoltageKWAttr;
        private ParametersManager.Valorizations.Attributes.IAttribute islandMainVoltageHPAttr;

        //Mapping for Avatar attributes to Device Parameters
        private Dictionary<ParametersManager.Valorizations.Attributes.IAttribute, Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>> referenceAttributeToDeviceAttributeMap = new Dictionary<ParametersManager.Valorizations.Attributes.IAttribute, Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>>();
        /// <summary>
        /// Maps a slot key to the width and weight Unit attributes subscribed to
        /// OnWidthWeightUnitAttribute_ValueChanged. The list is kept so that UNREGISTER_CLIENT can
        /// detach exactly those handlers.
        /// </summary>
        private Dictionary<string, List<ParametersManager.Valorizations.Attributes.IAttribute>> slotToUnitAttributeMap = new Dictionary<string, List<ParametersManager.Valorizations.Attributes.IAttribute>>();
        /// <summary>
        /// Maps a slot key to the D11 reference attribute whose BOM row gets new width, weight,
        /// heat and energy text when a unit of that slot changes.
        /// </summary>
        private Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute> slotToReferenceAttributeMap = new Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>();

        #endregion Private Variable(s)

        #region Public Function(s)

        //Injected attributes for accessory device to listen to changes to Reference attribute value
        private List<ParametersManager.Valorizations.Attributes.IAttribute> accessoryAttributes = new List<ParametersManager.Valorizations.Attributes.IAttribute>();
        /// <summary>
        /// Order matters here. The base presenter initializes first, then the island attributes are
        /// bound, and last the current BOM list is pushed to the HMI. The list may already contain
        /// rows, because registration can arrive before initialization; see isPresenterInitialized.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            modifySymbolRequired = false;
            isPresenterInitialized = base.InitializePresenter(id);

            //Initialize for Island
            dtmStateAttr = systExtraPMPort.GetAttribute(DTM_STATE_ATTR_PATH);
            // Looks the drive parameter model up by a fixed element id. When it is missing, none
            // of the island attributes or unit handlers are set up, and the later code copes with
            // the null fields.
            ParametersManager.Architecture.ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel");
            if (parametersManagerBrick != null)
            {
                islandPowerSupplyTypeAttr = parametersManagerBrick.GetElement(ISLAND_POWER_SUPPLY_TYPE_PATH) as ParametersManager.Valorizations.Attributes.IAttribute;
                islandMainVoltageHPAttr = parametersManagerBrick.GetElement(ISLAND_MAIN_VOLTAGE_HP_ATTR_PATH) as ParametersManager.Valorizations.Attributes.IAttribute;
                islandMainVoltageKWAttr = parametersManagerBrick.GetElement(ISLAND_MAIN_VOLTAGE_KW_ATTR_PATH) as ParametersManager.Valorizations.Attributes.IAttribute;

                motorRatingUnitAttribute = parametersManagerBrick.GetElement(@"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D415|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;
                if (motorRatingUnitAttribute != null)
                {
                    // Sets the initial flag before any change event arrives. This comparison is
                    // exact, so only the text "kW" gives false.
                    motorRating = (motorRatingUnitAttribute.AsString() == "kW") ? false : true;
                    motorRatingUnitAttribute.ValueChanged += MotorRatingUnitAttribute_ValueChanged;
                }

                lengthUnitAtb = parametersManagerBrick.GetElement(@"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D417|ATB#Unit") as ParametersManager.Valorizations.Attributes.IAttribute;
                widthUnitAtb = parametersManagerBrick.GetElement(@"MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D416|ATB#Unit") as ParametersManager.Valorizations.Attributes.IAttribute;
                weightUnitAtb = parametersManagerBrick.GetElement(@"MDL#DeviceParameters|CFG#INFORMATION|PRM#D697|ATB#Unit") as ParametersManager.Valorizations.Attributes.IAttribute;
                // The handler is attached only when all three unit attributes exist, so a single
                // missing one leaves all three unobserved. ReleasePresenter detaches each
                // attribute on its own, and detaching a handler that was never attached has no
                // effect on a C# event.
                if (lengthUnitAtb != null && widthUnitAtb != null && weightUnitAtb != null)
                {
                    lengthUnitAtb.ValueChanged += LengthUnitAtb_ValueChanged;
                    widthUnitAtb.ValueChanged += LengthUnitAtb_ValueChanged;
                    weightUnitAtb.ValueChanged += LengthUnitAtb_ValueChanged;
                }
            }

            // Sent with panelId as the target and the list wrapped in a one-element object array,
            // the same shape that the later REGISTER_AVATAR events use.
            NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList }) }, false);


            return isPresenterInitialized;
        }

        /// <summary>
        /// Runs after D762 has been written. When the supply type text is exactly "Single Phase",
        /// both voltage attributes get 0. Any other text, or a missing supply type attribute,
        /// writes 1 to the KW attribute and 5 to the HP attribute. Nothing is written unless both
        /// voltage attributes were found.
        /// </summary>
        private void UpdateDefaultValueOfVoltage()
        {
            if ((islandMainVoltageKWAttr != null) && (islandMainVoltageHPAttr != null))
            {
                if ("Single Phase".Equals(islandPowerSupplyTypeAttr?.AsString()))
                {
                    islandMainVoltageKWAttr.ChangeFrom(this, 0);
                    islandMainVoltageHPAttr.ChangeFrom(this, 0);
                }
                else
                {
                    islandMainVoltageKWAttr.ChangeFrom(this, 1);
                    islandMainVoltageHPAttr.ChangeFrom(this, 5);
                }
            }
        }
        /// <summary>
        /// Shared by the three unit attributes. It climbs to the parent parameter and sends that
        /// parameter's Value attribute to the matching UI control, so the control shows the value
        /// again with its new unit. A unit change on D416, for example, notifies
        /// "dtmParameterUserControl8". Any other parameter Id, or a null parent, does nothing.
        /// </summary>
        private void LengthUnitAtb_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            ParametersManager.Valorizations.Parameters.IParameter parameter = attribute.Parent as ParametersManager.Valorizations.Parameters.IParameter;
            ParametersManager.Valorizations.Attributes.IExtendedAttribute param = parameter?.GetAttribute("Value");

            if ((parameter != null) && parameter.Id == "D417")
            {
                base.OnNotificationLinkedDataHasChanged("dtmParameterUserControl4", param);
                return;
            }
            else if ((parameter != null) && parameter.Id == "D416")
            {
                base.OnNotificationLinkedDataHasChanged("dtmParameterUserControl8", param);
                return;
            }
            else if ((parameter != null) && parameter.Id == "D697")
            {
                base.OnNotificationLinkedDataHasChanged("dtmParameterUserControl10", param);
            }
        } //end of LengthUnitAtb_ValueChanged()


        /// <summary>
        /// Unlike InitializePresenter, this comparison ignores case, so "KW" also clears
        /// motorRating. The raw unit text goes to the HMI as MOTOR_RATING_UNIT after the flag is
        /// set, so a RATING_UNIT request made in reply already sees the new value.
        /// </summary>
        private void MotorRatingUnitAttribute_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (string.Equals(attribute.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                motorRating = false;
            }
            else
            {
                motorRating = true;
            }

            NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                    "MOTOR_RATING_UNIT", new object[1] { attribute.AsString() }) }, false);
        }

        /// <summary>
        /// Detaches the island unit and rating handlers and every accessory Value handler recorded
        /// by GetAccessorries, then releases the base presenter. The handlers attached while BOM
        /// rows are built are detached per slot in the UNREGISTER_CLIENT branch of
        /// SetPropertyValue, not here.
        /// </summary>
        public override bool ReleasePresenter()
        {
            if (lengthUnitAtb != null)
            {
                lengthUnitAtb.ValueChanged -= LengthUnitAtb_ValueChanged;
            }
            if (widthUnitAtb != null)
            {
                widthUnitAtb.ValueChanged -= LengthUnitAtb_ValueChanged;
            }
            if (weightUnitAtb != null)
            {
                weightUnitAtb.ValueChanged -= LengthUnitAtb_ValueChanged;
            }

            if (motorRatingUnitAttribute != null)
            {
                motorRatingUnitAttribute.ValueChanged -= MotorRatingUnitAttribute_ValueChanged;
            }

            //Unsubscribe attributes
            foreach (ParametersManager.Valorizations.Attributes.IAttribute attribute in accessoryAttributes)
            {
                if (attribute != null)
                {
                    attribute.ValueChanged -= AccessoryAttr_ValueChanged;
                }
            }

            return base.ReleasePresenter();
        }

        /// <summary>
        /// The id has to contain "_Unit", because the text before it is taken as the control id;
        /// "ctrl5_Unit" gives "ctrl5". When "_Unit" is absent, IndexOf returns -1 and Substring
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected override void UpdateOnUnitChanged(object newValue, string id)
        {
            base.UpdateOnUnitChanged(newValue, id);

            string parameterControlId = id.Substring(0, id.IndexOf("_Unit", StringComparison.InvariantCultureIgnoreCase));
            DtmCommonShared.Common.ParameterControlInfo paramCtrlInfo;
            if (SketchviewControlsInfo.TryGetValue(parameterControlId, out paramCtrlInfo))
            {
                // D661 needs its value refreshed after a unit change, because its displayed yes/no
                // text has separate °C and °F variants (see GetDisplayModeValue).
                if ((paramCtrlInfo != null) && "D661".Equals(paramCtrlInfo.ParameterCode))
                {
                    base.UpdateOnValueChange(paramCtrlInfo);
                }
            }
        }
        /// <summary>
        /// For D661 the base value is mapped to text that depends on the unit. A value equal to
        /// AmbientTemp_No becomes the °C or °F "No" text, and any other value becomes the matching
        /// "Yes" text. A unit other than "°C", including null, selects the °F variant.
        /// </summary>
        public override string GetDisplayModeValue(string parameterId, string parameterFullPath, string attributeId)
        {
            string value = base.GetDisplayModeValue(parameterId, parameterFullPath, attributeId);
            if ("D661".Equals(parameterId))
            {
                string unit = GetParameterByPath(parameterFullPath)?.GetAttribute("Unit")?.AsString();
                if ("°C".Equals(unit))
                {
                    value = Resources.AmbientTemp_No.Equals(value) ? Resources.AmbientTemp_Centi_No : Resources.AmbientTemp_Centi_Yes;
                }
                else
                {
                    value = Resources.AmbientTemp_No.Equals(value) ? Resources.AmbientTemp_Faran_No : Resources.AmbientTemp_Faran_Yes;
                }
            }
            return value;
        }

        /// <summary>
        /// Replaces the base choices for three parameters and leaves the others as the base returns
        /// them. Each replacement is a new Collection, so the base collection is never changed.
        /// </summary>
        protected override Collection<String> GetPossibleValuesOfEditionAttribute(ParametersManager.Valorizations.Attributes.IAttribute editAttribute)
        {
            Collection<String> possibleValues = base.GetPossibleValuesOfEditionAttribute(editAttribute);
            ParametersManager.Valorizations.Parameters.IParameter parameter
                = editAttribute?.Parent as ParametersManager.Valorizations.Parameters.IParameter;
            if ((parameter != null) && "D661".Equals(parameter.Id))
            {
                // These two lists match the texts GetDisplayModeValue produces, so the value shown
                // is always one of the choices offered.
                string unit = parameter.GetAttribute("Unit").AsString();
                if ("°C".Equals(unit))
                {
                    possibleValues = new Collection<string>() { Resources.AmbientTemp_Centi_No, Resources.AmbientTemp_Centi_Yes };
                }
                else
                {
                    possibleValues = new Collection<string>() { Resources.AmbientTemp_Faran_No, Resources.AmbientTemp_Faran_Yes };
                }
            }
            else if ((parameter != null) && ("D414" == parameter.Id))
            {
                if ("Single Phase".Equals(islandPowerSupplyTypeAttr?.AsString()))
                {
                    possibleValues = new Collection<string>() { "230" };
                }
                else
                {
                    possibleValues = new Collection<string>() { "230", "380-415", "440", "500", "690" };
                }
            }
            else if ((parameter != null) && ("D645" == parameter.Id))
            {
                if ("Single Phase".Equals(islandPowerSupplyTypeAttr?.AsString()))
                {
                    possibleValues = new Collection<string>() { "120", "240" };
                }
                else
                {
                    possibleValues = new Collection<string>() { "208", "240", "480", "600" };
                }
            }
            return possibleValues;
        }
        /// <summary>
        /// Does the reverse of GetDisplayModeValue for D661. The unit-specific "Yes" text is
        /// written as AmbientTemp_Yes, and any other text, including the "No" text, is written as
        /// AmbientTemp_No. controlInfo.Value is changed in place before the base write.
        /// </summary>
        public override object WriteEditModeValue(DtmCommonShared.Common.ParameterControlInfo controlInfo, bool forceWrite, bool isWritable)
        {
            if ((null != controlInfo) && "D661".Equals(controlInfo.ParameterCode))
            {
                if ("°C".Equals(controlInfo.Unit))
                {
                    controlInfo.Value = Resources.AmbientTemp_Centi_Yes.Equals(controlInfo.Value) ? Resources.AmbientTemp_Yes : Resources.AmbientTemp_No;
                }
                else
                {
                    controlInfo.Value = Resources.AmbientTemp_Faran_Yes.Equals(controlInfo.Value) ? Resources.AmbientTemp_Yes : Resources.AmbientTemp_No;
                }
            }
            
            // The voltage reset below runs after this base write, so UpdateDefaultValueOfVoltage
            // reads the D762 supply type that was just stored rather than the old one.
            object ret = base.WriteEditModeValue(controlInfo, forceWrite, isWritable);

            if ((null != controlInfo) && ("D762" == controlInfo.ParameterCode))
            {
                UpdateDefaultValueOfVoltage();
            }

            return ret;
        }

        /// <summary>
        /// Answers three info ids locally and passes everything else to the base presenter.
        /// Requests are told apart by casting to GetInfoRqst or SetInfoRqst; a cast that does not
        /// apply gives null.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            GetInfoRqst getInfoRqst = request as GetInfoRqst;
            SetInfoRqst setInfoRqst = request as SetInfoRqst;

            if ((getInfoRqst != null) && ("DTM_STATE".Equals(getInfoRqst.InfoId)) && (dtmStateAttr != null))
            {
                return new GetInfoRsp(panelId)
                {
                    Value = dtmStateAttr.AsString()
                };
            }
            if ((getInfoRqst != null) && "RATING_UNIT".Equals(getInfoRqst.InfoId))
            {
                return new GetInfoRsp(panelId)
                {
                    Value = motorRating
                };
            }
            // A null Value is turned into an empty string. The response's Success is the result of
            // GoToParentAvatar, which is true only when both the active-node write and the tab
            // activation succeed.
            if ((setInfoRqst != null) && "GoToParentAvatar".Equals(setInfoRqst.InfoId))
            {
                string slotInfo = setInfoRqst.Value?.ToString() ?? string.Empty;
                return new SetInfoRsp(panelId)
                {
                    Success = GoToParentAvatar(slotInfo)
                };
            }

            return base.TreatCurrentRequest(request);
        }

        /// <summary>
        /// Registration and unregistration arrive as property names. The base handler runs first.
        /// The prefix tests below expect the value to be an object array: key at index 0, then two
        /// parameter manager ports at indexes 1 and 2. A non-empty array that is shorter than three
        /// elements makes the indexing below throw.
        /// </summary>
        public override void SetPropertyValue(string id, string propertyName, object propertyValue)
        {
            base.SetPropertyValue(id, propertyName, propertyValue);

            string key = string.Empty;

            if (propertyName.IndexOf("REGISTER_CLIENT#") == 0)
            {
                if (propertyValue != null && propertyValue is Object[] && ((Object[])propertyValue).Length > 0)
                {
                    key = ((Object[])propertyValue)[0].ToString();
                    if (!string.IsNullOrEmpty(key))
                    {
                        ParametersManager.Architecture.IParametersManagerPort clientParametersManagerPort = ((Object[])propertyValue)[1] as ParametersManager.Architecture.IParametersManagerPort;
                        ParametersManager.Architecture.IParametersManagerPort configParametersManagerPort = ((Object[])propertyValue)[2] as ParametersManager.Architecture.IParametersManagerPort;

                        // The "System" key never gets rows. A key that is already mapped is
                        // skipped, so registering the same client twice adds neither duplicate
                        // rows nor duplicate handlers.
                        if ((!"System".Equals(key)) && (!bomMappings.ContainsKey(key)))
                        {
                            // add additional information for avatar
                            // add mandatory information for avatar (kept seperate from additional for code readability)
                            BillOfMaterialMapping billOfMaterialMapping = null;
                            // "DEV#Drive" goes to the sub-configuration builder, which can return
                            // several rows and never returns null. Other keys go through the
                            // avatar topology, which returns null for keys it does not recognise,
                            // and then nothing is stored. Both calls pass the array's index-2 port
                            // as the builder's parametersManagerPort, and the builder reads its
                            // model from that port.
                            if ("DEV#Drive".Equals(key))
                            {
                                billOfMaterialMapping = GetAndRegisterBillOfMaterialAttributes1(key, configParametersManagerPort, clientParametersManagerPort);
                                if (billOfMaterialMapping != null)
                                {
                                    bomMappings.Add(key, billOfMaterialMapping);
                                }
                            }
                            else
                            {
                                billOfMaterialMapping = GetAndRegisterBillOfMaterialAttributes(key, configParametersManagerPort, clientParametersManagerPort);
                                if (billOfMaterialMapping != null)
                                {
                                    bomMappings.Add(key, billOfMaterialMapping);
                                }
                            }

                            // Rows are added to the shown list unless the key is
                            // "DEV#Drive$DEV#Slot0" and its first row's Position is "0". For
                            // example, Slot0 with Position "0" stays hidden, and Slot0 with
                            // Position "2" is added. OnBillOfMaterialAttributeChanged adds or
                            // hides Slot0 rows later when the position moves away from "0" or back
                            // to it.
                            if ((billOfMaterialMapping == null) || !("DEV#Drive$DEV#Slot0".Equals(key))
                                || (billOfMaterialMapping.MyAvatarBillOfMaterial.Count <= 0)
                                || !"0".Equals(billOfMaterialMapping.MyAvatarBillOfMaterial[0].Position))
                            {
                                if (billOfMaterialMapping != null)
                                {
                                    billOfMaterialInfoList.AddRange(billOfMaterialMapping.MyAvatarBillOfMaterial);
                                }
                            }

                            // Sends nothing before initialization, because InitializePresenter
                            // pushes the whole list itself. This event is addressed to the id
                            // argument, while the other BOM events use panelId.
                            if (isPresenterInitialized && (billOfMaterialMapping != null))
                            {
                                NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(id,
                        "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList })
                    }, false);
                            }
                        }
                    }
                }
            }
            else if (propertyName.IndexOf("UNREGISTER_CLIENT#") == 0)
            {
                // An unregistered key is matched first as a parent. The first mapping whose
                // ParentSlotId equals the key only loses its parent-level subscriptions
                // (AvatarPosition, groupId, vimLinked); that child mapping and its rows stay in
                // place. Only when no mapping has that parent is the key matched against SlotId,
                // and the matching mapping is removed completely.
                if ((propertyValue != null) && (propertyValue is Object[]) && (((Object[])propertyValue).Length > 0))
                {
                    key = ((Object[])propertyValue)[0].ToString();
                    if (!"System".Equals(key))
                    {
                        // FirstOrDefault on the dictionary returns a default KeyValuePair when
                        // nothing matches, and its Value is then null; that null is what selects
                        // the else branch.
                        BillOfMaterialMapping billOfMaterialMapping = bomMappings?.FirstOrDefault(a => a.Value.ParentSlotId == key).Value;
                        if (billOfMaterialMapping != null)
                        {
                            foreach (ParametersManager.Valorizations.Attributes.IAttribute avatarAttribute
                                in billOfMaterialMapping.ParentAttributes)
                            {
                                avatarAttribute.ValueChanged -= OnBillOfMaterialAttributeChanged;
                                if (referenceAttributeToDeviceAttributeMap.ContainsKey(avatarAttribute))
                                {
                                    referenceAttributeToDeviceAttributeMap.Remove(avatarAttribute);
                                }
                            }
                            billOfMaterialMapping.ParentAttributes.Clear();
                            // Removes the unit subscriptions stored under the unregistered key
                            // itself, together with its reference attribute entry, so later unit
                            // events for that slot find no entry in slotToReferenceAttributeMap.
                            if (slotToUnitAttributeMap.ContainsKey(key))
                            {
                                foreach (ParametersManager.Valorizations.Attributes.IAttribute unitAttribute in slotToUnitAttributeMap[key])
                                {
                                    unitAttribute.ValueChanged -= OnWidthWeightUnitAttribute_ValueChanged;
                                }
                                slotToUnitAttributeMap[key].Clear();
                                slotToUnitAttributeMap.Remove(key);
                                slotToReferenceAttributeMap.Remove(key);
                            }
                        }
                        else
                        {
                            billOfMaterialMapping = bomMappings?.FirstOrDefault(a => a.Value.SlotId == key).Value;
                            if (billOfMaterialMapping != null)
                            {
                                foreach (ParametersManager.Valorizations.Attributes.IAttribute avatarAttribute
                                    in billOfMaterialMapping.Attributes)
                                {
                                    avatarAttribute.ValueChanged -= OnBillOfMaterialAttributeChanged;
                                    if (referenceAttributeToDeviceAttributeMap.ContainsKey(avatarAttribute))
                                    {
                                        referenceAttributeToDeviceAttributeMap.Remove(avatarAttribute);
                                    }
                                }
                                if (slotToUnitAttributeMap.ContainsKey(key))
                                {
                                    foreach (ParametersManager.Valorizations.Attributes.IAttribute unitAttribute in slotToUnitAttributeMap[key])
                                    {
                                        unitAttribute.ValueChanged -= OnWidthWeightUnitAttribute_ValueChanged;
                                    }
                                    slotToUnitAttributeMap[key].Clear();
                                    slotToUnitAttributeMap.Remove(key);
                                    slotToReferenceAttributeMap.Remove(key);
                                }
                                // Rows are removed from the shown list by reference, so only the
                                // objects this mapping created are taken out, accessory rows
                                // included.
                                foreach (BillOfMaterial billOfMaterial in billOfMaterialMapping.MyAvatarBillOfMaterial)
                                {
                                    billOfMaterialInfoList.Remove(billOfMaterial);
                                }
                                bomMappings.Remove(key);
                            }
                        }

                        // Sent for every key other than "System", even when no mapping matched, so
                        // the HMI can drop the avatar regardless.
                        NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(id,
                        "UNREGISTER_AVATAR", new object[1] { key }) }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the mapping for the "DEV#Drive" key, with one BOM row per sub-configuration of
        /// AvatarModules. The shared AvatarPosition, groupId and vimLinked attributes are
        /// registered only once per mapping, and the ContainsKey tests bind them to the first row,
        /// so their changes update that row. Per-row attributes are added without such a test. If
        /// two sub-configurations yield the same PMId + Path, Dictionary.Add throws. A mapping is
        /// returned even when the model or configuration is missing.
        /// </summary>
        private BillOfMaterialMapping GetAndRegisterBillOfMaterialAttributes1(string key, ParametersManager.Architecture.IParametersManagerPort parametersManagerPort, ParametersManager.Architecture.IParametersManagerPort configManagerPort)
        {
            BillOfMaterialMapping bomMapping = new BillOfMaterialMapping(key);

            ParametersManager.Valorizations.Model.IModel myModel = parametersManagerPort?.GetModel("DeviceParameters");
            ParametersManager.Valorizations.Configurations.IConfiguration avatarModuleConfiguration = myModel?.GetConfiguration(AvatarModules);
            ParametersManager.Valorizations.Attributes.IExtendedAttribute avatarPosition = avatarModuleConfiguration?.GetAttribute("AvatarPosition");
            ParametersManager.Valorizations.Attributes.IExtendedAttribute groupId = avatarModuleConfiguration?.GetAttribute("groupId");
            ParametersManager.Valorizations.Attributes.IExtendedAttribute vimLinked = avatarModuleConfiguration?.GetAttribute("vimLinked");
            var subConfigurations = avatarModuleConfiguration?.GetSubConfigurations();
            if (avatarModuleConfiguration != null && subConfigurations != null)
            {
                foreach (ParametersManager.Valorizations.Configurations.IConfiguration b in subConfigurations)
                {
                    // The group that holds the nametag D498 and the reference D11 is found under
                    // the same Id as the sub-configuration.
                    ParametersManager.Valorizations.Groups.IGroup group = myModel?.GetGroup(b.Id);
                    BillOfMaterial additionalBom = new BillOfMaterial();
                    string devicePosition = string.Empty;
                    string dissipation = string.Empty;
                    string reference = string.Empty;
                    string designation = string.Empty;
                    string imagePath = string.Empty;
                    int position = 0;
                    string avatarLocation = string.Empty;
                    // Each key is PMId + Path, which is the same text
                    // OnBillOfMaterialAttributeChanged builds from a changed attribute to find its
                    // row again.
                    if ((avatarPosition != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(avatarPosition.PMId + avatarPosition.Path))
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(avatarPosition.PMId + avatarPosition.Path, additionalBom);
                        int.TryParse(avatarPosition.AsString(), out position);
                        if (!bomMapping.ParentAttributes.Contains(avatarPosition))
                        {
                            avatarPosition.ValueChanged += OnBillOfMaterialAttributeChanged;
                            bomMapping.ParentAttributes.Add(avatarPosition);
                        }
                    }
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute devicePos = b.GetAttribute(DevicePosition);
                    if (devicePos != null)
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(devicePos.PMId + devicePos.Path, additionalBom);
                        devicePosition = devicePos.AsString();
                        devicePos.ValueChanged += OnBillOfMaterialAttributeChanged;
                        bomMapping.Attributes.Add(devicePos);
                    }
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute devImageFilePath = b.GetAttribute("ImageFilePath");
                    if (devImageFilePath != null)
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(devImageFilePath.PMId + devImageFilePath.Path, additionalBom);
                        imagePath = devImageFilePath.AsString();
                        // The attribute holds a path relative to the kernel bitmaps folder. The
                        // row stores the absolute path, and the ImageFilePath change handler
                        // prefixes it again in the same way.
                        imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                        devImageFilePath.ValueChanged += OnBillOfMaterialAttributeChanged;
                        bomMapping.Attributes.Add(devImageFilePath);
                    }
                    ParametersManager.Valorizations.Parameters.IParameter nametagParameter = group?.GetParameter("D498");
                    if (nametagParameter != null)
                    {
                        ParametersManager.Valorizations.Attributes.IExtendedAttribute nametagAttribute = nametagParameter.GetAttribute("Value");
                        if (nametagAttribute != null)
                        {
                            bomMapping.MyAvatarBillOfMaterialInternal.Add(nametagAttribute.PMId + nametagAttribute.Path, additionalBom);
                            // The row's NameTag comes from the D498 Value, held here in the
                            // variable named dissipation.
                            dissipation = nametagAttribute?.AsString();
                            nametagAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                            bomMapping.Attributes.Add(nametagAttribute);
                        }
                    }

                    ParametersManager.Valorizations.Attributes.IExtendedAttribute devicewidth = b.GetParameter(Width)?.GetAttribute("Value");
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeight = b.GetParameter(Weight)?.GetAttribute("Value");

                    ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceHeat = b.GetParameter(Heat)?.GetAttribute("Value");
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceEnergy = b.GetParameter(EnergyConsumption)?.GetAttribute("Value");

                    ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWidthUnit = b.GetParameter(Width)?.GetAttribute("Unit");
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeightUnit = b.GetParameter(Weight)?.GetAttribute("Unit");

                    // The displayed text of the D11 Value becomes the row's Reference and also
                    // serves as the resource key for Designation. ResourceManager.GetString
                    // returns null when no resource has that name, which leaves Designation null.
                    var referenceConfigAttribute = group?.GetParameter("D11")?.GetAttribute("Value");
                    if (referenceConfigAttribute != null)
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(referenceConfigAttribute.PMId + referenceConfigAttribute.Path, additionalBom);
                        reference = referenceConfigAttribute?.AsDisplayedValue();
                        designation = Resources.ResourceManager.GetString(reference);
                        referenceConfigAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                        bomMapping.Attributes.Add(referenceConfigAttribute);
                        // The four Value attributes are captured only on the first registration of
                        // a reference attribute, and some of them may be null.
                        // UpdateAdditionalDeviceInformation reads them later. The indexer
                        // assignments store the reference and units under the key, replacing any
                        // entry that an earlier sub-configuration of the same key stored there.
                        if (!referenceAttributeToDeviceAttributeMap.ContainsKey(referenceConfigAttribute))
                        {
                            referenceAttributeToDeviceAttributeMap.Add(referenceConfigAttribute, new Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>());
                            referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WIDTH", devicewidth);
                            referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WEIGHT", deviceWeight);
                            referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("HEAT", deviceHeat);
                            referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("ENERGY", deviceEnergy);

                            if ((deviceWidthUnit != null) && (deviceWeightUnit != null))
                            {
                                slotToReferenceAttributeMap[key] = referenceConfigAttribute;
                                deviceWidthUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                slotToUnitAttributeMap[key] = new List<ParametersManager.Valorizations.Attributes.IAttribute>();
                                slotToUnitAttributeMap[key].Add(deviceWidthUnit);
                                deviceWeightUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                slotToUnitAttributeMap[key].Add(deviceWeightUnit);
                            }
                        }
                    }

                    // groupId and vimLinked are parent-level attributes. They go into
                    // ParentAttributes, which UNREGISTER_CLIENT detaches when this key is
                    // unregistered as a parent.
                    if ((groupId != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(groupId.PMId + groupId.Path))
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(groupId.PMId + groupId.Path, additionalBom);
                        groupId.AsString();
                        if (!bomMapping.ParentAttributes.Contains(groupId))
                        {
                            groupId.ValueChanged += OnBillOfMaterialAttributeChanged;
                            bomMapping.ParentAttributes.Add(groupId);
                        }
                    }
                    if ((vimLinked != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(vimLinked.PMId + vimLinked.Path))
                    {
                        bomMapping.MyAvatarBillOfMaterialInternal.Add(vimLinked.PMId + vimLinked.Path, additionalBom);
                        if (!bomMapping.ParentAttributes.Contains(vimLinked))
                        {
                            vimLinked.ValueChanged += OnBillOfMaterialAttributeChanged;
                            bomMapping.ParentAttributes.Add(vimLinked);
                        }
                    }
                    // Location and safety group come from the avatar topology for the whole key,
                    // not from this sub-configuration, so every row of the drive mapping gets the
                    // same AvatarLocation and SafetyGroup.
                    additionalBom.Position = devicePosition;
                    additionalBom.Designation = designation;
                    additionalBom.DeviceImagePath = imagePath;
                    additionalBom.NameTag = dissipation;
                    additionalBom.Reference = reference;
                    additionalBom.AvatarLocation = GetAvatarPosition(key);
                    additionalBom.SafetyGroup = GetSafetyGroupId(key);
                    UpdateAdditionalDeviceInformation(referenceConfigAttribute, additionalBom);
                    bomMapping.MyAvatarBillOfMaterial.Add(additionalBom);
                }
            }
            return bomMapping;
        }

        /// <summary>
        /// Builds the mapping for a slot reached through the avatar topology. There are three
        /// outcomes. A device inside an avatar gets one row plus accessory rows.
        /// "DEV#Drive$DEV#Slot0", or a slot that is a safe group's SimPMId, gets one row. Anything
        /// else returns null, including an avatar's own slot and the case where AvatarTopology is
        /// null.
        /// </summary>
        private BillOfMaterialMapping GetAndRegisterBillOfMaterialAttributes(string slotId, ParametersManager.Architecture.IParametersManagerPort parametersManagerPort, ParametersManager.Architecture.IParametersManagerPort configManagerPort)
        {
            AvatarDevice subModuleInfo = null;
            bool isSimModule = false;
            if (AvatarTopology != null)
            {
                AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(a => a.SlotId == slotId);
                if (avatarInfo == null)
                {
                    // Finds the first device, across all avatars, whose SlotId equals slotId. The
                    // value only decides whether the slot is a device inside an avatar.
                    subModuleInfo = AvatarTopology.Avatars.Where(avatar => avatar.Devices.Any(c => c.SlotId == slotId))
                    .SelectMany(a => a.Devices, (a, device) => new { avatar = a, device })
                            .Where(a => a.device.SlotId == slotId)
                            .Select(a => a.device).FirstOrDefault();

                    // A slot that is neither an avatar nor an avatar device counts as a SIM module
                    // when a safe group names it as SimPMId. Slot0 is left out here because the
                    // branch below handles it by name.
                    if (subModuleInfo == null && !"DEV#Drive$DEV#Slot0".Equals(slotId) && AvatarTopology.SafetyTopology.SafeGroupList.Find(group => group.SimPMId == slotId) != null)
                    {
                        isSimModule = true;
                    }
                }
            }

            if (subModuleInfo != null)
            {
                BillOfMaterialMapping bomMapping = new BillOfMaterialMapping(slotId);
                bomMapping.ParentSlotId = subModuleInfo.ParentSlotId;
                // Parent-level attributes come from the parent avatar's parameter brick, which is
                // found by formatting the parent slot into the element id. The device's own values
                // come from parametersManagerPort. When the parent brick is missing, a mapping
                // without rows is returned and stored, with ParentSlotId set.
                string simKeyAndSignal = string.Format(@"ALADDIN#{0}#DeviceModule.CD.ParameterModel", subModuleInfo.ParentSlotId);

                ParametersManager.Architecture.ParametersManagerBrick getBrickHD = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(simKeyAndSignal);
                if (getBrickHD != null)
                {
                    ParametersManager.Valorizations.Configurations.IConfiguration avatarModuleConfiguration = getBrickHD.GetModel("DeviceParameters")?.GetConfiguration(AvatarModules);
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute avatarPosition = avatarModuleConfiguration?.GetAttribute("AvatarPosition");
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute groupId = avatarModuleConfiguration?.GetAttribute("groupId");
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute vimLinked = avatarModuleConfiguration?.GetAttribute("vimLinked");
                    if (parametersManagerPort != null)
                    {
                        ParametersManager.Valorizations.Model.IModel myModel = parametersManagerPort.GetModel("DeviceParameters");
                        if (myModel != null)
                        {
                            ParametersManager.Valorizations.Configurations.IConfiguration deviceModuleConfiguration = myModel.GetConfiguration(DeviceModule);

                            ParametersManager.Valorizations.Groups.IGroup group = myModel.GetGroup(DeviceModule);
                            BillOfMaterial additionalBom = new BillOfMaterial();
                            additionalBom.SlotId = subModuleInfo.SlotId;
                            string devicePos = string.Empty;
                            string dissipation = string.Empty;
                            string reference = string.Empty;
                            string designation = string.Empty;
                            string imagePath = string.Empty;
                            string avatarLocation = string.Empty;
                            int position = 0;
                            // No duplicate test is needed here, because the mapping is new and the
                            // parent attributes are added before any row attribute.
                            if (avatarPosition != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(avatarPosition.PMId + avatarPosition.Path, additionalBom);
                                int.TryParse(avatarPosition.AsString(), out position);
                                if (!bomMapping.ParentAttributes.Contains(avatarPosition))
                                {
                                    avatarPosition.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.ParentAttributes.Add(avatarPosition);
                                }
                            }
                            // DevicePosition, ImageFilePath and the size attributes come from the
                            // device's DeviceModule configuration, and D498 and D11 come from the
                            // DeviceModule group.
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute subDevicePos = deviceModuleConfiguration?.GetAttribute(DevicePosition);
                            if (subDevicePos != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(subDevicePos.PMId + subDevicePos.Path, additionalBom);
                                devicePos = subDevicePos.AsString();
                                subDevicePos.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(subDevicePos);
                            }

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute subDeviceImagePath = deviceModuleConfiguration?.GetAttribute("ImageFilePath");
                            if (subDeviceImagePath != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(subDeviceImagePath.PMId + subDeviceImagePath.Path, additionalBom);
                                imagePath = subDeviceImagePath.AsString();
                                imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                                subDeviceImagePath.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(subDeviceImagePath);
                            }
                            ParametersManager.Valorizations.Parameters.IParameter nametagParameter = group?.GetParameter("D498");
                            if (nametagParameter != null)
                            {
                                ParametersManager.Valorizations.Attributes.IExtendedAttribute nametagAttribute = nametagParameter.GetAttribute("Value");
                                if (nametagAttribute != null)
                                {
                                    bomMapping.MyAvatarBillOfMaterialInternal.Add(nametagAttribute.PMId + nametagAttribute.Path, additionalBom);
                                    dissipation = nametagAttribute?.AsString();
                                    nametagAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.Attributes.Add(nametagAttribute);
                                }
                            }
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute devicewidth = deviceModuleConfiguration?.GetParameter(Width)?.GetAttribute("Value");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeight = deviceModuleConfiguration?.GetParameter(Weight)?.GetAttribute("Value");

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceHeat = deviceModuleConfiguration?.GetParameter(Heat)?.GetAttribute("Value");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceEnergy = deviceModuleConfiguration?.GetParameter(EnergyConsumption)?.GetAttribute("Value");

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWidthUnit = deviceModuleConfiguration?.GetParameter(Width)?.GetAttribute("Unit");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeightUnit = deviceModuleConfiguration?.GetParameter(Weight)?.GetAttribute("Unit");

                            var referenceConfigAttribute = group?.GetParameter("D11")?.GetAttribute("Value");
                            if (referenceConfigAttribute != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(referenceConfigAttribute.PMId + referenceConfigAttribute.Path, additionalBom);
                                reference = referenceConfigAttribute?.AsDisplayedValue();
                                designation = Resources.ResourceManager.GetString(reference);
                                referenceConfigAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(referenceConfigAttribute);
                                if (!referenceAttributeToDeviceAttributeMap.ContainsKey(referenceConfigAttribute))
                                {
                                    referenceAttributeToDeviceAttributeMap.Add(referenceConfigAttribute, new Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>());
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WIDTH", devicewidth);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WEIGHT", deviceWeight);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("HEAT", deviceHeat);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("ENERGY", deviceEnergy);

                                    // Unit subscriptions are stored under the device's own slotId.
                                    // UNREGISTER_CLIENT therefore removes them only when this same
                                    // slotId is unregistered.
                                    if ((deviceWidthUnit != null) && (deviceWeightUnit != null))
                                    {
                                        slotToReferenceAttributeMap[slotId] = referenceConfigAttribute;
                                        deviceWidthUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                        slotToUnitAttributeMap[slotId] = new List<ParametersManager.Valorizations.Attributes.IAttribute>();
                                        slotToUnitAttributeMap[slotId].Add(deviceWidthUnit);
                                        deviceWeightUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                        slotToUnitAttributeMap[slotId].Add(deviceWeightUnit);
                                    }
                                }
                            }

                            if ((groupId != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(groupId.PMId + groupId.Path))
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(groupId.PMId + groupId.Path, additionalBom);
                                groupId.AsString();
                                if (!bomMapping.ParentAttributes.Contains(groupId))
                                {
                                    groupId.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.ParentAttributes.Add(groupId);
                                }
                            }
                            if ((vimLinked != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(vimLinked.PMId + vimLinked.Path))
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(vimLinked.PMId + vimLinked.Path, additionalBom);
                                if (!bomMapping.ParentAttributes.Contains(vimLinked))
                                {
                                    vimLinked.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.ParentAttributes.Add(vimLinked);
                                }
                            }
                            additionalBom.Position = devicePos;
                            additionalBom.Designation = designation;
                            additionalBom.DeviceImagePath = imagePath;
                            additionalBom.NameTag = dissipation;
                            additionalBom.Reference = reference;
                            additionalBom.AvatarLocation = GetAvatarPosition(slotId);
                            additionalBom.SafetyGroup = GetSafetyGroupId(slotId);
                            UpdateAdditionalDeviceInformation(referenceConfigAttribute, additionalBom);
                            bomMapping.MyAvatarBillOfMaterial.Add(additionalBom);

                            // Rows whose reference is "TPRAN2X1" get no accessory rows.
                            // GetAccessorries returns entries only for the last device of the
                            // parent avatar, and only when the parent has a non-empty ID.
                            if (!(reference == "TPRAN2X1"))
                            {
                                GetAccessorries(subModuleInfo.ParentSlotId, slotId, out List<string> accessory, out List<string> accessoryName);
                                for (int j = 0; j < accessory.Count; j++)
                                {
                                    // Accessory rows copy the device row's position and location,
                                    // and their SlotId and DeviceImagePath stay empty.
                                    // CheckForAccessoryEntry relies on those empty values to find
                                    // accessory rows. These rows are not in
                                    // MyAvatarBillOfMaterialInternal; AccessoryAttr_ValueChanged
                                    // reaches them through their Designation instead.
                                    bomMapping.MyAvatarBillOfMaterial.Add(new BillOfMaterial()
                                    {
                                        Position = devicePos,
                                        Designation = accessoryName[j],
                                        NameTag = string.Empty,
                                        Reference = accessory[j],
                                        AvatarLocation = additionalBom.AvatarLocation,
                                        SafetyGroup = string.Empty,
                                        IsAccessory = true
                                    });
                                }
                            }
                        }
                    }
                }
                return bomMapping;
            }
            else if ("DEV#Drive$DEV#Slot0".Equals(slotId) | isSimModule)
            {
                BillOfMaterialMapping bomMapping = new BillOfMaterialMapping(slotId);
                bomMapping.ParentSlotId = string.Empty;
                string simKeyAndSignal = string.Format(@"ALADDIN#{0}#DeviceModule.CD.ParameterModel", slotId);

                ParametersManager.Architecture.ParametersManagerBrick getBrickHD = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(simKeyAndSignal);
                if (getBrickHD != null)
                {
                    ParametersManager.Valorizations.Configurations.IConfiguration avatarModuleConfiguration = getBrickHD.GetModel("DeviceParameters")?.GetConfiguration(DeviceModule);
                    ParametersManager.Valorizations.Attributes.IExtendedAttribute vimLinked = avatarModuleConfiguration?.GetAttribute("vimLinked");
                    if (parametersManagerPort != null)
                    {
                        ParametersManager.Valorizations.Model.IModel myModel = parametersManagerPort.GetModel("DeviceParameters");
                        if (myModel != null)
                        {
                            ParametersManager.Valorizations.Configurations.IConfiguration deviceModuleConfiguration = myModel.GetConfiguration(DeviceModule);

                            ParametersManager.Valorizations.Groups.IGroup group = myModel.GetGroup(DeviceModule);
                            BillOfMaterial additionalBom = new BillOfMaterial();
                            additionalBom.SlotId = slotId;
                            string devicePos = string.Empty;
                            string dissipation = string.Empty;
                            string reference = string.Empty;
                            string designation = string.Empty;
                            string imagePath = string.Empty;
                            string avatarLocation = string.Empty;
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute subDevicePos = deviceModuleConfiguration?.GetAttribute(DevicePosition);
                            if (subDevicePos != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(subDevicePos.PMId + subDevicePos.Path, additionalBom);
                                devicePos = subDevicePos.AsString();
                                subDevicePos.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(subDevicePos);
                            }

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute subDeviceImagePath = deviceModuleConfiguration?.GetAttribute("ImageFilePath");
                            if (subDeviceImagePath != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(subDeviceImagePath.PMId + subDeviceImagePath.Path, additionalBom);
                                imagePath = subDeviceImagePath.AsString();
                                imagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + imagePath;
                                subDeviceImagePath.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(subDeviceImagePath);
                            }
                            ParametersManager.Valorizations.Parameters.IParameter nametagParameter = group?.GetParameter("D498");
                            if (nametagParameter != null)
                            {
                                ParametersManager.Valorizations.Attributes.IExtendedAttribute nametagAttribute = nametagParameter.GetAttribute("Value");
                                if (nametagAttribute != null)
                                {
                                    bomMapping.MyAvatarBillOfMaterialInternal.Add(nametagAttribute.PMId + nametagAttribute.Path, additionalBom);
                                    dissipation = nametagAttribute?.AsString();
                                    nametagAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.Attributes.Add(nametagAttribute);
                                }
                            }
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute devicewidth = deviceModuleConfiguration?.GetParameter(Width)?.GetAttribute("Value");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeight = deviceModuleConfiguration?.GetParameter(Weight)?.GetAttribute("Value");

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceHeat = deviceModuleConfiguration?.GetParameter(Heat)?.GetAttribute("Value");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceEnergy = deviceModuleConfiguration?.GetParameter(EnergyConsumption)?.GetAttribute("Value");

                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWidthUnit = deviceModuleConfiguration?.GetParameter(Width)?.GetAttribute("Unit");
                            ParametersManager.Valorizations.Attributes.IExtendedAttribute deviceWeightUnit = deviceModuleConfiguration?.GetParameter(Weight)?.GetAttribute("Unit");

                            var referenceConfigAttribute = group?.GetParameter("D11")?.GetAttribute("Value");
                            if (referenceConfigAttribute != null)
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(referenceConfigAttribute.PMId + referenceConfigAttribute.Path, additionalBom);
                                reference = referenceConfigAttribute?.AsDisplayedValue();
                                designation = Resources.ResourceManager.GetString(reference);
                                referenceConfigAttribute.ValueChanged += OnBillOfMaterialAttributeChanged;
                                bomMapping.Attributes.Add(referenceConfigAttribute);
                                if (!referenceAttributeToDeviceAttributeMap.ContainsKey(referenceConfigAttribute))
                                {
                                    referenceAttributeToDeviceAttributeMap.Add(referenceConfigAttribute, new Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>());
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WIDTH", devicewidth);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("WEIGHT", deviceWeight);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("HEAT", deviceHeat);
                                    referenceAttributeToDeviceAttributeMap[referenceConfigAttribute].Add("ENERGY", deviceEnergy);

                                    if ((deviceWidthUnit != null) && (deviceWeightUnit != null))
                                    {
                                        slotToReferenceAttributeMap[slotId] = referenceConfigAttribute;
                                        deviceWidthUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                        slotToUnitAttributeMap[slotId] = new List<ParametersManager.Valorizations.Attributes.IAttribute>();
                                        slotToUnitAttributeMap[slotId].Add(deviceWidthUnit);
                                        deviceWeightUnit.ValueChanged += OnWidthWeightUnitAttribute_ValueChanged;
                                        slotToUnitAttributeMap[slotId].Add(deviceWeightUnit);
                                    }
                                }
                            }

                            if ((vimLinked != null) && !bomMapping.MyAvatarBillOfMaterialInternal.ContainsKey(vimLinked.PMId + vimLinked.Path))
                            {
                                bomMapping.MyAvatarBillOfMaterialInternal.Add(vimLinked.PMId + vimLinked.Path, additionalBom);
                                if (!bomMapping.ParentAttributes.Contains(vimLinked))
                                {
                                    vimLinked.ValueChanged += OnBillOfMaterialAttributeChanged;
                                    bomMapping.ParentAttributes.Add(vimLinked);
                                }
                            }
                            additionalBom.Position = devicePos;
                            additionalBom.Designation = designation;
                            additionalBom.DeviceImagePath = imagePath;
                            additionalBom.NameTag = dissipation;
                            additionalBom.Reference = reference;
                            additionalBom.AvatarLocation = GetAvatarPosition(slotId);
                            additionalBom.SafetyGroup = GetSafetyGroupId(slotId);
                            UpdateAdditionalDeviceInformation(referenceConfigAttribute, additionalBom);
                            bomMapping.MyAvatarBillOfMaterial.Add(additionalBom);
                        }
                    }
                }
                return bomMapping;
            }
            // A null result tells SetPropertyValue to store no mapping and add no rows for this
            // key.
            return null;
        }

        /// <summary>
        /// Fills the row's weight, width, heat dissipation and energy consumption with the base
        /// formatter GetDisplayModeValueWithUnit, using the four attributes captured when the
        /// reference attribute was first registered. A reference attribute with no captured entry
        /// leaves the row unchanged.
        /// </summary>
        private void UpdateAdditionalDeviceInformation(ParametersManager.Valorizations.Attributes.IAttribute attribute, BillOfMaterial billOfMaterial)
        {
            if ((referenceAttributeToDeviceAttributeMap != null) && (referenceAttributeToDeviceAttributeMap.ContainsKey(attribute)))
            {
                billOfMaterial.Weight = GetDisplayModeValueWithUnit(referenceAttributeToDeviceAttributeMap[attribute]["WEIGHT"]);
                billOfMaterial.Width = GetDisplayModeValueWithUnit(referenceAttributeToDeviceAttributeMap[attribute]["WIDTH"]);
                billOfMaterial.HeatDissipation = GetDisplayModeValueWithUnit(referenceAttributeToDeviceAttributeMap[attribute]["HEAT"]);
                billOfMaterial.EnergyConsumption = GetDisplayModeValueWithUnit(referenceAttributeToDeviceAttributeMap[attribute]["ENERGY"]);
            }
        }

        /// <summary>
        /// The slot is recovered from the attribute's PMId, which has the form
        /// ALADDIN#slot#DeviceModule.CD.ParameterModel. For example,
        /// "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel" gives
        /// "DEV#Drive$DEV#Slot0". Without that suffix, slotId stays empty, and only an entry stored
        /// under an empty key could match.
        /// </summary>
        private void OnWidthWeightUnitAttribute_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            string pmId = attribute.PMId;
            int startIndex = pmId.LastIndexOf(@"#DeviceModule.CD.ParameterModel", StringComparison.Ordinal);
            int secondIndex = "ALADDIN#".Length;
            string slotId = string.Empty;
            if (startIndex != -1)
            {
                slotId = pmId.Substring(secondIndex, startIndex - secondIndex);
            }

            if ((slotToReferenceAttributeMap != null) && (slotToReferenceAttributeMap.ContainsKey(slotId)))
            {
                var referenceAttribute = slotToReferenceAttributeMap[slotId];
                var attPath = referenceAttribute?.PMId + referenceAttribute?.Path;

                // The ?. operator makes this a nullable KeyValuePair. Because bomMappings is never
                // null, HasValue is true, and a null Value means no mapping has this slot as
                // SlotId or ParentSlotId.
                var result = bomMappings?.FirstOrDefault(b => b.Value.SlotId == slotId || b.Value.ParentSlotId == slotId);
                if (result.HasValue && (result.Value.Value != null))
                {
                    // The row is found through the reference attribute's key rather than through
                    // the unit attribute that changed, because only reference attributes are
                    // registered as row keys with their size attributes.
                    if (result.Value.Value.MyAvatarBillOfMaterialInternal.TryGetValue(attPath, out BillOfMaterial myAvatarBillOfMaterial) && (myAvatarBillOfMaterial != null))
                    {
                        UpdateAdditionalDeviceInformation(referenceAttribute, myAvatarBillOfMaterial);
                        // The payload of UPDTE_BOM is the single changed row, not the list in an
                        // object array that REGISTER_AVATAR carries.
                        NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                        "UPDTE_BOM", myAvatarBillOfMaterial) }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Central handler for every attribute subscribed while rows are built. The slot is derived
        /// from PMId as in OnWidthWeightUnitAttribute_ValueChanged. The mapping is found by SlotId
        /// or ParentSlotId, so an attribute of a parent avatar reaches the first child mapping that
        /// names that parent. The row is then found by PMId + Path, and the attribute Id selects
        /// the fields to update.
        /// </summary>
        private void OnBillOfMaterialAttributeChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                string attPath = attribute.PMId + attribute.Path;
                string pmId = attribute.PMId;
                int startIndex = pmId.LastIndexOf(@"#DeviceModule.CD.ParameterModel", StringComparison.Ordinal);
                int secondIndex = "ALADDIN#".Length;

                if (startIndex != -1)
                {
                    string slotId = pmId.Substring(secondIndex, startIndex - secondIndex);
                    var result = bomMappings?.FirstOrDefault(b => b.Value.SlotId == slotId || b.Value.ParentSlotId == slotId);
                    if (result.HasValue && (result.Value.Value != null))
                    {
                        BillOfMaterialMapping mapping = result.Value.Value;
                        string id2 = attribute.Id;
                        if (mapping.MyAvatarBillOfMaterialInternal.TryGetValue(attPath, out BillOfMaterial myAvatarBillOfMaterial) && (myAvatarBillOfMaterial != null))
                        {
                            switch (id2)
                            {
                                case "Value":
                                    // For a Value attribute, the Id of the parent parameter
                                    // decides. D498 only updates NameTag, with no event. D11
                                    // renews Reference, Designation and the size fields, then
                                    // sends UPDTE_BOM.
                                    switch (attribute.Parent.Id)
                                    {
                                        case "D498":
                                            myAvatarBillOfMaterial.NameTag = attribute.AsString();
                                            break;
                                        case "D11":
                                            myAvatarBillOfMaterial.Reference = attribute.AsDisplayedValue();
                                            myAvatarBillOfMaterial.Designation = Resources.ResourceManager.GetString(myAvatarBillOfMaterial.Reference);
                                            UpdateAdditionalDeviceInformation(attribute, myAvatarBillOfMaterial);
                                            NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                                            "UPDTE_BOM", myAvatarBillOfMaterial) }, false);
                                            break;
                                    }
                                    break;
                                // groupId lives in the parent avatar's brick. Each device mapping
                                // of that avatar registers it under the same key, so attPath also
                                // finds each device's row and gives it a new safety group. When
                                // the slot is not an avatar, only the first row is updated. No
                                // event is sent here.
                                case "groupId":
                                    myAvatarBillOfMaterial.SafetyGroup = GetSafetyGroupId(slotId);
                                    var avatarInfo = AvatarTopology.Avatars.FirstOrDefault(a => a.SlotId == slotId);
                                    if (avatarInfo == null)
                                    {
                                        break;
                                    }
                                    foreach (AvatarDevice device in avatarInfo.Devices)
                                    {
                                        var res = bomMappings?.FirstOrDefault(b => b.Value.SlotId == device.SlotId);
                                        if (res.HasValue && (res.Value.Value != null))
                                        {
                                            if (res.Value.Value.MyAvatarBillOfMaterialInternal.TryGetValue(attPath, out BillOfMaterial value) && (value != null))
                                            {
                                                value.SafetyGroup = GetSafetyGroupId(device.SlotId);
                                            }
                                        }
                                    }

                                    break;
                                // A position change can move the row between avatars. The
                                // location, the VIM and SIM rows, the safety group and the other
                                // SIMs' locations are all recomputed, and then the whole list is
                                // sent again.
                                case DevicePosition:
                                    myAvatarBillOfMaterial.Position = attribute.AsString();
                                    myAvatarBillOfMaterial.AvatarLocation = GetAvatarPosition(slotId);

                                    CheckVimEntryInBOM(slotId);
                                    CheckSimEntryInBOM(slotId);
                                    myAvatarBillOfMaterial.SafetyGroup = GetSafetyGroupId(slotId);
                                    UpdateSafeGroupInBOM(slotId);
                                    NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                        "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList })
                    }, false);
                                    break;
                                // Besides the DevicePosition steps, an avatar move copies the new
                                // location to every row of its devices and to the accessory rows
                                // of its last device.
                                case "AvatarPosition":
                                    myAvatarBillOfMaterial.AvatarLocation = GetAvatarPosition(slotId);
                                    CheckVimEntryInBOM(slotId);
                                    CheckSimEntryInBOM(slotId);
                                    myAvatarBillOfMaterial.SafetyGroup = GetSafetyGroupId(slotId);
                                    UpdateAvatarPositionForDevices(myAvatarBillOfMaterial.AvatarLocation, slotId);
                                    CheckForAccessoryEntry(slotId);
                                    UpdateSafeGroupInBOM(slotId);
                                    NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                        "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList })
                    }, false);
                                    break;
                                // Only the row's location and the VIM row are refreshed, and no
                                // event is sent.
                                case "vimLinked":
                                    myAvatarBillOfMaterial.AvatarLocation = GetAvatarPosition(slotId);
                                    CheckVimEntryInBOM(slotId);
                                    break;
                                case "ImageFilePath":
                                    myAvatarBillOfMaterial.DeviceImagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + attribute?.AsString();
                                    NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                                            "UPDTE_BOM", myAvatarBillOfMaterial)
                                    }, false);
                                    break;
                            }

                            // Keeps Slot0 rows listed only while the position is not "0". Moving
                            // away from "0" adds every row of the mapping when none of them is
                            // listed. Moving to "0" removes only the changed row, and only when
                            // some row of the mapping is listed. The break leaves just the inner
                            // loop; the result is the same.
                            if ("DEV#Drive$DEV#Slot0".Equals(slotId) && !"0".Equals(myAvatarBillOfMaterial.Position))
                            {
                                bool isBomPresent = false;

                                foreach (var bom in billOfMaterialInfoList)
                                {
                                    foreach (var internalBom in mapping.MyAvatarBillOfMaterial)
                                    {
                                        if (bom == internalBom)
                                        {
                                            isBomPresent = true;
                                            break;
                                        }
                                    }
                                }
                                if (!isBomPresent)
                                {
                                    billOfMaterialInfoList.AddRange(mapping.MyAvatarBillOfMaterial);
                                    NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                        "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList })
                    }, false);
                                }
                            }
                            else if ("DEV#Drive$DEV#Slot0".Equals(slotId) && "0".Equals(myAvatarBillOfMaterial.Position))
                            {
                                bool isBomPresent = false;

                                foreach (var bom in billOfMaterialInfoList)
                                {
                                    foreach (var internalBom in mapping.MyAvatarBillOfMaterial)
                                    {
                                        if (bom == internalBom)
                                        {
                                            isBomPresent = true;
                                            break;
                                        }
                                    }
                                }
                                if (isBomPresent)
                                {
                                    billOfMaterialInfoList.Remove(myAvatarBillOfMaterial);
                                    NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(panelId,
                        "REGISTER_AVATAR", new object[1] { billOfMaterialInfoList })
                    }, false);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller has to pass an avatar's slot, because FirstOrDefault would return null for
        /// any other slot and Devices would then throw. All rows of each device mapping get the
        /// location, accessory rows included.
        /// </summary>
        private void UpdateAvatarPositionForDevices(string avatarPosition, string slotId)
        {
            foreach (var device in AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == slotId).Devices)
            {
                var result = bomMappings?.FirstOrDefault(b => b.Value.SlotId == device.SlotId);
                if (result.HasValue && (result.Value.Value != null))
                {
                    foreach (BillOfMaterial bom in result.Value.Value.MyAvatarBillOfMaterial)
                    {
                        if (bom != null)
                        {
                            bom.AvatarLocation = avatarPosition;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the last device in list order, not sorted by Position, the same device
        /// GetAccessorries uses. Rows whose SlotId and DeviceImagePath are both empty, as accessory
        /// rows are built, get the avatar's location.
        /// </summary>
        private void CheckForAccessoryEntry(string slotId)
        {
            AvatarInfo info = AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == slotId);
            AvatarDevice lastDevice = info.Devices[info.Devices.Count - 1];
            var result = bomMappings?.FirstOrDefault(b => b.Value.SlotId == lastDevice.SlotId);
            if (result.HasValue && (result.Value.Value != null))
            {
                foreach (BillOfMaterial bom in result.Value.Value.MyAvatarBillOfMaterial)
                {
                    if (string.IsNullOrEmpty(bom.SlotId) && string.IsNullOrEmpty(bom.DeviceImagePath))
                    {
                        bom.AvatarLocation = GetAvatarPosition(slotId);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the location of every SIM row other than the slot's own, because one module's
        /// move can change the avatar list of another SIM. Each SIM row is found through the key of
        /// its DevicePosition attribute, read from the SIM's own brick, which is the key registered
        /// when its mapping was built.
        /// </summary>
        private void UpdateSafeGroupInBOM(string slotId)
        {
            foreach (SafetyGroup safegrup in AvatarTopology.SafetyTopology.SafeGroupList)
            {
                if (slotId != safegrup.SimPMId)
                {
                    var result = bomMappings?.FirstOrDefault(b => b.Value.SlotId == safegrup.SimPMId);
                    if (result.HasValue && (result.Value.Value != null))
                    {
                        BillOfMaterialMapping mapping = result.Value.Value;
                        string simKeyAndSignal = string.Format(@"ALADDIN#{0}#DeviceModule.CD.ParameterModel", safegrup.SimPMId);
                        ParametersManager.Architecture.ParametersManagerBrick getBrickHD = kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(simKeyAndSignal);
                        if (getBrickHD != null)
                        {
                            ParametersManager.Valorizations.Attributes.IAttribute devicePosition = getBrickHD.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as ParametersManager.Valorizations.Attributes.IAttribute;
                            if (devicePosition != null)
                            {
                                if (mapping.MyAvatarBillOfMaterialInternal.TryGetValue(devicePosition.PMId + devicePosition.Path, out BillOfMaterial myAvatarBillOfMaterial) && (myAvatarBillOfMaterial != null))
                                {
                                    myAvatarBillOfMaterial.AvatarLocation = GetAvatarPosition(safegrup.SimPMId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "DEV#Drive" and Slot0 never have a group. A SIM slot takes its safe group's GroupID. Any
        /// other slot takes the GroupId of an avatar that owns it as a non-optional device, as its
        /// own slot, or as its SIMID, and GroupId 0 gives an empty string. ForEach does not stop
        /// early, so the last matching avatar decides.
        /// </summary>
        private string GetSafetyGroupId(string slotId)
        {
            string groupId;
            if (slotId.Equals("DEV#Drive$DEV#Slot0") || slotId.Equals("DEV#Drive"))
            {
                groupId = string.Empty;
            }
            else
            {
                SafetyGroup safetyGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(group => group.SimPMId == slotId);
                groupId = safetyGroup != null ? safetyGroup.GroupID.ToString() : string.Empty;
                // avatar's device does not have safety Id option
                if (groupId == string.Empty)
                    AvatarTopology.Avatars.ForEach(x =>
                    {
                        if (x.Devices.Where(j => (j.SlotId?.Equals(slotId) ?? false) && !j.IsOptionalDevice).Any())
                            groupId = (x.GroupId != 0) ? x.GroupId.ToString() : string.Empty;
                        else if (x.SlotId.Equals(slotId) || (x.SIMID?.Equals(slotId) ?? false))
                            groupId = x.GroupId != 0 ? x.GroupId.ToString() : string.Empty;
                    });
            }
            return groupId;
        }

        /// <summary>
        /// There are three location formats. Slot0 lists the VIM-linked avatars, for example "A1,
        /// A3". A SIM lists its safety modules. Any other slot gives "A" plus its avatar's
        /// position, and a slot that no avatar holds gives "A0".
        /// </summary>
        private string GetAvatarPosition(string slotId)
        {
            string vimSlotId = "DEV#Drive$DEV#Slot0";
            bool isSimDevice = CheckIfSimDevice(slotId);

            if (!vimSlotId.Equals(slotId))
            {
                return isSimDevice ? GetSimAvatarLocations(slotId) : AvatarLocationPrefix + GetAvatarPositionForDevice(slotId);
            }
            return GetVimAvatarLocation(slotId);
        }

        /// <summary>
        /// Every avatar is checked and the last match wins, with 0 when none matches. Unlike
        /// GetSafetyGroupId, optional devices count here as well.
        /// </summary>
        private int GetAvatarPositionForDevice(string slotId)
        {
            int avatarLocation = 0;
            AvatarTopology.Avatars.ForEach(x =>
            {
                if (x.Devices.Where(j => j.SlotId?.Equals(slotId) ?? false).Any())
                    avatarLocation = x.Position;
                else if (x.SlotId.Equals(slotId) || (x.SIMID?.Equals(slotId) ?? false))
                    avatarLocation = x.Position;
            });
            return avatarLocation;
        }

        /// <summary>
        /// First sets the SIM row's safety group as a side effect, then formats the positions of
        /// the group's safety modules. Positions 2 and 5 give "A2, A5". Callers reach this only
        /// after CheckIfSimDevice has confirmed that the group exists.
        /// </summary>
        private string GetSimAvatarLocations(string slotId)
        {
            CheckSimEntryInBOM(slotId);

            string avatarLocation = string.Empty;
            List<ushort> simAvatarPositions = new List<ushort>();
            simAvatarPositions = AvatarTopology.SafetyTopology
                ?.SafeGroupList
                ?.Find(x => x.SimPMId?.Equals(slotId) ?? false)
                ?.SafetyModules
                ?.Select(x => x.Position)
                ?.ToList();
            return string.Join(", ", simAvatarPositions?.Select(x => AvatarLocationPrefix + x)?.ToArray());
        }

        /// <summary>
        /// True when any safe group names the slot as SimPMId. A null group list gives false.
        /// </summary>
        private bool CheckIfSimDevice(string slotId)
        {
            return AvatarTopology.SafetyTopology.SafeGroupList?.Where(x => x.SimPMId?.Equals(slotId) ?? false)?.Any() ?? false ? true : false;
        }

        /// <summary>
        /// The result depends only on the VIM-linked avatars in the topology; each position gets
        /// the prefix and the positions are joined with ", ".
        /// </summary>
        private string GetVimAvatarLocation(string slotId)
        {
            List<ushort> vimAvatarLocation = new List<ushort>();
            vimAvatarLocation = AvatarTopology.VimLinkedAvatars?.Select(x => x.Position)?.ToList();
            return string.Join(", ", vimAvatarLocation?.Select(x => AvatarLocationPrefix + x)?.ToArray());
        }

        /// <summary>
        /// Only the first row whose Reference is "TPRVM001" is updated. When no such row is listed,
        /// nothing happens.
        /// </summary>
        private void CheckVimEntryInBOM(string slotId)
        {
            BillOfMaterial vim = billOfMaterialInfoList.Find(x => x.Reference.Equals("TPRVM001"));
            if (vim != null)
            {
                vim.AvatarLocation = GetVimAvatarLocation(slotId);
            }
        }

        /// <summary>
        /// The SIM slot is slotId itself when a safe group names it, and otherwise the SIMID of a
        /// SIM-linked avatar at that slot. When neither exists, simSlotId is null, no row's SlotId
        /// equals it, and nothing changes.
        /// </summary>
        private void CheckSimEntryInBOM(string slotId)
        {
            string simSlotId = string.Empty;
            var storedGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(group => group.SimPMId == slotId);
            simSlotId = storedGroup != null ? storedGroup.SimPMId : AvatarTopology.Avatars.Find(x => (x.SlotId?.Equals(slotId) ?? false) && x.SimLinked)?.SIMID;

            BillOfMaterial bomInfo = billOfMaterialInfoList.Find(x => x.SlotId?.Equals(simSlotId) ?? false);
            if (bomInfo != null)
            {
                bomInfo.SafetyGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(x => x.SimPMId?.Equals(simSlotId) ?? false)?.GroupID.ToString();
            }
        }

        /// <summary>
        /// For a SIM the target avatar is found through the group's linked avatar position, and for
        /// any other slot through the device's avatar position, which is 0 when the slot belongs to
        /// no avatar. The avatar's slot is written as the active node, then the avatar tab is
        /// activated. The result is true only when the write returns true and the service returns
        /// an empty array.
        /// </summary>
        private bool GoToParentAvatar(string slotId)
        {
            bool isActivated = false;
            ushort? avatarPosition = CheckIfSimDevice(slotId) ? AvatarTopology.SafetyTopology.SafeGroupList.Find(x => x.SimPMId?.Equals(slotId) ?? false)?.LinkedAvatarInfo.Position : (ushort)GetAvatarPositionForDevice(slotId);
            AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(x => x.Position.Equals(avatarPosition));

            var activeNodeAttribute = this.systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveNodeAttrPath);
            isActivated = activeNodeAttribute?.ChangeFrom(this, avatarInfo?.SlotId, true) ?? false;

            object[] ret = kernel?.ServicesManager?.ExecuteInternalService(ActivateTab, new object[] { "System", "MyAvatarTab" });
            isActivated &= !ret.Any();

            return isActivated;
        }

        /// <summary>
        /// Builds the brick element id with the same ALADDIN#slot#DeviceModule.CD.ParameterModel
        /// pattern that the change handlers parse, and returns null when no brick is registered
        /// under it.
        /// </summary>
        private ParametersManager.Valorizations.Model.IModel GetDeviceModel(string slotId)
        {
            string simKeyAndSignal = string.Format(@"ALADDIN#{0}#DeviceModule.CD.ParameterModel", slotId);
            return kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(simKeyAndSignal)?.GetModel("DeviceParameters");
        }

        /// <summary>
        /// Fills two parallel lists in which index i of accessory (the Value text) matches index i
        /// of accessoryName (the LongLabel text). Each Value attribute is subscribed and recorded
        /// so that ReleasePresenter can detach it. Both lists stay empty unless slotId is the
        /// parent's last device and the parent has a non-empty ID.
        /// </summary>
        private void GetAccessorries(string parentSlotId, string slotId, out List<string> accessory, out List<string> accessoryName)
        {
            accessory = new List<string>();
            accessoryName = new List<string>();
            var info = AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == parentSlotId);
            if (info != null)
            {
                if (info.Devices.LastOrDefault().SlotId == slotId && !string.IsNullOrEmpty(info.ID))
                {
                    var model = GetDeviceModel(parentSlotId);
                    if (model != null)
                    {
                        var parameters = model.GetConfiguration("Accessories")?.GetParameters();
                        if (parameters != null)
                        {
                            for (int i = 0; i < parameters.Count; i++)
                            {
                                var paramValue = parameters[i].GetAttribute("Value");
                                var paramLongLabel = parameters[i].GetAttribute("LongLabel");
                                if (paramValue != null && paramLongLabel != null)
                                {
                                    accessory.Add(paramValue.AsString());
                                    accessoryName.Add(paramLongLabel.AsString());
                                    paramValue.ValueChanged += AccessoryAttr_ValueChanged;
                                    //Store the attribute so that event can be Unsubscribed while releaseing presenter
                                    accessoryAttributes.Add(paramValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parent slot is the PMId text between the first and the last '#'.
        /// "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel" gives
        /// "DEV#Drive$DEV#Slot0". The last device, by Position, has to have a mapping, because the
        /// indexer throws KeyNotFoundException otherwise. The first row whose Designation equals
        /// the accessory's LongLabel receives the new reference, and no HMI event is sent.
        /// </summary>
        private void AccessoryAttr_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (attribute != null)
            {
                string data = attribute.PMId.Substring(0, attribute.PMId.LastIndexOf('#'));
                data = data.Substring(attribute.PMId.IndexOf('#') + 1);
                AvatarInfo info = AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == data);
                if (info != null)
                {
                    AvatarDevice lastDevice = info.Devices.OrderBy(e => e.Position)
                        .LastOrDefault();
                    var bomInfo = bomMappings[lastDevice.SlotId];
                    if (bomInfo != null)
                    {
                        string accessoryName = ((attribute.Parent as ParametersManager.Valorizations.Attributes.AttributeSet).GetAttribute("LongLabel").AsString());
                        var bomInfoForReference = bomInfo
                                                .MyAvatarBillOfMaterial
                                                .FirstOrDefault(x => x.Designation == accessoryName);
                        bomInfoForReference.Reference = attribute.AsString();
                    }
                }
            }
        }
        #endregion Public Function(s)
    }
}
