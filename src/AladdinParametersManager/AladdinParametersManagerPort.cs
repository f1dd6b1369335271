/*
 * Exposes a parameters-manager brick through a port by forwarding every query, unchanged, to the
 * brick passed to the constructor. The same brick also goes to the base port with the port's
 * owner, so this class adds no state or checks of its own.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace AladdinParametersManager
{
    public class AladdinParametersManagerPort : ParametersManagerPort, IDtmCommonParametersManagerPort
    {
        /// <summary>
        /// The same brick the base port receives, held under its concrete type so that the brick's
        /// own queries can be reached.
        /// </summary>
        private AladdinParametersManagerBrick aladdinParameterManager;

        public AladdinParametersManagerPort(ParametersManagerBrick parametersManagerBrick, IArchitectureElement myPortOwner):base(parametersManagerBrick, myPortOwner)
        {
            // The `as` cast yields null for any other brick type, so the constructor needs an
            // AladdinParametersManagerBrick; otherwise every forwarding method throws
            // NullReferenceException.
            aladdinParameterManager = parametersManagerBrick as AladdinParametersManagerBrick;
        }

        public List<IParameter> GetRequiredParameters()
        {
            return aladdinParameterManager.GetRequiredParameters();
        }

        public List<IAttribute> GetWidthAttributes()
        {
            return aladdinParameterManager.GetWidthAttributes();
        }

        public List<IAttribute> GetAccessoryWidthAttributes()
        {
            return aladdinParameterManager.GetAccessoryWidthAttributes();
        }

        public List<IAttribute> GetWeightAttributes()
        {
            return aladdinParameterManager.GetWeightAttributes();
        }

        public List<IAttribute> GetHeatAttributes()
        {
            return aladdinParameterManager.GetHeatAttributes();
        }

        public List<IAttribute> GetEnergyConsumptionAttributes()
        {
            return aladdinParameterManager.GetEnergyConsumptionAttributes();
        }

        public bool AreRequiredParametersOK()
        {
            return aladdinParameterManager.AreRequiredParametersOK();
        }
    }
}
