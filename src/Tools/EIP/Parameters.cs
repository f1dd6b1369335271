using System.Collections.Generic;

namespace Tools.EIP {
  /// <summary>
  /// Parameters of one direction (originator to target, or target to originator) of a CIP connection: requested
  /// packet interval, connection parameters, size, channel and the assembly members it carries.
  /// </summary>
  public class Parameters {
    private readonly List<AssemblyMemberDefinition> assemblyMembers = new List<AssemblyMemberDefinition>();

    /// <summary>Requested packet interval, in milliseconds.</summary>
    public int rpi;
    public bool fixedSizeSupported;
    public bool variableSizeSupported;
    public int realTimeTransferFormat;
    public bool connectionTypeNULL;
    public bool connectionTypeMulticast;
    public bool connectionTypePoint2Point;
    public bool priorityLow;
    public bool priorityHigh;
    public bool priorityScheduled;

    /// <summary>Size of the data, in bytes.</summary>
    public int Size { get; set; }
    public ChannelInfo ChannelInfo { get; set; }

    public IList<AssemblyMemberDefinition> AssemblyMembers {
      get { return assemblyMembers; }
    }

    public void AddAssemblyMember(AssemblyMemberDefinition assemblyMember) {
      assemblyMembers.Add(assemblyMember);
    }
  }
}
