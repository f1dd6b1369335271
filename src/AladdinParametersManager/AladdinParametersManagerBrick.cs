/*
 * Specializes the parameters-manager brick for one device family by overriding its loading steps.
 * LoadModelFromResource lets the base load the model and then runs InitializeSystemMembers and
 * InitializeMembers. LoadingData lets the base load persisted data and then runs several follow-up
 * steps in a fixed order: it resets persisted attributes for the drive owner, refreshes the avatar
 * topology, and sets up the IrFla dependency once for Device types. It then adjusts D524 and D526
 * on qualifying avatar models and finally updates unit customization. DoLoadConfiguration swaps in
 * this brick's own port after the base configuration is read.
 */
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DtmCommonShared.ReferenceFiltering;
using ArchitectureLayer.Architecture;

namespace AladdinParametersManager
{
    /// <summary>
    /// The Aladdin Parameters Manager Brick
    /// </summary>
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        #region Fields

        /// <summary>
        /// Brick identifiers are '#'-separated segments that name elements held by the kernel's
        /// elements provider.
        /// </summary>
        private const string SystemBrickPath = "ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        private const string DeviceBrickPath = "#DEV#Drive#DeviceModule.DD.Device";
        private const string OnParameterChangedRoot = "<OnParameterChanged/>";
        private const string DevicePMModelId = "DeviceParameters";
        private const string ValidModified = "VALID_MODIFIED";
        private const string ENABLE_TAB = "DeviceView.TabsPanel.EnableTab";
        /// <summary>
        /// Format string whose {0} takes an avatar slot id; resetKwValueFor230V fills it with each
        /// avatar's SlotId to find that avatar's parameter brick.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        private const string PARAMETER_EXTRADATA_PATH = "ALADDIN#{0}#DeviceModule.CD.ExtraData.ParameterModel";
        
        /// <summary>
        /// Model attribute paths separated by '|', each segment prefixed by its kind (MDL, CFG,
        /// PRM, GRP, ATB); these are resolved against a model with GetChild-style lookups.
        /// </summary>
        private const string AttributeConnexionPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";
        private const string SynchronizationStatusAttributPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        private const string CurrentoperationLabel = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";
        private const string RollingModeattr = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.UseRollingMode";
        private const string ALLOW_MODIFICATION_PATH = "MDL#Environment|CFG#ApplicativeStates|ATB#AllowModification";
        private const string FunctionManagerBrickID = "ALADDIN#FunctionModule#FunctionModule.DD.UserFunctions";
        private const string CurrentUcPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CurrentUC";
        private const string DataSetStateAttributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DeviceConfigurationStatus|ATB#DataSetState.Value";
        private const string ProcessParameterModifiedAttributePath = "MDL#Environment|CFG#ApplicativeStates|ATB#ProcessParameterModified";
        private const string RefreshConfiStatusAtbPath = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#RefreshConfiguration|PRM#Status|ATB#enabled";
        private const string DtmSyncAttbValuePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";
        private const string EDIT_MODE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#EditingMode";
        private const string DEVICE_STATE_IN_FAULT_ATTR_PATH = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#InFault|ATB#value";
        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";
        private const string ISLAND_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED";
        private const string AVATAR_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED";
        private const string VIM_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#VIM_CONFIGURED";
        private const string CONTEXT_FILE_EXISTS_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";
        private const string ActiveNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode";
        private const string ActiveSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveSubTab";
        private const string ActiveDeviceNodeAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveDeviceNode";
        private const string ActiveFunctionAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";
        private const string ActiveCompareSubTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveCompareSubTab";
        
        /// <summary>
        /// Readonly and created empty, so entries can be added but the map reference itself never
        /// changes; its keys are attribute objects, not path strings.
        /// </summary>
        private readonly Dictionary<IAttribute, string> EnergyMonAttributeMap = new Dictionary<IAttribute, string>();
        private const string NodeIdAttrPath = "MDL#ExtraDataPM|CFG#EnergyMonitor|CFG#EnergyMonitor.Links|PRM#AvatarLink1|ATB#avatarNodeId";
        /// <summary>
        /// Format string whose {0} names a group under the energy-monitor group, giving one
        /// Selectable attribute path per group.
        /// </summary>
        private const string SelectableAttrPath = "MDL#ExtraDataPM|GRP#EnergyMonitor|GRP#{0}|ATB#Selectable";

