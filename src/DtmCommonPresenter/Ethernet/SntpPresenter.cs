/*
 * Connects the SNTP tab of the HMI to the device's SntpEnable parameter in the system avatar
 * brick. InitializePresenter looks up that attribute, and Initialize subscribes to it and to its
 * ModifiedCV property. The handlers push "SntpEnable" and "SntpModifiedCvAttribute" values to the
 * HMI. The HMI reads the enable state through the "SntpDefaultSettings" info id and writes it
 * through "SntpEnable", and other ids go to the base presenter. InitializePresenter must run
 * before Initialize, because Initialize subscribes only when the attribute was found.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Ethernet
{
    /// <summary>
    /// Presenter for SNTP tab
    /// </summary>
    public class SntpPresenter : DtmCommonBusinessPresenter
    {
        #region Member & constant

        /// <summary>
        /// Key used to fetch the parameter brick from the kernel's element provider; the attribute
        /// path in InitializePresenter is resolved inside this brick.
        /// </summary>
        private const string SYSTEM_AVATAR_BRICK = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel";
        private IAttribute sntpEnableAttr;

        /// <summary>
        /// ModifiedCV property of the enable attribute, set in Initialize only when the enable
        /// attribute is an IExtendedAttribute, and null otherwise.
        /// </summary>
        private IAttribute sntpModifiedCvAttr;

        /// <summary>
        /// source time zone information
        /// </summary>
        private List<XElement> definedTimeZoneInfo = new List<XElement>();
        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes the presenter and retrieves the SNTP enable attribute
        /// </summary>
        /// <param name="id">Presenter identifier</param>
        /// <returns>true when succeed, false otherwise</returns>
        public override bool InitializePresenter(string id)
        {
            bool result = base.InitializePresenter(id);
            // If the brick or the attribute path is not found, sntpEnableAttr stays null, and
            // every handler and info id below falls back to base behaviour; the base result is
            // returned either way.
            ParametersManagerBrick systemAvatarBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_BRICK);
            if (systemAvatarBrick != null)
            {
                sntpEnableAttr = systemAvatarBrick.GetElement("MDL#DeviceParameters|CFG#FieldbusSntp|PRM#SntpEnable|ATB#Value") as IAttribute;
            }
            return result;
        }


        /// <summary>
        /// Free resources
        /// </summary>
        /// <returns>true when succeed, false otherwise</returns>
        public override bool ReleasePresenter()
        {
            if (sntpEnableAttr != null)
            {
                // Detaches the handlers added in Initialize; each is guarded because either
                // attribute may never have been obtained.
                sntpEnableAttr.ValueChanged -= SntpEnableAttr_ValueChanged;
            }
            if (sntpModifiedCvAttr != null)
            {
                sntpModifiedCvAttr.ValueChanged -= sntpModifiedCvAttr_ValueChanged;
            }
            return base.ReleasePresenter();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Unlink device parameters
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if (sntpEnableAttr != null)
            {
                sntpEnableAttr.ValueChanged -= SntpEnableAttr_ValueChanged;
            }
            if (sntpModifiedCvAttr != null)
            {
                sntpModifiedCvAttr.ValueChanged -= sntpModifiedCvAttr_ValueChanged;
            }
            // Applies the same detach when device parameters are unlinked, before the base class
            // unlinks its own.
            base.UnlinkDeviceParameters();
        }
        

        /// <summary>
        /// Initializes the presenter after its panel is loaded.
        /// </summary>
        /// <param name="controlsInfo">The list of identification infos</param>
        /// <returns>true when succeed, false otherwise</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            if (sntpEnableAttr != null)
            {
                // Subscriptions are made before base.Initialize runs, so changes raised during
                // base initialization already reach these handlers.
                sntpEnableAttr.ValueChanged += new IAttributeValueChangedHandler(SntpEnableAttr_ValueChanged);
                IExtendedAttribute sntpEnableAttrExt = sntpEnableAttr as IExtendedAttribute;
                if (sntpEnableAttrExt != null)
                {
                    // The ModifiedCV property is subscribed so that changes to it are forwarded to
                    // the HMI.
                    sntpModifiedCvAttr = sntpEnableAttrExt.GetProperty("ModifiedCV");
                    sntpModifiedCvAttr.ValueChanged += sntpModifiedCvAttr_ValueChanged;
                }
            }

            return base.Initialize(controlsInfo);
        }

        void sntpModifiedCvAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Sends the ModifiedCV value to the HMI as a boolean under its own info id.
            SendInfoToHmi("SntpModifiedCvAttribute", attribute.AsBoolean());
        }

        void SntpEnableAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // Sends the new enable value first, then copies the attribute's Modified flag into
            // ModifiedCV so the two stay in step.
            SendInfoToHmi("SntpEnable", attribute.AsBoolean());
            if (sntpEnableAttr != null && sntpModifiedCvAttr != null)
            {
                sntpModifiedCvAttr?.ChangeFrom(this, sntpEnableAttr.Modified, true);
            }
        }

        /// <summary>
        /// Gets the value for the requested information identifier
        /// </summary>
        /// <param name="infoId">Information identifier</param>
        /// <returns>Response message</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage response = null;

            // The reply is a dictionary with the single key "SntpEnable" holding the current
            // boolean; without the attribute, the id is handled by the base class.
            if ("SntpDefaultSettings".Equals(infoId) && sntpEnableAttr != null)
            {
                response = new GetInfoRsp(panelId)
                {
                    Value = new Dictionary<string, bool>
                    {
                        { "SntpEnable", sntpEnableAttr.AsBoolean() }
                    },
                };
            }
            else
            {
                response = base.GetInfoIdValue(infoId);
            }

            return response;
        }

        /// <summary>
        /// Sets the value for the given information identifier
        /// </summary>
        /// <param name="infoId">Information identifier</param>
        /// <param name="newValue">New value</param>
        /// <returns>Response message</returns>
        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage response = null;
            // Writes use the same id the change handler sends, so an accepted write is echoed back
            // to the HMI through SntpEnableAttr_ValueChanged.
            if ("SntpEnable".Equals(infoId) && sntpEnableAttr != null)
            {
                // newValue is passed to ChangeFrom unconverted, with this presenter as the source.
                sntpEnableAttr.ChangeFrom(this, newValue);
                response = new SetInfoRsp(panelId) { Success = true };
            }
            else
            {
                response = base.SetInfoIdValue(infoId, newValue);
            }

            return response;
        }

        #endregion
    }
}
