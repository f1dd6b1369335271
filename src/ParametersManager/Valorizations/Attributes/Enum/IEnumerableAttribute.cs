/*
 * Maps a stored code to the text shown for it.
 */
namespace ParametersManager.Valorizations.Attributes.Enum
{
    public interface IEnumerableAttribute
    {
        string GetDisplayedValueFromCode(string code);
    }
}
