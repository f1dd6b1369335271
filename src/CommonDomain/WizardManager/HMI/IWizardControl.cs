/*
 * Contract for a control that hosts wizard screens: it is initialized, loads functional panels
 * keyed by string, reports its screens as string pairs, and is then unloaded.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommonDomain.WizardManager.Architecture;
using GUILibraryInterfaces.FunctionalPanel;
using ParametersManager.Valorizations.Configurations;

namespace CommonDomain.WizardManager.HMI
{
    public interface IWizardControl
    {
        /// <summary>
        /// The overloads taking a configuration are obsolete, and the compiler warns callers to
        /// move to the parameterless forms.
        /// </summary>
        [System.Obsolete("Use InitializeWizardControl()")]
        void InitializeWizardControl(IConfiguration configuration, IWizardProvider iWizardInfoPage);
        void InitializeWizardControl();

        void LoadWizardPanel(Dictionary<string, FunctionalPanel> wizardScreenCollection);
        Dictionary<string, string> GetWizardScreens();

        [System.Obsolete("Use UnLoadWizardControl()")]
        void UnLoadWizardControl(IConfiguration configuration);
        void UnLoadWizardControl();
    }
}
