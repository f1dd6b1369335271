/*
 * Feeds a status bar with the device synchronization state held in the Environment parameter
 * model. InitializePresenter finds the first ParametersManagerBrick that holds that model,
 * resolves the label, tooltip, state and icon attributes once, subscribes to changes of the state
 * and of the right-area icon path, and calls both handlers at once so the view starts with the
 * current values. Each change becomes an EventInfo addressed to the panel id and sent through
 * NotifyHMIEventOccured. ReleasePresenter removes both subscriptions.
 */
using ArchitectureLayer.Architecture;
using DependenciesEngine;



using GUILibraryInterfaces.DataObjects;
using GUILibraryInterfaces.UIPresenter;

using KernelInterfaces.Techno;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

using System;

using UIMessagesLibrary.UISpecificMessages;

namespace GUIDeviceLibrary.SynchronizationStatus
{
    public class SynchronizationStatusBusinessPresenter : FunctionalBusinessPresenter
    {
        #region const fields
        /// <summary>
        /// Used only to pick the brick; the attribute paths below are then resolved on that brick.
        /// </summary>
        private const string _ENVIRONMENT_MODELID = "Environment";
        private const string _NON_SYNCHRONIZED_LABEL_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#nonSynchronizedLabel";
        private const string _NON_SYNCHRONIZED_TOOLTIP_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#nonSynchronizedToolTip";
        private const string _SYNCHRONIZED_LABEL_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#synchronizedLabel";
        private const string _NOT_CON_LABEL_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#notConnectedLabel";
        private const string _SYNCHRONIZING_LABEL_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#synchronizingLabel";
        /// <summary>
        /// Unlike the other paths, this one points outside the DtmSynchronized parameter, at the
        /// icon of the bar's right area.
        /// </summary>
        private const string _RIGHT_ICON_ATTR_PATH = "MDL#Environment|CFG#DTMSynchroBar|PRM#Right_Area|ATB#icon.Path";
        private const string _SYNCHRONIZATION_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#DtmSynchronized|ATB#value";
        #endregion
        #region Fields
        /// <summary>
        /// Resolved in InitializePresenter and null until then, or when the path is not found; a
        /// null label or tooltip leaves its slot of the event payload unfilled.
        /// </summary>
        IAttribute synchronizedLabelAttr;
        IAttribute nonSynchronizedLabelAttr;
        IAttribute nonSynchronizedToolTipAttr;
        IAttribute rightAreaBitmapPathAttr;
        IAttribute synchronizedAttr;
        IAttribute notConnectedLabelAttr;
        IAttribute synchronizingLabelAttr;
        #endregion

        #region FunctionalBusinessPresenter implementation
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            // Every request gets null: the view receives its data only through the events raised
            // below.
            return null;
        }

        public override bool InitializePresenter(string id)
        {
            panelId = id;
            // Without a kernel, or with no brick holding the model, nothing is resolved or
            // subscribed, yet the method still returns true.
            if (kernel != null)
            {
                foreach (var parameterManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
                {
                    if (parameterManagerBrick.parameterManagerPort.GetModel(_ENVIRONMENT_MODELID) != null)
                    {
                        synchronizedLabelAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_SYNCHRONIZED_LABEL_ATTR_PATH);
                        nonSynchronizedLabelAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_NON_SYNCHRONIZED_LABEL_ATTR_PATH);
                        nonSynchronizedToolTipAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_NON_SYNCHRONIZED_TOOLTIP_ATTR_PATH);
                        notConnectedLabelAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_NOT_CON_LABEL_ATTR_PATH);
                        synchronizingLabelAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_SYNCHRONIZING_LABEL_ATTR_PATH);

