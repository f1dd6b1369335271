/*
 * Declares three notifications, local stop, forced local and force run, each passing a bool that
 * says whether the condition is on.
 */
using DeviceView.CommandPanel.Panels.Generic;

namespace DeviceView.CommandPanel.Commands.Stie
{
    public interface IStieCommand
    {
        #region Methods

        void NotifyLocalStopState(bool activated);

        void NotifyForcedLocalState(bool activated);

        void NotifyForceRunState(bool activated);

        #endregion Methods
    }
}
