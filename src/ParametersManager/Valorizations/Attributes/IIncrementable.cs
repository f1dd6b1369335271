/*
 * Values that can be stepped up or down by a step object.
 */
namespace ParametersManager.Valorizations.Attributes
{
    public interface IIncrementable
    {
        bool Increment(object sender, object step);

        bool Decrement(object sender, object step);
    }
}
