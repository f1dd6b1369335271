namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Container displaying a screen
    /// </summary>
    public interface IScreenContainer
    {
        void OnReadyToRelease();

        bool RequestToReleaseScreen();
    }
}
