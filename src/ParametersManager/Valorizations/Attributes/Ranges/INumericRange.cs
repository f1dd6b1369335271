/*
 * Empty marker interface for numeric ranges; it declares no members.
 */
namespace ParametersManager.Valorizations.Attributes.Ranges
{
    public interface INumericRange
    {
    }
}
