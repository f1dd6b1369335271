namespace DtmCommonShared.Diagnostics
{
    using System;

    /// <summary>
    /// Force command asked by a click on a toggle button.
    /// </summary>
    public class ForceCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ForceCommandEventArgs"/> class.
        /// </summary>
        public ForceCommandEventArgs(ToggleState command)
        {
            Command = command;
        }

        /// <summary> Gets the state asked. </summary>
        public ToggleState Command { get; private set; }
    }
}
