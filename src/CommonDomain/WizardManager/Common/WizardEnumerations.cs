/*
 * Enumerations for wizard actions, help modes, navigation directions and page roles.
 */
namespace CommonDomain.WizardManager.Common
{
    #region Enumerations

    public enum ACTIONTYPE
    {
        /// <summary>
        /// Init is -1, so the members after it count up from 0: Cancel 0, Next 1, Back 2, Finish 3,
        /// Help 4.
        /// </summary>
        Init = -1,
        Cancel,
        Next,
        Back,
        Finish,
        Help
    }

    public enum HELPNAVIGATOR
    {
        AssociateIndex, Find, Index, KeywordIndex, TableOfContents, Topic, TopicId
    }

    public enum PAGEACTION
    {
        Next, Previous
    }
    public enum PAGETYPE
    {
        None, Initial, Central, Terminal
    }

    #endregion
}
