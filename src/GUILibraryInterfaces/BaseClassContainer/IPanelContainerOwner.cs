namespace GUILibraryInterfaces.BaseClassContainer
{
    /// <summary>
    /// The screen holding a panel: unloads it when the panel asks
    /// </summary>
    public interface IPanelContainerOwner
    {
        void RequestUnload();
    }
}
