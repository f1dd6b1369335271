namespace Tools.EIP {
  /// <summary>
  /// A CIP (EtherNet/IP) connection a device offers or uses: its name, node, path, trigger and transport and the
  /// parameters of both directions.
  /// </summary>
  public class CIPConnection {
    public CIPConnection(TriggerAndTransport triggerAndTransport) {
      TriggerAndTransport = triggerAndTransport;
    }

    public string ConnectionNameString { get; set; }
    public string HelpString { get; set; }
    public string NodeId { get; set; }
    public string ePath { get; set; }
    public TriggerAndTransport TriggerAndTransport { get; set; }
    public Parameters Originator2TargetParameters { get; set; }
    public Parameters Target2OriginatorParameters { get; set; }
  }
}
