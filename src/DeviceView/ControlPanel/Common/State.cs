using System;

namespace DeviceView.ControlPanel.Common
{
    /// <summary>
    /// A value a zone watches: setting a different value raises stateChanged with the state as sender.
    /// </summary>
    public class State
    {
        private string current;

        public event Action<object> stateChanged;

        public string value
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    stateChanged?.Invoke(this);
                }
            }
        }
    }
}
