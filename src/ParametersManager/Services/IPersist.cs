namespace ParametersManager.Services
{
    /// <summary>A custom parameter that keeps its attribute changes until they are applied or cancelled.</summary>
    public interface IPersist
    {
        void ApplyAttributeChanges();

        void CancelAttributeChanges();

        bool HasModifiedAttributes();
    }
}