        /// <summary>
        /// Unlike PARAMETER_BRICK_PATH, this path is fixed and joins two segments with '$' instead
        /// of taking a slot id.
        /// </summary>
        private const string VimModulePath = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        private const string DEVICE_PACKAGENUMBER_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DevicePackageNumber";
        private const string PRODUCT_VERSION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProductVersion";
        #region Attributes and Parameters

        /// <summary>
        /// Two separate ports, one for system extra data and one for the system parameter model.
        /// </summary>
        private IParametersManagerPort systExtraPMPort;
        private IParametersManagerPort systemPMPort;
        protected IAttribute currentUCAttribute;
        private IAttribute editingMode;
        private IAttribute allowModificationAttribute;
        private ISystemDevice systemDevice;

        /// <summary>
        /// Typed attribute fields are used where a concrete attribute class is needed; the
        /// IAttribute fields that follow are held through the interface only.
        /// </summary>
        private UInt16EnumAttribute dataSetState;
        private StringAttribute currentOperationLabelAttribute;
        private BooleanAttribute rollingAttrib;
        private IAttribute connexionAttribute;
        private IAttribute synchronizationAtt;
        private IAttribute dtmSyncAttribute;
        private IAttribute dtmStateAttribute;
        private IAttribute islandConfiguredAttr;
        private IAttribute avatarConfiguredAttr;
        private IAttribute contextFileExistsAttr;
        private IAttribute unitLengthAttr;
        private IAttribute unitMotorRatingAttr;
        private IAttribute islandWidthAttr;
        private IAttribute islandWeightAttr;
        private IAttribute islandHeatAttr;
        private IAttribute islandMaxWidth;
        private IAttribute unitTemperatureAttr;
        private IAttribute unitWeightAttr;
        private IAttribute mountingDirectionAttr;
        private IAttribute ambientTempAttr;
        /// <summary>
        /// Per-device attribute lists; they stay null until something assigns them, because they
        /// have no initializer.
        /// </summary>
        private List<IAttribute> deviceWidthAttributes;
        private List<IAttribute> deviceAccessoryWidthAttributes;
        private List<IAttribute> deviceWeightAttributes;
        private List<IAttribute> deviceHeatAttributes;
        private List<IAttribute> deviceEnergyConsumptionAttributes;
        private RENLAVO.FM.Architecture.FunctionsManagerBrick functionManager;
        private AvatarTopology avatarTopology;
        /// <summary>
        /// Populated outside these shown methods; null until assigned.
        /// </summary>
        private List<IParameter> requiredParameters;
        /// <summary>
        /// True only while base.LoadingData runs in LoadingData, so code reached during that call
        /// can tell it is inside a data load.
        /// </summary>
        private bool isLoading;
        private IAttribute deviceReferenceAttribute;
        /// <summary>
        /// LoadingData tests this for null to decide whether IrFLaDependencyManagement still needs
        /// to run, so the setup happens at most once after a non-null value is assigned.
        /// </summary>
        private IParameter irFlaParameter;
        private IParameter irFlaParameter2;
        private bool isSystemAvatar;
        private string avatarId;
        /// <summary>
        /// Compared with "Device" in LoadingData to gate the IrFla setup.
        /// </summary>
        private string type;
        private string parentSlotId;
        private bool isOptionalDevice;
        private bool isPvDevice;
        private IAttribute vimDeviceLocation;
        private IAttribute d83Attribute;
        private IAttribute d80Attribute;
        private IAttribute d81Attribute;
        private IAttribute d530Attribute;
        private IAttribute d702Attribute;
        private IAttribute d825Attribute;
        private IAttribute d827Attribute;
        private IAttribute d828Attribute;
        private IAttribute d826Attribute;
        private IAttribute d1008Attribute;
        private IAttribute deviceStatusAttribute;
        private IAttribute d833Attribute;
        private IAttribute d1023Attribute;
        private IAttribute deviceInFaultAttribute;
        private List<IParameter> unitLengthParameters;
        private List<IParameter> unitWeightParameters;
        private List<IParameter> unitTemperatureParameters;
        private AvatarInformation avatarInformation;
        private IAttribute d269Attribute;
        private IAttribute d274Attribute;
        private IAttribute d270Attribute;
        private IAttribute refreshConfigStatusAtb;
        private ReferenceHelper referenceHelper;
        private List<IParameter> pvSwitchNameParameters;
        private IAttribute pvInputAttr;
        private IAttribute pvSwitchAttr;
        private List<IParameter> pvInputNameParameters;
        private List<IParameter> pvInputSettingParameters;
        private List<IAttribute> PAMessageParameters;
        /// <summary>
        /// Maps attributes to strings and strings to parameters, for lookups in both directions
        /// between PV input settings and their diagnostic parameters.
        /// </summary>
        private Dictionary<IAttribute, string> pvInputSettingAttributeMap;
        private Dictionary<string, IParameter> pvInputSettingDiagAttributeMap;
        private IAttribute pvControlInput0SourceAttr;
        private IAttribute PVControlInput0DebounceDelay;
        private IParameter pvControlInput0LevelParameter;
        private IParameter pvControlInput0HysteresisParameter;
        private IParameter pvControlInput0HysteresisHighLevelParameter;
        private IParameter pvControlInput0HysteresisLowLevelParameter;
        private IAttribute pvControlInput1SourceAttr;
        private IAttribute PVControlInput1DebounceDelay;
        private IParameter pvControlInput1LevelParameter;
        private IParameter pvControlInput1HysteresisParameter;
        private IParameter pvControlInput1HysteresisHighLevelParameter;
        private IParameter pvControlInput1HysteresisLowLevelParameter;
        private Dictionary<string, IAttribute> pvControlSourceToPvInputMap;

