/*
 * Declares a tool-holding component that offers only initialize, update and release.
 */
namespace DeviceView.CommandPanel.Commands.Generic.InterfaceComponent
{
    public interface IInterfaceComponent : ICommandToolCustomer
    {
        void Initialize();

        void Release();

        void Update();
    }
}
