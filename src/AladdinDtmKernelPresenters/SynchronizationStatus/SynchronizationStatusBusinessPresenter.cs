/*
 * Relays three Environment model attributes to the HMI panel as UI events addressed to the panel
 * id: the DTM synchronization state, the right-area icon path of the synchronization bar, and the
 * allow-modification flag. InitializePresenter finds the first parameter manager brick holding the
 * Environment model. It subscribes to each of those attributes it finds and pushes the current
 * value at once, so the panel starts in step. ReleasePresenter detaches the handlers again.
 * Requests from the panel are not handled, because TreatCurrentRequest answers null.
 */
using System;
using System.Linq;
using GUILibraryInterfaces.UIPresenter;
using AladdinDtmKernelPresenters.Properties;
using UIMessagesLibrary.UISpecificMessages;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using KernelInterfaces.Techno;
using Techno = KernelInterfaces.Techno;

namespace AladdinDtmKernelPresenters.SynchronizationStatus
{
    /// <summary>
    /// The SynchronizationStatusBusinessPresenter class brings the fundamental abstraction
    /// required to retrieve the Synchronization Status from the DTM Static business layer
    /// </summary>
    public class SynchronizationStatusBusinessPresenter : FunctionalBusinessPresenter
    {
        #region Attribute to Link in Parameter Manager

        /// <summary>
        /// Model id a parameter manager brick must hold for its attributes to be used. Bricks whose
        /// port returns no such model are skipped.
        /// </summary>
        private const string _ENVIRONMENT_MODELID = "Environment";

        private const string _NON_SYNCHRONIZED_LABEL_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#nonSynchronizedLabel";
        private const string _NON_SYNCHRONIZED_TOOLTIP_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#nonSynchronizedToolTip";
        private const string _SYNCHRONIZED_LABEL_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#synchronizedLabel";
        private const string _NOT_CON_LABEL_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#notConnectedLabel";
        private const string _SYNCHRONIZING_LABEL_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#synchronizingLabel";
        private const string _RIGHT_ICON_ATTR_PATH = @"MDL#Environment|CFG#DTMSynchroBar|PRM#Right_Area|ATB#icon.Path";
        /// <summary>
        /// Enum attribute whose ushort value is the DtmSynchronizationState that
        /// OnSynchronizationChanged turns into a label.
        /// </summary>
        private const string _SYNCHRONIZATION_ATTR_PATH = @"MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";
        #endregion

        //Declare other attributes
        private ParametersManager.Valorizations.Attributes.IAttribute rightAreaBitmapPathAttr;
        private ParametersManager.Valorizations.Attributes.IAttribute synchronizedAttr;
        /// <summary>
        /// This path sits directly under CFG#ApplicativeStates, unlike the paths above, which go
        /// through CFG#States.
        /// </summary>
        private const string ALLOW_MODIFICATION = @"MDL#Environment|CFG#ApplicativeStates|ATB#AllowModification";
        private ParametersManager.Valorizations.Attributes.IAttribute allowModificationAttr;

        #region UIPresenter Interface

        /// <summary>
        /// Custom implementation of TreatCurrentRequest
        /// </summary>
        /// <returns>UiResponseMessage</returns>
        public override KernelInterfaces.Techno.UiResponseMessage TreatCurrentRequest(
            KernelInterfaces.Techno.UiRequestMessage request)
        {
            return null;
        }

        /// <summary>
        /// Business Presenter Initializer.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            // Stored first, because every event the handlers build is addressed to this panel id,
            // including the ones fired during initialization.
            this.panelId = id;

