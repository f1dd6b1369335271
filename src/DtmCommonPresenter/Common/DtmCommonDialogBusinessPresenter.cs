namespace DtmCommonPresenter.Common
{
    /// <summary>
    /// Base of the business presenters of the DTM common dialogs: the helpers and actions of the panels' presenters
    /// </summary>
    public abstract class DtmCommonDialogBusinessPresenter : DtmCommonBusinessPresenter
    {
    }
}
