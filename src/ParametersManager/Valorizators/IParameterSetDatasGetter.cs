/*
 * Declares IParameterSetDatasGetter, an interface with no members.
 */
namespace ParametersManager.Valorizators
{
    public interface IParameterSetDatasGetter
    {
    }
}
