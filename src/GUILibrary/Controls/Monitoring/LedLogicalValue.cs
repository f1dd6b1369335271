namespace GUILibrary.Controls.Monitoring
{
    /// <summary>
    /// The logical state of a LED.
    /// </summary>
    public enum LedLogicalValue
    {
        Off = 0,
        On = 1
    }
}
