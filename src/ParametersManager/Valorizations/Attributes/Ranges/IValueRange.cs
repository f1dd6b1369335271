/*
 * One span of values that reports whether a given value falls inside it.
 */
namespace ParametersManager.Valorizations.Attributes.Ranges
{
    public interface IValueRange
    {
        bool IsInRange(object valueToCheck);
    }
}
