/*
 * Wizard user data passes as an untyped object array, which an internal accessor can attach.
 */
namespace CommonDomain.WizardManager.HMI
{
    public interface IWizardData { 
        object[] GetUserData();
        void SetUserData(params object[] userData);
    }

    internal interface IWizardDataAccessor
    {
        IWizardData WizardData { get; set; }
    }
}
