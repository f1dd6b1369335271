/*
 * Declares what this port adds to the general parameters-manager port: the required parameters,
 * attribute lists for width, accessory width, weight, heat and energy consumption, and a check of
 * the required parameters.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;

namespace AladdinParametersManager
{
    public interface IDtmCommonParametersManagerPort : IParametersManagerPort
    {
        List<IParameter> GetRequiredParameters();
        List<IAttribute> GetWidthAttributes();
        List<IAttribute> GetAccessoryWidthAttributes();
        List<IAttribute> GetWeightAttributes();
        List<IAttribute> GetHeatAttributes();
        List<IAttribute> GetEnergyConsumptionAttributes();
        bool AreRequiredParametersOK();
    }
}
