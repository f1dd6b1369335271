/*
 * Builds a three-page wizard set as parameters-manager model XML and loads it into a PmTestKernel:
 * Welcome (INITIAL), Motor (CENTRAL) and Summary (TERMINAL). It then drives a WizardControl with
 * Next, Back and Finish. A Provider records each action reported after it happens and can veto
 * Next before it happens. The page on show is found as the FunctionalPanel that currently has a
 * parent. The last test edits a page's NextPage attribute after start-up and expects navigation to
 * follow the new value.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using CommonDomain.WizardManager.Architecture;
using CommonDomain.WizardManager.Common;
using CommonDomain.WizardManager.HMI;
using DriveDtm.Tests.HelpManager;
using GUILibraryInterfaces.FunctionalPanel;
using ParametersManager.Valorizations.Configurations;
using Xunit;

namespace DriveDtm.Tests.WizardManager
{
    /// <summary>
    /// A wizard set described in a parameters manager configuration, run through its pages by the wizard pane
    /// as the GUI manager hands it the set ("iConfig") and its provider ("iWizardProvider").
    /// </summary>
    public class WizardControlTests
    {
        /// <summary>
        /// Test double for IWizardProvider: it logs completed actions and can refuse Next.
        /// </summary>
        private class Provider : IWizardProvider
        {
            /// <summary>
            /// Each entry is the action type followed by a page id, for example "Next Welcome", in
            /// the order OnAfterAction received them.
            /// </summary>
            public readonly List<string> Actions = new List<string>();
            public bool RefuseNext;

            public string WizardSetId { get { return "Commissioning"; } }

            public void OnBeforeAction(CancelEventArgs cancelArgs, ACTIONTYPE actionType, string pageId, params object[] userData)
            {
                // Only Next is vetoed. For every other action, or when RefuseNext is false, Cancel
                // is set to false.
                cancelArgs.Cancel = RefuseNext && actionType == ACTIONTYPE.Next;
            }

            public object[] OnAfterAction(ACTIONTYPE actionType, string pageId, params object[] userData)
            {
                Actions.Add(actionType + " " + pageId);
                return userData;
            }
        }

        /// <summary>
        /// Builds one Parameter element whose attributes fill the model's defaults. For example,
        /// Page("Motor", "CENTRAL", "Welcome", "Summary") gives PanelId "MotorPanel", Title "Motor
        /// title" and HelpKeyword "Motor". An empty previous or next id leaves that link empty.
        /// Values go unescaped into single-quoted XML, so ids must contain no quote, ampersand or
        /// angle bracket.
        /// </summary>
        private static string Page(string id, string type, string previous, string next)
        {
            StringBuilder page = new StringBuilder("<Parameter id='" + id + "'>");
            string[][] values =
            {
                new[] { "PanelId", id + "Panel" }, new[] { "Title", id + " title" }, new[] { "Description", "" },
                new[] { "SequenceLabel", "" }, new[] { "PageType", type }, new[] { "PreviousPage", previous },
                new[] { "NextPage", next }, new[] { "HelpKeyword", id }
            };
            foreach (string[] value in values)
            {
                page.Append("<Attribute attributeId='" + value[0] + "' defaultValue='" + value[1] + "'/>");
            }
            return page.Append("</Parameter>").ToString();
        }

        /// <summary>
        /// Declares fourteen String attributes with empty defaults and the three pages. It also
        /// declares a configuration that lists the pages in order and sets each of the six label
        /// attributes to its own name. That configuration is returned and becomes the wizard's
        /// "iConfig".
        /// </summary>
        private static IConfiguration LoadWizardSet(PmTestKernel kernel)
        {
            StringBuilder model = new StringBuilder("<Model id='Wizards'><Attributes>");
            foreach (string attribute in new[] { "PanelId", "Title", "Description", "SequenceLabel", "PageType", "PreviousPage", "NextPage",
                "HelpKeyword", "BackLabel", "NextLabel", "CancelLabel", "FinishLabel", "HelpLabel", "HelpPath" })
            {
                model.Append("<Attribute id='" + attribute + "' dataTypeId='String' defaultValue=''/>");
            }
            model.Append("</Attributes><Parameters>")
                .Append(Page("Welcome", "INITIAL", "", "Motor"))
                .Append(Page("Motor", "CENTRAL", "Welcome", "Summary"))
                .Append(Page("Summary", "TERMINAL", "Motor", ""))
                .Append("</Parameters><Configurations><Configuration id='Commissioning'>");
            foreach (string label in new[] { "BackLabel", "NextLabel", "CancelLabel", "FinishLabel", "HelpLabel", "HelpPath" })
            {
                model.Append("<Attribute attributeId='" + label + "' defaultValue='" + label + "'/>");
            }
            model.Append("<Parameter parameterId='Welcome'/><Parameter parameterId='Motor'/><Parameter parameterId='Summary'/>")
                .Append("</Configuration></Configurations></Model>");
            // The model must be loaded before GetModel can find "Wizards".
            kernel.ParametersManager.LoadModelFromResource(model.ToString(), null);
            // The configuration id matches the Provider's WizardSetId.
            return kernel.ParametersManager.GetModel("Wizards").GetConfiguration("Commissioning");
        }

        /// <summary>
        /// The order matters. Both properties are set before InitializeWizardControl, and panels
        /// are created only after it, one per key of GetWizardScreens. The caller's dictionary is
        /// filled in place, so ShownPage can later inspect the same panels that LoadWizardPanel
        /// received.
        /// </summary>
        private static WizardControl StartWizard(IConfiguration wizardSet, Provider provider, Dictionary<string, FunctionalPanel> pages)
        {
            WizardControl wizard = new WizardControl();
            wizard.SetPropertyValue("iConfig", wizardSet);
            wizard.SetPropertyValue("iWizardProvider", provider);
            wizard.InitializeWizardControl();
            foreach (string pageId in wizard.GetWizardScreens().Keys)
            {
                pages.Add(pageId, new FunctionalPanel());
            }
            wizard.LoadWizardPanel(pages);
            return wizard;
        }

        /// <summary>
        /// Returns the id of the first panel attached to a parent, or null when none is attached,
        /// as expected after Finish.
        /// </summary>
        private static string ShownPage(Dictionary<string, FunctionalPanel> pages)
        {
            foreach (KeyValuePair<string, FunctionalPanel> page in pages)
            {
                if (page.Value.Parent != null)
                {
                    return page.Key;
                }
            }
            return null;
        }

        [Fact]
        public void AWizardRunsThroughItsPagesToTheEnd()
        {
            // The kernel is disposed when each test ends, so every test loads its own model.
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                Provider provider = new Provider();
                Dictionary<string, FunctionalPanel> pages = new Dictionary<string, FunctionalPanel>();
                WizardControl wizard = StartWizard(LoadWizardSet(kernel), provider, pages);
                // GetWizardScreens maps each page id to its PanelId value.
                Assert.Equal("MotorPanel", wizard.GetWizardScreens()["Motor"]);
                // Start-up is expected to show the INITIAL page and report "Init Welcome" to the
                // provider.
                Assert.Equal("Welcome", ShownPage(pages));

                wizard.OnPageAction(ACTIONTYPE.Next);
                wizard.OnPageAction(ACTIONTYPE.Next);
                Assert.Equal("Summary", ShownPage(pages));
                wizard.OnPageAction(ACTIONTYPE.Back);
                Assert.Equal("Motor", ShownPage(pages));
                wizard.OnPageAction(ACTIONTYPE.Next);
                wizard.OnPageAction(ACTIONTYPE.Finish);

                Assert.Null(ShownPage(pages));
                // Each entry names the page the action was taken from. Back from Summary is logged
                // as "Back Summary" and leaves Motor shown, and the second Next from Motor returns
                // to Summary before Finish.
                Assert.Equal(new[] { "Init Welcome", "Next Welcome", "Next Motor", "Back Summary", "Next Motor", "Finish Summary" }, provider.Actions);
            }
        }

        [Fact]
        public void TheProviderKeepsTheWizardOnItsPage()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                Provider provider = new Provider { RefuseNext = true };
                Dictionary<string, FunctionalPanel> pages = new Dictionary<string, FunctionalPanel>();
                WizardControl wizard = StartWizard(LoadWizardSet(kernel), provider, pages);

                wizard.OnPageAction(ACTIONTYPE.Next);

                Assert.Equal("Welcome", ShownPage(pages));
                // A vetoed Next is expected to leave Welcome shown and to produce no OnAfterAction
                // call, so only the Init entry is logged.
                Assert.Equal(new[] { "Init Welcome" }, provider.Actions);
            }
        }

        [Fact]
        public void ANextPageChangedInTheModelIsFollowed()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                IConfiguration wizardSet = LoadWizardSet(kernel);
                Dictionary<string, FunctionalPanel> pages = new Dictionary<string, FunctionalPanel>();
                WizardControl wizard = StartWizard(wizardSet, new Provider(), pages);

                // ChangeFromString is expected to return true once Welcome's NextPage becomes
                // "Summary". A single Next must then skip Motor, so the wizard has to read
                // NextPage when navigating rather than only at start-up.
                Assert.True(wizardSet.GetParameter("Welcome").GetAttribute("NextPage").ChangeFromString(this, "Summary"));
                wizard.OnPageAction(ACTIONTYPE.Next);

                Assert.Equal("Summary", ShownPage(pages));
            }
        }
    }
}
