namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// A screen displayed by a screen container
    /// </summary>
    public interface IScreen
    {
        void Display(IScreenContainer container, string context);

        void SetPresenterProperty(string type, string propertyName, string propertyValue);

        bool Releasing();
    }
}
