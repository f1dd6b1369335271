namespace Tools.EIP {
  /// <summary>
  /// Trigger and transport of a CIP connection: its transport classes, how it is triggered, its transport type
  /// and whether the device is the server.
  /// </summary>
  public class TriggerAndTransport {
    public ClassType ClassType { get; set; }
    public TransportType TransportType { get; set; }
    public bool TriggerCyclic { get; set; }
    public bool TriggerChangeOfState { get; set; }
    public bool TriggerApplication { get; set; }
    public bool Server { get; set; }
  }
}
