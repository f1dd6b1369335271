namespace GUILibrary.Controls.Monitoring.DigitalDisplay
{
    /// <summary>
    /// The manner to draw the segments.
    /// </summary>
    public enum DrawDigitMode
    {
        FillOnlyBackground,
        DrawOnlyBorder
    }
}
