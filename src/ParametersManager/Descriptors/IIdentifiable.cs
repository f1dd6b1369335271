/*
 * Provides the string Id extended by descriptors, data types and factories.
 */
namespace ParametersManager.Descriptors
{
    public interface IIdentifiable
    {
        string Id { get; }
    }
}
