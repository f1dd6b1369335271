/*
 * A boolean command component that launches one of two kernel services depending on whether its
 * value is true or false, and reads its starting value and both service ids from XML
 * configuration. The constructor hooks LoadRootDataConfiguration to the root reader's RootRead
 * event, which parses defaultActivated into the value. LoadBehaviourDataServiceDataConfiguration
 * fills the two ids from enterStateServiceId and leaveStateServiceId. When the base class calls
 * LaunchValueChangeService, the current value picks the activated or deactivated path, and each
 * path runs only if its allowed flag holds and its id is non-empty.
 */
using System;
using System.Xml;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;

using Tools.Xml;

namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    public class CommandBooleanStateInterfaceComponentBase : CommandBooleanInterfaceComponentBase
    {
        #region Constants

        private const string _FunctionNameLoadRootDataConfiguration = "LoadRootDataConfiguration";

        private const string _ErrorMsgCanNotConvertStringToData = "{0}-{1} : can not convert string \"{2}\" to value of type \"{3}\" for data \"{4}\".";

        #endregion

        #region Attributes

        // Root

        private const string _DefaultActivatedXmlAttributeName = "defaultActivated";

        /// <summary>
        /// Stays null until configuration or the setter supplies an id; null or empty means nothing
        /// is launched on activation, and the same holds for the deactivated id below.
        /// </summary>
        private string stateActivatedServiceId = null;

        private string stateDeactivatedServiceId = null;

        // XML readers'

        // BehaviourDataService

        private const string _EnterStateServiceIdXmlAttributeName = "enterStateServiceId";

        private const string _LeaveStateServiceIdXmlAttributeName = "leaveStateServiceId";

        #endregion

        #region Attributes

        /// <summary>
        /// Both flags start true, so configured services launch by default; setting one false
        /// suppresses that direction without clearing its id.
        /// </summary>
        private bool stateActivatedServiceLaunchAllowed = true;

        private bool stateDeactivatedServiceLaunchAllowed = true;

        #endregion

        #region Constructor and destructor

        public CommandBooleanStateInterfaceComponentBase(IKernel kernel)
            : base(kernel)
        {
            // Root configuration is loaded only through this subscription; the finalizer removes
            // it again.
            this.RootXmlReader.RootRead += this.LoadRootDataConfiguration;
        }

        ~CommandBooleanStateInterfaceComponentBase()
        {
            this.RootXmlReader.RootRead -= this.LoadRootDataConfiguration;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// A true value goes to the activated path and false to the deactivated path; each launch
        /// method reads the value again and passes it on.
        /// </summary>
        protected override void LaunchValueChangeService()
        {
            if(this.GetValue())
            {
                this.LaunchStateActivatedService();
            }
            else
            {
                this.LaunchStateDeactivatedService();
            }
        }

        #endregion

        #region Public methods

        public bool StateActivatedServiceLaunchAllowed
        {
            // Activation launches also require the component to be enabled, while the deactivated
            // getter has no such check, so a disabled component still launches its deactivated
            // service.
            get { return this.stateActivatedServiceLaunchAllowed && this.GetEnabled(); }
            set { this.stateActivatedServiceLaunchAllowed = value; }
        }

        public string StateActivatedServiceId
        {
            get { return this.stateActivatedServiceId; }
            set { this.stateActivatedServiceId = value; }
        }

        protected virtual void LaunchStateActivatedService()
        {
            if(this.StateActivatedServiceLaunchAllowed)
            {
                if(!string.IsNullOrEmpty(this.StateActivatedServiceId))
                {
                    // The service gets the tool's command data and the current value, which is
                    // true when reached from LaunchValueChangeService.
                    this.Tool.Kernel.ServicesManager.ExecuteInternalService(this.StateActivatedServiceId, this.Tool.CommandData, this.GetValue());
                }
            }
        }

        public bool StateDeactivatedServiceLaunchAllowed
        {
            get { return this.stateDeactivatedServiceLaunchAllowed; }
            set { this.stateDeactivatedServiceLaunchAllowed = value; }
        }

        public string StateDeactivatedServiceId
        {
            get { return this.stateDeactivatedServiceId; }
            set { this.stateDeactivatedServiceId = value; }
        }

        protected virtual void LaunchStateDeactivatedService()
        {
            if(this.StateDeactivatedServiceLaunchAllowed)
            {
                if(!string.IsNullOrEmpty(this.StateDeactivatedServiceId))
                {
                    this.Tool.Kernel.ServicesManager.ExecuteInternalService(this.StateDeactivatedServiceId, this.Tool.CommandData, this.GetValue());
                }
            }
        }

        // Configuration

        public virtual void LoadRootDataConfiguration(XmlReader configurationReader)
        {
            // Activated

            string xmlAttributeValue = configurationReader[CommandBooleanStateInterfaceComponentBase._DefaultActivatedXmlAttributeName];

            // A missing or empty attribute leaves the current value untouched.
            if(!string.IsNullOrEmpty(xmlAttributeValue))
            {
                bool convertedActivated = false;

                try
                {
                    // bool.Parse ignores case and surrounding whitespace, so " TRUE " gives true,
                    // while "1" or "yes" throw FormatException.
                    convertedActivated = bool.Parse(xmlAttributeValue);
                }
                catch(FormatException anException)
                {
                    // With a tool the error is reported and parsing carries on with false; without
                    // a tool the exception leaves the method before any value is set.
                    if(this.Tool != null)
                    {
                        this.Tool.Kernel.ServicesManager.NotifyError(ErrorLevel.Error, anException.Message);
                    }
                    else
                    {
                        throw anException;
                    }
                }

                // Also runs after a reported parse error, so "yes" ends up setting false.
                this.SetValue(this, convertedActivated);
            }
        }

        public override void LoadBehaviourDataServiceDataConfiguration(XmlReader configurationReader)
        {
            string xmlAttributeValue = configurationReader[CommandBooleanStateInterfaceComponentBase._EnterStateServiceIdXmlAttributeName];

            // Only null is skipped: an empty attribute sets an empty id, which blocks that launch,
            // while an absent attribute keeps the earlier id.
            if(xmlAttributeValue != null)
            {
                this.StateActivatedServiceId = xmlAttributeValue;
            }

            xmlAttributeValue = configurationReader[CommandBooleanStateInterfaceComponentBase._LeaveStateServiceIdXmlAttributeName];

            if(xmlAttributeValue != null)
            {
                this.StateDeactivatedServiceId = xmlAttributeValue;
            }
        }

        #endregion
    }
}
