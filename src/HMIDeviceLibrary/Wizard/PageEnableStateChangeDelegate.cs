namespace HMIDeviceLibrary.Wizard
{
    /// <summary>Tells that a wizard page became enabled or disabled.</summary>
    public delegate void PageEnableStateChangeDelegate(IWizardPage page, bool isPageEnabled);
}
