/*
 * Builds a wizard's settings from a parameters-manager configuration and relays navigation
 * callbacks to the registered provider. InitializeWizardParameters reads the wizard-wide labels
 * and help settings, then turns each configuration parameter into a page entry keyed by parameter
 * id. For each page it derives button visibility from the page type, records the page-to-panel
 * pair in ScreenList, and subscribes to every attribute's ValueChanged. Later changes reach
 * attribute_ValueChanged, which finds the page and attribute from the attribute path and updates
 * the stored settings. InitializeWizardInfo must run before OnBeforeAction or OnAfterAction, which
 * forward to the provider.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;

using CommonDomain.WizardManager.Architecture;
using CommonDomain.WizardManager.Common;
using CommonDomain.WizardManager.Attributes;

using ParametersManager.Valorizations.Configurations;

namespace CommonDomain.WizardManager.HMI
{
    public class WizardController
    {
        #region ATTRIBUTES

        /// <summary>
        /// Maps page (parameter) id to panel id. Each id is added once and never removed, so the
        /// map keeps pages from earlier initializations.
        /// </summary>
        private Dictionary<string, string> ScreenList = new Dictionary<string, string>();

        /// <summary>
        /// Set by InitializeWizardInfo and null until then; both action methods dereference it.
        /// </summary>
        private IWizardProvider iWizardInfoPage = null;
        /// <summary>
        /// Null until InitializeWizardParameters runs, and replaced by a new instance on every
        /// call.
        /// </summary>
        private IWizardParameters iWizParams = null;

        /// <summary>
        /// Turns a bitmap path read from the configuration into the path to load; GetPageBitmap
        /// uses the path unchanged when no delegate is given.
        /// </summary>
        public delegate string KernelGetFullAbsoluteBitmapsPath(string bitmapRelativePath);

        #endregion

        #region CONSTRUCTOR

        public WizardController()
        {
        }

        #endregion

        #region METHODS

        public void InitializeWizardInfo(IWizardProvider wizardProvider)
        {
            iWizardInfoPage = wizardProvider;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by the caller affect the
        /// controller.
        /// </summary>
        public Dictionary<string, string> GetWizardScreensList()
        {
            return ScreenList;
        }

        /// <summary>
        /// Passes the same CancelEventArgs instance to the provider, so whatever the provider sets
        /// on it is visible to the caller.
        /// </summary>
        public void OnBeforeAction(CancelEventArgs e, ACTIONTYPE actionType, string pageId, params object[] userData)
        {
            iWizardInfoPage.OnBeforeAction(e, actionType, pageId, userData);
        }

        public object[] OnAfterAction(ACTIONTYPE actionType, string pageId, params object[] userData)
        {
            return iWizardInfoPage.OnAfterAction(actionType, pageId, userData);
        }
        #endregion

        #region USEFUL METHODS
        #region Initialization
        internal void InitializeWizardParameters(IConfiguration configuration, KernelGetFullAbsoluteBitmapsPath getFullAbsoluteBitmapsPath)
        {
            // Before rebuilding, detaches this controller's handlers from the attributes of the
            // configuration passed in, so calling again with the same configuration does not
            // subscribe twice.
            if (iWizParams != null)
            {
                UnInitializeWizardParameters(configuration);
            }

            iWizParams = new WizardParameters();

            //initialize data present in the configuration attribute
            iWizParams.BackLabel = configuration.GetAttribute(Constants._BACKLABEL).AsString();
            iWizParams.NextLabel = configuration.GetAttribute(Constants._NEXTLABEL).AsString();
            iWizParams.CancelLabel = configuration.GetAttribute(Constants._CANCELLABLE).AsString();
            iWizParams.FinishLabel = configuration.GetAttribute(Constants._FINISHLABEL).AsString();
            iWizParams.HelpLabel = configuration.GetAttribute(Constants._HELPLABEL).AsString();
            iWizParams.HelpPath = configuration.GetAttribute(Constants._HELPPATH).AsString();
            // Missing or unmatched HelpNavigator values fall back to TableOfContents. The label
            // reads above call AsString on each attribute directly, so they expect every attribute
            // to be present.
            iWizParams.HelpNavigator = GetHelpNavigator(configuration.GetAttribute(Constants._HELPNAVIGATOR)); ;

            //initialize data present in the parameter"s" attributes
            foreach (var parameter in configuration.GetParameters())
            {
                // One page entry per configuration parameter, keyed by the parameter's Id.
                IWizardAttributes wizPageAttributes = new WizardAttributes();
                wizPageAttributes.PanelId = parameter.GetAttribute(Constants._PANELID).AsString();

                #region CHECK PANELS
                // Keeps the first panel id seen for a page id; a later initialization with another
                // panel for the same page leaves the old pair in place.
                if (!ScreenList.ContainsKey(parameter.Id))
                {
                    ScreenList.Add(parameter.Id, wizPageAttributes.PanelId);
                }
                #endregion
                // Null when the bitmap attribute is absent or no file exists at the resolved path.
                wizPageAttributes.PageBitmap = GetPageBitmap(parameter.GetAttribute(Constants._BITMAP), getFullAbsoluteBitmapsPath);
                wizPageAttributes.Title = parameter.GetAttribute(Constants._TITLE).AsString();
                wizPageAttributes.Description = parameter.GetAttribute(Constants._DESCRIPTION).AsString();
                wizPageAttributes.SequenceLabel = parameter.GetAttribute(Constants._SEQUENCE_LABEL).AsString();
                // Missing or unrecognized page types become PAGETYPE.None and are treated like
                // Central pages below.
                wizPageAttributes.PageType = GetCurrentPageType(parameter.GetAttribute(Constants._PAGETYPE));

                // Initial: Back hidden, Next shown, Finish hidden. Terminal: Back shown, Next
                // hidden, Finish shown. None and Central: Back and Next shown, Finish hidden.
                // Cancel is shown on every page, and Finish is always the opposite of Next.
                bool backVisible = true;
                bool nextVisible = true;
                //business rules: Back button should not be enabled for initial page and same as Next and Finish buttons
                if (wizPageAttributes.PageType == PAGETYPE.Initial)
                {
                    backVisible = false;
                    //save the initial page id in the wizardparameters
                    iWizParams.InitialPage = parameter.Id;
                }
                else if (wizPageAttributes.PageType == PAGETYPE.Terminal)
                {
                    nextVisible = false;
                }
                wizPageAttributes.NextButton = nextVisible;
                wizPageAttributes.BackButton = backVisible;
                wizPageAttributes.CancelButton = true;
                wizPageAttributes.FinishButton = !nextVisible;

                wizPageAttributes.PreviousPage = parameter.GetAttribute(Constants._PREVIOUSPAGE).AsString();
                wizPageAttributes.NextPage = parameter.GetAttribute(Constants._NEXTPAGE).AsString();
                wizPageAttributes.HelpKeyword = parameter.GetAttribute(Constants._HELPKEYWORD).AsString();

                // Dictionary.Add throws ArgumentException if two parameters share an Id; by that
                // point ScreenList already holds the page.
                iWizParams.WizardPageParamterCollection.Add(parameter.Id, wizPageAttributes);

                //attach event handler for valuechanged delegate
                IDictionary<string, ParametersManager.Valorizations.Attributes.IExtendedAttribute> attributeList = parameter.GetAttributes();
                if (attributeList != null)
                {
                    foreach (var attribute in attributeList.Values)
                    {
                        // Subscribes to every attribute of the page, including those
                        // SetAttributeValue ignores; each ValueChanged event then runs
                        // attribute_ValueChanged.
                        attribute.ValueChanged += new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(attribute_ValueChanged);
                    }
                }
            }
        }
        #endregion
        #region UnInitialization
        /// <summary>
        /// Removes the handlers added by InitializeWizardParameters from the given configuration's
        /// attributes; iWizParams and ScreenList stay as they are.
        /// </summary>
        internal void UnInitializeWizardParameters(IConfiguration configuration)
        {
            //de-attach event handler from valuechanged delegate
            foreach (var parameter in configuration.GetParameters())
            {
                IDictionary<string, ParametersManager.Valorizations.Attributes.IExtendedAttribute> attributeList = parameter.GetAttributes();
                if (attributeList != null)
                {
                    foreach (var attribute in attributeList.Values)
                    {
                        // A new delegate for the same method and target compares equal to the one
                        // added, so -= removes the existing subscription; removing one that was
                        // never added does nothing.
                        attribute.ValueChanged -= new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(attribute_ValueChanged); ;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// For example, when a path names page P and attribute Title, P's entry gets the new string
        /// as its Title. If the page id is not in the collection, the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private void attribute_ValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            String strChangedValue = attribute.AsString();
            String strCfg = Utilities.GetAttributeValue(attribute.Path, Constants._CONFIGURATION_ATTRIB_ID);
            String currentPageId = Utilities.GetAttributeValue(attribute.Path, Constants._PARAMETER_ATTRIB_ID);
            String currentAttributeName = Utilities.GetAttributeValue(attribute.Path, Constants._ATTRIBUTE_ATTRIB_ID);

            iWizParams.WizardPageParamterCollection[currentPageId].SetAttributeValue(currentAttributeName, strChangedValue);
        }

        /// <summary>
        /// Returns the current instance, not a copy; null before InitializeWizardParameters has
        /// run.
        /// </summary>
        internal IWizardParameters GetWizardParameterInstance()
        {
            return iWizParams;
        }


        /// <summary>
        /// A missing attribute leaves the path empty, and File.Exists returns false for an empty
        /// string, so the result is null; the same holds when the resolved file does not exist.
        /// </summary>
        private Image GetPageBitmap(ParametersManager.Valorizations.Attributes.IExtendedAttribute pageBitmapAttribute, KernelGetFullAbsoluteBitmapsPath getFullAbsoluteBitmapsPath)
        {
            string strRelativeBitmapPath = string.Empty;
            Image imgPageBitmap = null;
            if (pageBitmapAttribute != null)
            {
                strRelativeBitmapPath = pageBitmapAttribute.AsString();

                //Make path absolute
                if (getFullAbsoluteBitmapsPath != null)
                {
                    strRelativeBitmapPath = getFullAbsoluteBitmapsPath(strRelativeBitmapPath);
                }
            }
            if (File.Exists(strRelativeBitmapPath))
            {
                imgPageBitmap = Image.FromFile(strRelativeBitmapPath);
            }

            return imgPageBitmap;
        }

        /// <summary>
        /// Matching is exact and case-sensitive: "TERMINAL" gives Terminal, while "Terminal" or an
        /// absent attribute gives None.
        /// </summary>
        private PAGETYPE GetCurrentPageType(ParametersManager.Valorizations.Attributes.IExtendedAttribute pageTypeAttribute)
        {
            PAGETYPE enmPageType = PAGETYPE.None;
            if (pageTypeAttribute != null)
            {
                switch (pageTypeAttribute.AsString())
                {
                    case "NONE":
                        enmPageType = PAGETYPE.None;
                        break;
                    case "INITIAL":
                        enmPageType = PAGETYPE.Initial;
                        break;
                    case "CENTRAL":
                        enmPageType = PAGETYPE.Central;
                        break;
                    case "TERMINAL":
                        enmPageType = PAGETYPE.Terminal;
                        break;
                }
            }
            return enmPageType;
        }

        /// <summary>
        /// Defaults to TableOfContents for an absent attribute or an unlisted value; matching is
        /// case-sensitive.
        /// </summary>
        private HELPNAVIGATOR GetHelpNavigator(ParametersManager.Valorizations.Attributes.IExtendedAttribute helpNavigateAttribute)
        {
            HELPNAVIGATOR enmHelpMode = HELPNAVIGATOR.TableOfContents;
            if (helpNavigateAttribute != null)
            {
                switch (helpNavigateAttribute.AsString())
                {
                    case "AssociateIndex":
                        enmHelpMode = HELPNAVIGATOR.AssociateIndex;
                        break;
                    case "Find":
                        enmHelpMode = HELPNAVIGATOR.Find;
                        break;
                    case "Index":
                        enmHelpMode = HELPNAVIGATOR.Index;
                        break;
                    case "KeywordIndex":
                        enmHelpMode = HELPNAVIGATOR.KeywordIndex;
                        break;
                    case "TableOfContents":
                        enmHelpMode = HELPNAVIGATOR.TableOfContents;
                        break;
                    case "Topic":
                        enmHelpMode = HELPNAVIGATOR.Topic;
                        break;
                    case "TopicId":
                        enmHelpMode = HELPNAVIGATOR.TopicId;
                        break;
                }
            }
            return enmHelpMode;
        }

        /// <summary>
        /// Example: with CurrentPageId "P" and Next, returns P's NextPage as last set from the
        /// configuration. An unknown page id makes the lookup throw KeyNotFoundException, and the
        /// default branch is reached only by values outside the two PAGEACTION members.
        /// </summary>
        internal string GetPageActionId(PAGEACTION pageAction, string CurrentPageId)
        {
            IWizardAttributes wizPageAttributes = iWizParams.WizardPageParamterCollection[CurrentPageId];

            switch (pageAction)
            {
                case PAGEACTION.Next:
                    return wizPageAttributes.NextPage;
                case PAGEACTION.Previous:
                    return wizPageAttributes.PreviousPage;
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
