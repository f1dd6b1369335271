using System.Collections.Generic;
using EthernetIpEdsManager.EdsModel.Classes;

namespace AladdinDriveFunctionServices.EDS
{
    public class DeviceData
    {
        public ushort Position;

        public string DeviceTag;
    }

    public class AvatarData
	{
		//each avatar item contains informations.

		//avatar name and avatar position
		public string AvatarId;

        public string AvatarName;

		public string SlotId;

        public ushort AvatarPosition;

		// CiAssembly and CoAssembly
		public Assembly CyclicInputAssembly;

		public Assembly CyclicOutputAssembly;

		//Ci parameters and Co Parameters
		public List<Parameter> CyclicInputParameters = new List<Parameter>();

		public List<Parameter> CyclicOutputParameters = new List<Parameter>();

		//Acyc Parameters: each diag have a list of parameters
		public List<Parameter> AcyclicParametersDiagnostic = new List<Parameter>();

		public List<Parameter> AcyclicParametersEnergy = new List<Parameter>();

		public List<Parameter> AcyclicParametersAssetManagement = new List<Parameter>();

		public List<Parameter> AcyclicSystemTime = new List<Parameter>();

		public List<Parameter> AcyclicParametersControl = new List<Parameter>();

		public Dictionary<DeviceData, List<Parameter>> AcyclicParametersDevices = new Dictionary<DeviceData, List<Parameter>>();

		// List of Av Assemblies
		public List<Assembly> AcyclicAvatarAssemblies = new List<Assembly>();

		// List of Dev Assemblies
		public SortedDictionary<ushort,Assembly> AcyclicDeviceAssemblies = new SortedDictionary<ushort, Assembly>();
	}
}
