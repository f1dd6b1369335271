/*
 * A FunctionalPanel for one wizard page that exposes the wizard data it works on through the
 * WizardData property of IWizardDataAccessor.
 */
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;

namespace CommonDomain.WizardManager.HMI
{
    public partial class WizardPage : FunctionalPanel, IWizardDataAccessor
    {
        #region CONSTRUCTOR

        public WizardPage()
        {
            InitializeComponent();
        }

        #endregion

        #region PROPERTIES
        public IWizardData WizardData { get; set; }
        #endregion
    }
}