        /// <summary>
        /// These four lists are readonly and start empty, so callers can add to them without null
        /// checks.
        /// </summary>
        private readonly List<IAttribute> avatarNodeStatusAttributes = new List<IAttribute>();
        private readonly List<IAttribute> avatarStatusAttributes =new List<IAttribute>();
        private readonly List<IAttribute> systemAvatarStatusAttributes = new List<IAttribute>();
        private readonly List<IAttribute> deviceStatusAttributes = new List<IAttribute>();

        #endregion Attributes and Parameters

        // Default values for specific parameters.
        private readonly Dictionary<string, object> factoryValueMap = new Dictionary<string, object>
        {
            {"D524", "9"}, // Bipolar: 9.00Hz
            {"D525", "7"}  // Bipolar: 7.0Hz
        };

        #endregion

        #region Virtual methods

        /// <summary>
        /// Sets the inherited deviceParameterModel flag at construction, before any model or data
        /// is loaded.
        /// </summary>
        public AladdinParametersManagerBrick()
        {
            deviceParameterModel = true;
        }

        /// <summary>
        /// Loads the model from resource.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="modelBufferFilePath">The model buffer file path.</param>
        /// <param name="modelDataBuffer">The model data buffer.</param>
        public override void LoadModelFromResource(string moduleId, string modelBufferFilePath, string modelDataBuffer)
        {
            // The base call loads the model first, so the two initializers below run against a
            // model that already exists.
            base.LoadModelFromResource(moduleId, modelBufferFilePath, modelDataBuffer);

            // System members are initialized before device members; keep this order when adding
            // initialization that depends on system references.
            InitializeSystemMembers();
            InitializeMembers();
        }

