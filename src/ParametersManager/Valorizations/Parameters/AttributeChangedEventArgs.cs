/*
 * Event data naming the attribute whose value changed, raised by CustomParameter after a
 * successful write.
 */
using System;

namespace ParametersManager.Valorizations.Parameters
{
    public class AttributeChangedEventArgs : EventArgs
    {
        public AttributeChangedEventArgs(string attributeName)
        {
            this.AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
    }
}
