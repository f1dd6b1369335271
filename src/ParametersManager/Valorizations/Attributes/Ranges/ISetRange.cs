/*
 * Exposes a range as an explicit list of individual values.
 */
using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes.Ranges
{
    public interface ISetRange
    {
        List<object> Values { get; }
    }
}
