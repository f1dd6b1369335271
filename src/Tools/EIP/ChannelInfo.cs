namespace Tools.EIP {
  /// <summary>
  /// Description of an EtherNet/IP process channel (the FDT channel of one direction of a connection).
  /// </summary>
  public class ChannelInfo {
    public ChannelInfo(string name, string id, string tag, bool protectedByChannelAssignment, string dataType, int assemblySize, string signalType, int serviceCode, string ePath) {
      Name = name;
      ID = id;
      Tag = tag;
      ProtectedByChannelAssignment = protectedByChannelAssignment;
      DataType = dataType;
      AssemblySize = assemblySize;
      SignalType = signalType;
      ServiceCode = serviceCode;
      EPath = ePath;
    }

    public string Name { get; set; }
    public string ID { get; set; }
    public string Tag { get; set; }
    public bool ProtectedByChannelAssignment { get; set; }
    public string DataType { get; set; }
    /// <summary>Number of assembly members of the channel.</summary>
    public int AssemblySize { get; set; }
    /// <summary>"input" or "output".</summary>
    public string SignalType { get; set; }
    public int ServiceCode { get; set; }
    public string EPath { get; set; }
  }
}
