/*
 * Describes wizard settings at two levels. IWizardParameters carries wizard-wide button labels,
 * help settings, the initial page id, and a map from page id to IWizardAttributes. Each
 * IWizardAttributes holds one page's banner text and image, sequence label, page type, button
 * visibility, neighbouring page ids, help keyword and panel id. WizardController fills both from a
 * configuration.
 */
using System.Collections.Generic;
using System.Drawing;

using CommonDomain.WizardManager.Common;

namespace CommonDomain.WizardManager.Attributes
{
    public interface IWizardParameters
    {
        string WizardID { get; set; }

        /// <summary>
        /// Keyed by page id, which is the Id of the configuration parameter the page was built
        /// from.
        /// </summary>
        Dictionary<string, IWizardAttributes> WizardPageParamterCollection { get; set; }

        //Configuration Level
        string InitialPage { get; set; }

        #region Label Control Properties

        string BackLabel { get; set; }
        string NextLabel { get; set; }
        string CancelLabel { get; set; }
        string FinishLabel { get; set; }
        string HelpLabel { get; set; }
        string HelpPath { get; set; }
        HELPNAVIGATOR HelpNavigator { get; set; }

        #endregion
    }

    public interface IWizardAttributes
    {
        /// <summary>
        /// Updates one property chosen by attribute name; used to apply a later change of a
        /// configuration attribute to an existing page.
        /// </summary>
        void SetAttributeValue(string AttribId, string value);

        #region Banner Control Properties

        string Title { get; set; }
        string Description { get; set; }
        Image PageBitmap { get; set; }

        #endregion

        #region Sequence Control Properties

        string SequenceLabel { get; set; }
        PAGETYPE PageType { get; set; }
        #endregion

        #region Navigation Control Properties

        bool BackButton { get; set; }
        bool NextButton { get; set; }
        bool CancelButton { get; set; }
        bool FinishButton { get; set; }
        string PreviousPage { get; set; }
        string NextPage { get; set; }
        #endregion

        #region Help Navigator Properties
        string HelpKeyword { get; set; }

        #endregion
        string PanelId { get; set; }
    }
}
