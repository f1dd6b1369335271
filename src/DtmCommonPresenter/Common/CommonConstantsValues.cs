namespace DtmCommonPresenter.Common
{
    /// <summary>
    /// Values of the device parameters that show or hide a group of settings
    /// </summary>
    public static class CommonConstantsValues
    {
        public const string SHOW = "SHOW";
    }
}
