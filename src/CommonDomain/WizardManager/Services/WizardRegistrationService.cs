using ArchitectureLayer.Architecture;
using CommonDomain.WizardManager.Architecture;

namespace CommonDomain.WizardManager.Services
{
    /// <summary>
    /// Registers the wizard set of a device with the wizard manager.
    /// </summary>
    public class WizardRegistrationService
    {
        #region ATTRIBUTES
        private readonly IArchitectureElement owner;
        private IWizardManager wizardManager;
        #endregion

        #region CONSTRUCTOR
        public WizardRegistrationService(IArchitectureElement owner)
        {
            this.owner = owner;
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Registers the owner's wizard set when the owner provides one and a wizard manager is connected.
        /// </summary>
        /// <param name="wizardManager">
        ///     Wizard manager port of the owner (null when the port is not connected)
        /// </param>
        public void Initialize(IWizardManager wizardManager)
        {
            this.wizardManager = wizardManager;

            IWizardProvider wizardProvider = this.owner as IWizardProvider;
            if (this.wizardManager != null && wizardProvider != null)
            {
                this.wizardManager.RegisterWizard(this.owner, wizardProvider);
            }
        }
        #endregion
    }
}
