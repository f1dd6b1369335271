using ArchitectureLayer.Architecture;

namespace CommonDomain.WizardManager.Architecture
{
    public class WizardManager : FunctionalPort, IWizardManager
    {
        #region ATTRIBUTES
        private WizardManagerBrick wizardManagerBrick;
        #endregion

        #region CONSTRUCTOR
        public WizardManager(WizardManagerBrick owner)
            : base(owner)
        {
            this.wizardManagerBrick = owner;
        }

        #endregion

        #region METHODS
        protected override void DoRelease()
        {
        }

        #endregion

        #region EXTERNAL METHODS

        #region RegisterWizard

        /// <summary>
        /// Summary:
        ///     This method registers a wizard with the Wizard manager
        ///     
        /// </summary>
        /// <param name="owner">
        ///     Architecture Element
        /// </param>
        /// <param name="wizardProvider">
        ///     Provider of the wizard set to register
        /// </param>
        /// <returns>
        ///     True if successful
        /// </returns>
        public bool RegisterWizard(IArchitectureElement owner, IWizardProvider wizardProvider)
        {
            return this.wizardManagerBrick.RegisterWizardProvider(owner, wizardProvider);
        }
        #endregion

        #region UnRegisterWizard

        /// <summary>
        /// Summary:
        ///     This method unregisters a wizard with the Wizard manager
        ///     
        /// </summary>
        /// <param name="wizardProvider">
        ///     Provider of the wizard set to unregister
        /// </param>
        public void UnRegisterWizard(IWizardProvider wizardProvider)
        {
            this.wizardManagerBrick.UnRegisterWizard(wizardProvider);
        }
        #endregion
        #endregion
    }
}
