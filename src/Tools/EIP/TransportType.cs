namespace Tools.EIP {
  public enum TransportType
  {
    ExclusiveOwner = 0,
    InputOnly = 1,
    ListenOnly = 2,
    Class1 = ExclusiveOwner, // 041: the "Input/Output connection"
    Class3 = ListenOnly // 041: the "Listen only connection"
  }
}
