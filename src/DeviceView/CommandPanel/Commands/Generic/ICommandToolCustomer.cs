/*
 * Lets any object receive and hold the shared ICommandTool through a settable Tool property.
 */
using DeviceView.CommandPanel.Panels.Generic;

namespace DeviceView.CommandPanel.Commands.Generic
{
    public interface ICommandToolCustomer
    {
        ICommandTool Tool
        {
            get;
            set;
        }
    }
}
