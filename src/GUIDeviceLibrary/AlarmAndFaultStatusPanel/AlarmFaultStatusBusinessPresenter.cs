/*
 * Feeds a panel with alarm and fault labels, tooltips and navigation URIs plus a synchronization
 * state, all read from parameter-manager attributes. InitializePresenter resolves the extra-data
 * parameter model, subscribes to the six alarm and fault attributes, then takes the
 * synchronization attribute from the first parameters manager that exposes it and pushes its
 * current value. Every later change is forwarded to the HMI as an EventInfo. TreatCurrentRequest
 * answers pull requests from the same cached attribute references, and ReleasePresenter removes
 * the handlers added during initialization.
 */
using System;
using System.Windows.Forms;

using KernelInterfaces.Techno;

using GUILibraryInterfaces.UIPresenter;

using UIMessagesLibrary.UISpecificMessages;

using Syncfusion.Windows.Forms.Grid.Grouping;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace GUIDeviceLibrary.AlarmAndFaultStatusPanel
{
    public class AlarmFaultStatusBusinessPresenter : FunctionalBusinessPresenter
    {

        #region Constants
        /// <summary>
        /// Appended to kernel.DomainId to form the element key of the extra-data parameters manager
        /// brick.
        /// </summary>
        private const string _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH =
            "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        /// <summary>
        /// Attribute paths resolved only against the extra-data model in
        /// RagisterFaultAlarmValueChange; each result is cached in the matching field below.
        /// </summary>
        private const string LastAlarmValue = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#AlarmLabel";
        private const string LastAlarmToolTip = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#AlarmTooltip";
        private const string AlarmNevigationUri = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#AlarmNavigationUri";
        private const string LastFaultValue = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#FaultLabel";
        private const string LastFaultmToolTip = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#FaultTooltip";
        private const string FaultNevigationUri = "MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#FaultNavigationUri";        
        /// <summary>
        /// Unlike the paths above, this one is looked up in every parameters manager the kernel
        /// provides, not only the extra-data one.
        /// </summary>
        private const string _SYNCHRONIZATION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";
        #endregion

        #region Private attributes

        /// <summary>
        /// Stamped on every EventInfo this presenter raises; it stays empty until
        /// InitializePresenter receives a non-null id.
        /// </summary>
        private string _panelID = string.Empty;
        /// <summary>
        /// Each cached attribute is null when its path was not found, which is why every reader and
        /// ReleasePresenter checks for null first.
        /// </summary>
        private IAttribute alarmlblValue;
        private IAttribute alarmToolTip;
        private IAttribute alarmUri;
        private IAttribute faultLblValue;
        private IAttribute faultToolTip;
        private IAttribute faultUri;        
        /// <summary>
        /// Holds the first non-null match from the manager scan, or null when no manager has the
        /// attribute.
        /// </summary>
        private IAttribute synchronizedAttr;
        private IParametersManagerPort _extraDataParameterModel;
        #endregion


        #region FunctionalBusinessPresenter
        /// <summary>
        /// Returns null for anything other than a GetInfoRqst whose InfoId is "AlarmFaultInfo" or
        /// "SyncStatus".
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {                     
            UiResponseMessage rep = null;
            if (request is UIMessagesLibrary.UISpecificMessages.GetInfoRqst)
            {
                GetInfoRqst _getInfoRqst = (request as GetInfoRqst);
                if (_getInfoRqst.InfoId == "AlarmFaultInfo")
                {
                    // Always six slots in a fixed order: fault label, tooltip, URI, then alarm
                    // label, tooltip, URI. A missing attribute yields an empty string, so
                    // positions never shift.
                    rep = new GetInfoRsp(panelId)
                    {
                        Value =
                        new object[]
                        {
                            faultLblValue != null ? faultLblValue.AsString() : string.Empty,
                            faultToolTip != null ? faultToolTip.AsString() : string.Empty,
                            faultUri != null ? faultUri.AsString() : string.Empty,
                            alarmlblValue != null ? alarmlblValue.AsString() : string.Empty,
                            alarmToolTip != null ? alarmToolTip.AsString() : string.Empty,
                            alarmUri != null ? alarmUri.AsString() : string.Empty
                        }
                    };
                }
                else if (_getInfoRqst.InfoId == "SyncStatus")
                {
                    // Single-element array carrying the current synchronization value as a string.
                    rep = new GetInfoRsp(panelId)
                    {
                        Value = new object[] { this.synchronizedAttr.AsString() }
                    };
                }
            }
            return rep;
        }

        /// <summary>
        /// Returns false only when panelId is null, and in that case nothing is resolved or
        /// subscribed.
        /// </summary>
        public override bool InitializePresenter(string panelId)
        {
            bool returnValue = false;
            if (panelId != null)
            {
                // Must run before RagisterFaultAlarmValueChange, which reads
                // _extraDataParameterModel and subscribes to nothing when it is null.
                _extraDataParameterModel = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(kernel.DomainId + _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH).parameterManagerPort;
                RagisterFaultAlarmValueChange();
                _panelID = panelId;

                if (kernel != null)
                {
                    // Each iteration overwrites synchronizedAttr, so if no manager has the
                    // attribute the field ends as null. The break keeps the first match and
                    // ignores later managers.
                    foreach (var parameterManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                    {
                        synchronizedAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_SYNCHRONIZATION_ATTR_PATH);
                        if (synchronizedAttr != null)
                        {
                            synchronizedAttr.ValueChanged += OnSynchronizationChanged;
                            // Pushes the current value at once, so the panel knows the state
                            // before any change occurs.
                            OnSynchronizationChanged(this, synchronizedAttr);
                            break;
                        }
                    }
                }

                returnValue = true;
            }

            return returnValue;
        }


        /// <summary>
        /// Uses a fixed InfoId so the panel can tell this event apart from the per-attribute
        /// events, which are keyed by attribute.Id.
        /// </summary>
        private void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            var info = new EventInfo(_panelID)
             {
                 InfoId = "OnSynchronizationChanged",
                 Value = attribute.AsString()
             };
            this.NotifyHMIEventOccured(new UiEventMessage[] { info });
        }

        /// <summary>
        /// The six lookups are independent. A missing path only leaves its field null, and the
        /// remaining attributes are still subscribed.
        /// </summary>
        private void RagisterFaultAlarmValueChange() 
        {
            if (_extraDataParameterModel != null)
            {
                alarmlblValue = _extraDataParameterModel.GetAttribute(LastAlarmValue);
                if (alarmlblValue != null)
                {
                    alarmlblValue.ValueChanged += OnAttributeValueChanged;
                }

                alarmToolTip = _extraDataParameterModel.GetAttribute(LastAlarmToolTip);
                if (alarmToolTip != null)
                {
                    alarmToolTip.ValueChanged += OnAttributeValueChanged;
                }

                alarmUri = _extraDataParameterModel.GetAttribute(AlarmNevigationUri);
                if (alarmUri != null)
                {
                    alarmUri.ValueChanged += OnAttributeValueChanged;
                }

                faultLblValue = _extraDataParameterModel.GetAttribute(LastFaultValue);
                if (faultLblValue != null)
                {
                    faultLblValue.ValueChanged += OnAttributeValueChanged;
                }

                faultToolTip = _extraDataParameterModel.GetAttribute(LastFaultmToolTip);
                if (faultToolTip != null)
                {
                    faultToolTip.ValueChanged += OnAttributeValueChanged;
                }

                faultUri = _extraDataParameterModel.GetAttribute(FaultNevigationUri);
                if (faultUri != null)
                {
                    faultUri.ValueChanged += OnAttributeValueChanged;
                }

            }
        }

        /// <summary>
        /// Sends two notifications in order: first the changed attribute, keyed by its Id, then a
        /// re-send of the current synchronization state when that attribute exists.
        /// </summary>
        private void OnAttributeValueChanged(object sender, IAttribute attribute)
        {
            var info = new EventInfo(_panelID)
            {
                InfoId = attribute.Id,
                Value = attribute.AsString()
            };
            this.NotifyHMIEventOccured(new UiEventMessage[] { info });
            if (synchronizedAttr != null)
            {
                var infoSynchAttr = new EventInfo(_panelID)
                {
                    InfoId = "OnSynchronizationChanged",
                    Value = synchronizedAttr.AsString()
                };
                this.NotifyHMIEventOccured(new UiEventMessage[] { infoSynchAttr });
            }
        }

        /// <summary>
        /// Mirrors the subscriptions made during initialization. The fields keep their references
        /// after release, and the method always returns true.
        /// </summary>
        public override bool ReleasePresenter()
        {

            if (alarmlblValue != null)
            {
                alarmlblValue.ValueChanged -= OnAttributeValueChanged;
            }

            if (alarmToolTip != null)
            {
                alarmToolTip.ValueChanged -= OnAttributeValueChanged;
            }

            if (alarmUri != null)
            {
                alarmUri.ValueChanged -= OnAttributeValueChanged;
            }


            if (faultLblValue != null)
            {
                faultLblValue.ValueChanged -= OnAttributeValueChanged;
            }

            if (faultToolTip != null)
            {
                faultToolTip.ValueChanged -= OnAttributeValueChanged;
            }

            if (faultUri != null)
            {
                faultUri.ValueChanged -= OnAttributeValueChanged;
            }

            if(synchronizedAttr != null)
            {
                synchronizedAttr.ValueChanged -= OnSynchronizationChanged;
            }
            return true;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Does no setup; all resources are acquired in InitializePresenter.
        /// </summary>
        public AlarmFaultStatusBusinessPresenter()
        {
        }
        #endregion
    }
}
