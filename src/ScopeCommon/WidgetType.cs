namespace ScopeCommon
{
    /// <summary>
    /// Widgets of the scope panel.
    /// </summary>
    public enum WidgetType
    {
        Channel = 0,
        Trigger = 1,
        Setting = 2,
        TextBox = 3
    }
}
