using System.ComponentModel;

namespace HMIDeviceLibrary.Wizard
{
    /// <summary>
    /// A page of the <see cref="Wizard"/>: told its context, and told when it becomes the active page and when the
    /// user leaves it (Next, Back, Finish, OK, Cancel), each of which it may refuse through the event arguments.
    /// </summary>
    public interface IWizardPage
    {
        string Id { get; }

        void OnSetContext(string context);

        void OnSetActive(CancelEventArgs e);

        void OnWizardNext(WizardPageEventArgs e);

        void OnWizardBack(WizardPageEventArgs e);

        void OnWizardFinish(CancelEventArgs e);

        void OnWizardOk(CancelEventArgs e);

        void OnWizardCancel(CancelEventArgs e);

        void OnQueryCancel(CancelEventArgs e);
    }
}
