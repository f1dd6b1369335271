namespace GUILibrary.Controls.Monitoring
{
    /// <summary>
    /// Where the caption of a LED stands.
    /// </summary>
    public enum LedCaptionPosition
    {
        OnLeft,
        OnRight
    }
}