            if (kernel != null)
            {
                // Only the first brick whose port returns the Environment model is used. The break
                // stops the search even when some of its attributes were not found.
                foreach (ParametersManager.Architecture.ParametersManagerBrick EnvBrick in kernel.ElementsProvider.GetElements<ParametersManager.Architecture.ParametersManagerBrick>())
                {
                    // At least one of the DTM pump returns me the synchronization
                    if (EnvBrick.parameterManagerPort.GetModel(_ENVIRONMENT_MODELID) != null)
                    {
                        this.synchronizedAttr = EnvBrick.parameterManagerPort.GetAttribute(_SYNCHRONIZATION_ATTR_PATH);

                        if (this.synchronizedAttr != null)
                        {
                            this.synchronizedAttr.ValueChanged += OnSynchronizationChanged;
                            // Called directly after subscribing, so the panel receives the current
                            // state now and not only at the next change.
                            OnSynchronizationChanged(this, this.synchronizedAttr);
                        }

                        this.rightAreaBitmapPathAttr = EnvBrick.parameterManagerPort.GetAttribute(_RIGHT_ICON_ATTR_PATH);
                        if (this.rightAreaBitmapPathAttr != null)
                        {
                            this.rightAreaBitmapPathAttr.ValueChanged += OnRightAreaBitmapPathChanged;
                            OnRightAreaBitmapPathChanged(this, this.rightAreaBitmapPathAttr);
                        }

                        this.allowModificationAttr = EnvBrick.parameterManagerPort.GetAttribute(ALLOW_MODIFICATION);
                        if (this.allowModificationAttr != null)
                        {
                            this.allowModificationAttr.ValueChanged += OnAllowModificationChanged;
                            OnAllowModificationChanged(this, this.allowModificationAttr);
                        }

                        // no more parameter manager to create
                        break;
                    }
                }
            }

            // Returns true even with no kernel or no brick holding the Environment model. The
            // panel then simply receives no events.
            return true;
        }

        /// <summary>
        /// Business Presenter Realeaser
        /// </summary>
        public override bool ReleasePresenter()
        {
            // Each attribute found during initialization gets its handler detached here, so a
            // released presenter stops notifying its panel.
            if (this.synchronizedAttr != null)
            {
                this.synchronizedAttr.ValueChanged -= this.OnSynchronizationChanged;
                this.synchronizedAttr = null;
            }

            if (this.rightAreaBitmapPathAttr != null)
            {
                this.rightAreaBitmapPathAttr.ValueChanged -= this.OnRightAreaBitmapPathChanged;
            }

            if (this.allowModificationAttr != null)
            {
                this.allowModificationAttr.ValueChanged -= this.OnAllowModificationChanged;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Event handler
        /// </summary>
        void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            // An attribute of any other type raises no event at all.
            if (attribute is EnumAttribute<ushort>)
            { 
                // Event value layout: [0] is the raw state, [1] the label, [2] the tooltip. Only
                // the not-synchronized state carries a tooltip; the others send an empty string.
                object[] objArray = new object[3];
                objArray[0] = ((EnumAttribute<ushort>)attribute).AsObject();
                objArray[2] = string.Empty;
                switch ((ushort)objArray[0])
                {
                    case (ushort)Techno.DtmSynchronizationState.emNotConnected:
                        objArray[1] = Resources.notConnectedLabel;
                        break;
                    case (ushort)Techno.DtmSynchronizationState.emNotSynchronized:
                        objArray[1] = Resources.nonSynchronizedLabel;
                        objArray[2] = Resources.nonSynchronizedToolTip;
                        break;
                    case (ushort)Techno.DtmSynchronizationState.emSynchronized:
                        objArray[1] = Resources.synchronizedLabel;
                        break;
                    case (ushort)Techno.DtmSynchronizationState.emSynchronizing:
                        objArray[1] = Resources.synchronizingLabel;
                        break;
                    // An unknown state leaves [1] null, while [0] and [2] are still sent.
                    default:
                        break;
                }
                EventInfo eventInfo = new EventInfo(panelId);
                eventInfo.InfoId = "OnSynchronizationChanged";
                eventInfo.Value = objArray;
                NotifyHMIEventOccured(new UiEventMessage[] { eventInfo });
            }
        }

        /// <summary>
        /// Event handler
        /// </summary>
        void OnRightAreaBitmapPathChanged(object sender, IAttribute attribute)
        {
            EventInfo eventInfo = new EventInfo(panelId);
            eventInfo.InfoId = "OnRightAreaBitmapPathChanged";
            // The icon path goes to the panel as the attribute's string form.
            eventInfo.Value = attribute.AsString();
            NotifyHMIEventOccured(new UiEventMessage[] { eventInfo });
        }

        /// <summary>
        /// Event handler
        /// </summary>
        void OnAllowModificationChanged(object sender, IAttribute attribute)
        {
            EventInfo eventInfo = new EventInfo(panelId);
            eventInfo.InfoId = "OnAllowModificationChanged";
            // The flag goes to the panel as the attribute's boolean form.
            eventInfo.Value = attribute.AsBoolean();
            NotifyHMIEventOccured(new UiEventMessage[] { eventInfo });
        }

    }
}