                        //Set connected label
                        synchronizedAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_SYNCHRONIZATION_ATTR_PATH);
                        if (synchronizedAttr != null)
                        {
                            // Subscribe, then push the current value, so the view is right from
                            // the start and each later change is forwarded.
                            synchronizedAttr.ValueChanged += OnSynchronizationChanged;
                            OnSynchronizationChanged(this, synchronizedAttr);
                        }

                        //Set right area icon
                        rightAreaBitmapPathAttr = parameterManagerBrick.parameterManagerPort.GetAttribute(_RIGHT_ICON_ATTR_PATH);
                        if (rightAreaBitmapPathAttr != null)
                        {
                            rightAreaBitmapPathAttr.ValueChanged += OnRightAreaBitmapPathChanged;
                            OnRightAreaBitmapPathChanged(this, rightAreaBitmapPathAttr);
                        }
                        // Only the first brick holding the Environment model is used.
                        break;
                    }
                }
            }
            return true;
        }

        public override bool ReleasePresenter()
        {
            if (synchronizedAttr != null)
            {
                // Unsubscribing keeps the attribute from calling this presenter after release.
                synchronizedAttr.ValueChanged -= OnSynchronizationChanged;
                synchronizedAttr = null;
            }
            if (rightAreaBitmapPathAttr != null)
            {
                rightAreaBitmapPathAttr.ValueChanged -= OnRightAreaBitmapPathChanged;
            }
            return true;
        }


        private void OnSynchronizationChanged(object sender, IAttribute attribute)
        {
            // Only an enum attribute with ushort values is handled; any other attribute raises no
            // event.
            EnumAttribute<ushort> enumAttribute = attribute as EnumAttribute<ushort>;
            if (enumAttribute != null)
            {
                // Payload: [0] the state as a ushort, [1] its label, [2] a tooltip. Labels are
                // read at each change, so their current text is sent. Example: emNotSynchronized
                // gives the state, the non-synchronized label and its tooltip; emSynchronized
                // gives the state, the synchronized label and an empty string.
                object[] synchronizationInfo = new object[3];
                ushort enumAsObject = (ushort)enumAttribute.AsObject();
                synchronizationInfo[0] = enumAsObject;
                synchronizationInfo[2] = string.Empty;
                // A value matching none of the four states leaves the label null and still raises
                // the event.
                switch (enumAsObject)
                {
                    case (ushort)DtmSynchronizationState.emNotConnected:
                        if (notConnectedLabelAttr != null)
                            synchronizationInfo[1] = notConnectedLabelAttr.AsString();
                        break;

                    case (ushort)DtmSynchronizationState.emNotSynchronized:
                        if (nonSynchronizedLabelAttr != null)
                            synchronizationInfo[1] = nonSynchronizedLabelAttr.AsString();
                        if (nonSynchronizedToolTipAttr != null)
                            synchronizationInfo[2] = nonSynchronizedToolTipAttr.AsString();
                        break;

                    case (ushort)DtmSynchronizationState.emSynchronized:
                        if (synchronizedLabelAttr != null)
                            synchronizationInfo[1] = synchronizedLabelAttr.AsString();
                        break;

                    case (ushort)DtmSynchronizationState.emSynchronizing:
                        if (synchronizingLabelAttr != null)
                            synchronizationInfo[1] = synchronizingLabelAttr.AsString();
                        break;
                }
                EventInfo synchronizationChanged = new EventInfo(panelId)
                {
                    InfoId = "OnSynchronizationChanged",
                    Value = synchronizationInfo
                };
                NotifyHMIEventOccured(new UiEventMessage[] { synchronizationChanged });
            }
        }

        /// <summary>
        /// The new icon path is sent as a string; this runs only for the attribute subscribed in
        /// InitializePresenter.
        /// </summary>
        private void OnRightAreaBitmapPathChanged(object sender, IAttribute attribute)
        {
            EventInfo rightAreaPathChanged = new EventInfo(panelId)
            {
                InfoId = "OnRightAreaBitmapPathChanged",
                Value = attribute.AsString()
            };
            NotifyHMIEventOccured(new UiEventMessage[] { rightAreaPathChanged });
        }




        #endregion
    }
}
