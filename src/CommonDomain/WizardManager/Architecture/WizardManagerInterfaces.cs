/*
 * Declares the contracts between the wizard manager and wizard suppliers: IWizardManager registers
 * or removes an IWizardProvider for an owner, and each provider names its wizard set and receives
 * callbacks around navigation actions.
 */
using System.ComponentModel;
using System.Windows.Forms;

using ArchitectureLayer.Architecture;
using GUIManager.Architecture;

using CommonDomain.WizardManager.Common;
using CommonDomain.WizardManager.Attributes;


namespace CommonDomain.WizardManager.Architecture
{
    public interface IWizardManager
    {
        bool RegisterWizard(IArchitectureElement owner, IWizardProvider wizardProvider);
        void UnRegisterWizard(IWizardProvider wizardProvider);
    }

    public interface IWizardProvider
    {
        string WizardSetId { get; }

        /// <summary>
        /// The provider reports its decision through cancelArgs, which WizardController passes
        /// through unchanged.
        /// </summary>
        void OnBeforeAction(CancelEventArgs cancelArgs, ACTIONTYPE actionType, string pageId, params object[] userData);

        object[] OnAfterAction(ACTIONTYPE actionType, string pageId, params object[] userData);
    }
}