        /// <summary>
        /// Loads Data provider with the element's data in the provided Xml element.
        /// </summary>
        /// <param name="dataElement">The Xml element containing the data to load.</param>
        protected override void LoadingData(XmlElement dataElement)
        {
            // The flag brackets only the base load; the follow-up steps below run with isLoading
            // false.
            isLoading = true;
            base.LoadingData(dataElement);
            isLoading = false;

            // Persisted attributes are reset only when this brick's owner has the id "DEV#Drive";
            // a null owner skips the reset.
            if (this.elementOwner != null && "DEV#Drive".Equals(this.elementOwner.Id))
            {
                ResetAnyPesistedAttributes();
            }
            // Runs before resetKwValueFor230V, which walks AvatarTopology.
            UpdateAvatarTopologyObjectFromModel();
            // Example: type "Device" with irFlaParameter null runs the setup; once irFlaParameter
            // holds a value, later loads skip this block.
            if ("Device".Equals(type) && null == irFlaParameter)
            {
                IrFLaDependencyManagement();
                if (irFlaParameter != null && deviceReferenceAttribute != null)
                {
                    // The device reference is passed as a string along with false; both
                    // irFlaParameter and the reference attribute must be non-null or no update
                    // happens.
                    UpdateIrFlaMinMaxValue(deviceReferenceAttribute.AsString(), false);
                }
            }
            // Specific Aladdin Request
            resetKwValueFor230V();

            // update unit customization after loading data from device before update from system.
            UpdateUnitCustomization();
        }

        /// <summary>
        /// "Aladdin requesting refresh of D530" The CD will only write preloaded data to D524 and so we have to do a manual conversion to 20 %
        /// </summary>
        private void resetKwValueFor230V()
        {
            // With no topology nothing is adjusted.
            if (AvatarTopology != null)
            {
                foreach (var av in AvatarTopology.Avatars)
                {
                    // The avatar with ID "S001" is skipped; every other avatar is checked.
                    if (!"S001".Equals(av.ID))
                    {
                        // Example: a SlotId of "X" yields
                        // "ALADDIN#X#DeviceModule.CD.ParameterModel".
                        string avPath = String.Format(PARAMETER_BRICK_PATH, av.SlotId);
                        // The provider is checked for null and for the element before GetElement
                        // is called, so avatars without a parameter brick are skipped silently.
                        if (kernel.ElementsProvider != null && kernel.ElementsProvider.ContainsElement(avPath))
                        {
                            // The null-conditional lets a brick that resolves to null give a null
                            // model, which the next check skips.
                            IModel avModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avPath)?.GetModel(DevicePMModelId);
                            if (avModel != null)
                            {
                                IAttribute d67Attribute = avModel.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute;
                                IAttribute avatarPositionAttribute = avModel.GetChild("CFG#AvatarModules|ATB#AvatarPosition") as IAttribute;
                                IAttribute d414Attribute = avModel.GetChild("CFG#CONFIGURATION|PRM#D414|ATB#Value") as IAttribute;
                                // The comparison is on text, so D414 must read exactly "230"; the
                                // attribute must also exist.
                                if (d414Attribute != null && d414Attribute.AsString().Equals("230"))
                                {
                                    IAttribute d524Attribute = avModel.GetChild("CFG#CONFIGURATION|PRM#D524|ATB#Value") as IAttribute;
                                    // Also a text comparison: D524 must read exactly "22.00". A
                                    // value shown as "22" or "22.0" would not match, and the
                                    // values would be left unchanged.
                                    if (d524Attribute != null && d524Attribute.AsString().Equals("22.00"))
                                    {
                                        // Passes this brick as the change source and the value 20;
                                        // the same step then sets D526 to 6100 through the reused
                                        // variable.
                                        d524Attribute?.ChangeFrom(this, 20);
                                        
                                        d524Attribute = avModel.GetChild("CFG#CONFIGURATION|PRM#D526|ATB#Value") as IAttribute;
                                        // If D526 is absent from the model, only D524 is changed.
                                        d524Attribute?.ChangeFrom(this, 6100); 
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="configDocument">The configuration document.</param>
        protected override void DoLoadConfiguration(XmlDocument configDocument)
        {
            // The base reads the configuration first; the port is created afterwards and replaces
            // whatever parameterManagerPort held.
            base.DoLoadConfiguration(configDocument);
            // The brick is passed for both constructor arguments.
            parameterManagerPort = new AladdinParametersManagerPort(this, this);
        }
        #endregion
    }
}
