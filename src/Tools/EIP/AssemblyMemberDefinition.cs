namespace Tools.EIP {
  /// <summary>
  /// One member of an EtherNet/IP assembly (a process-data item of an I/O channel): its identifier, tag and
  /// descriptor, its CIP data type, its length in bits and its place in the assembly.
  /// </summary>
  public class AssemblyMemberDefinition {
    public AssemblyMemberDefinition(string id, string tag, string descriptor, string dataType, int bitLength, int memberPosistion, int memberSize) {
      Id = id;
      Tag = tag;
      Descriptor = descriptor;
      DataType = dataType;
      BitLength = bitLength;
      MemberPosistion = memberPosistion;
      MemberSize = memberSize;
    }

    public string Id { get; set; }
    public string Tag { get; set; }
    public string Descriptor { get; set; }
    public string DataType { get; set; }
    public int BitLength { get; set; }
    /// <summary>Position of the member in the assembly, in bits.</summary>
    public int MemberPosistion { get; set; }
    /// <summary>Size of the member in the assembly, in bits.</summary>
    public int MemberSize { get; set; }
  }
}
