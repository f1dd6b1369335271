/*
 * Empty marker interface; implementing types gain no members from it.
 */
namespace ParametersManager.Valorizations.Attributes.Enum
{
    public interface IEnumAttribute
    {
    }
}
