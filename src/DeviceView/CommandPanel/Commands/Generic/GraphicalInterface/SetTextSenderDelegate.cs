namespace DeviceView.CommandPanel.Commands.Generic.GraphicalInterface
{
    /// <summary>
    /// Sets a text on behalf of a sender (marshalled to the control's thread with Invoke).
    /// </summary>
    public delegate void SetTextSenderDelegate(object sender, string text);
}
