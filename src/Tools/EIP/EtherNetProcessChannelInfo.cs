using System.Collections.Generic;

namespace Tools.EIP {
  /// <summary>
  /// The EtherNet/IP process channels of a device: the assembly member definitions, and the connections it offers
  /// (possible) and uses (current). Built by the device's "GetEtherNetIPChannels" service and read by the
  /// EtherNet/IP protocol convertor.
  /// </summary>
  public class EtherNetProcessChannelInfo {
    private readonly List<AssemblyMemberDefinition> assemblyMemberDefinitions = new List<AssemblyMemberDefinition>();
    private readonly List<CIPConnection> possibleConnections = new List<CIPConnection>();
    private readonly List<CIPConnection> currentConnections = new List<CIPConnection>();

    public IList<AssemblyMemberDefinition> AssemblyMemberDefinitions {
      get { return assemblyMemberDefinitions; }
    }

    public IList<CIPConnection> PossibleConnections {
      get { return possibleConnections; }
    }

    public IList<CIPConnection> CurrentConnections {
      get { return currentConnections; }
    }

    public void AddAssemblyMemberDefinition(AssemblyMemberDefinition assemblyMemberDefinition) {
      assemblyMemberDefinitions.Add(assemblyMemberDefinition);
    }

    public void AddPossibleConnection(CIPConnection connection) {
      possibleConnections.Add(connection);
    }

    public void AddCurrentConnection(CIPConnection connection) {
      currentConnections.Add(connection);
    }
  }
}
