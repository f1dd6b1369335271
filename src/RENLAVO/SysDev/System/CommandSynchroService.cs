using System.Collections.Generic;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// The command panel's requests to the device while the DTM is connected, looked at every period (ms) it is started with:
    /// a command whose request (the environment's CommandStates, command.request) is 1 has the device's parameter it acts on
    /// (the speed reference for the set-point, the command word for the others) written to the device and read back, and its
    /// request becomes 2 (done) or -1 (refused).
    /// </summary>
    [DefaultService(true)]
    class CommandSynchroService : AsynchronousServiceLoop
    {
        private const string COMMAND_STATES_PATH = "MDL#Environment|CFG#CommandStates";
        private const string COMMAND_PARAMETERS_PATH = "MDL#DeviceParameters|CFG#COMMAND|PRM#";

        private readonly IDeviceBrick systemDevice;

        public CommandSynchroService(IDeviceBrick serviceOwner)
            : base("CommandSynchroService", serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            if (arguments != null && arguments.Length > 0 && arguments[0] is int)
            {
                ChangeWaitTime((int)arguments[0]);
            }
            return kernel.ElementsProvider.ContainsElement("CommunicationProvider");
        }

        protected override void DoOneStep()
        {
            IConfiguration commands = (IConfiguration)this.systemDevice.ExtraDataParametersManager.GetElement(COMMAND_STATES_PATH);
            foreach (IParameter command in commands.GetParameters())
            {
                IAttribute request = command.GetAttribute("command.request");
                if (request == null || request.AsString() != "1")
                {
                    continue;
                }

                string parameterPath = COMMAND_PARAMETERS_PATH + (command.Id == "Command.Value" ? "SpeedReference" : "CommandWord");
                List<IParameter> parameters = new List<IParameter>();
                foreach (IDeviceBrick device in this.systemDevice.SubDevices.Values)
                {
                    IParameter parameter = device.ParametersManager != null ? device.ParametersManager.GetElement(parameterPath) as IParameter : null;
                    if (parameter != null)
                    {
                        parameters.Add(parameter);
                    }
                }

                // Written, the parameter is read back: the panel shows what the device holds.
                List<IParameter> failed;
                CommunicationProvider communication = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
                bool done = parameters.Count > 0 && communication.WriteParameters(parameters, out failed) && failed.Count == 0 &&
                    communication.ReadParameterAndUpdate(parameters);
                request.ChangeFromString(this, done ? "2" : "-1");
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { };
        }
    }
}
