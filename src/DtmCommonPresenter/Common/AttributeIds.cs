namespace DtmCommonPresenter.Common
{
    /// <summary>
    /// Ids of the attributes of the device parameters the presenters read
    /// </summary>
    public static class AttributeIds
    {
        public static class Att
        {
            public const string Value = "Value";

            public const string Visibility = "Visibility";
        }
    }
}
