namespace Tools.EIP {
  public enum TransportType
  {
    ExclusiveOwner = 0,
    InputOnly = 1,
    ListenOnly = 2
  }
}
