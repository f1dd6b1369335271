using System;

namespace Tools.EIP {
  [Flags]
  public enum ClassType {
    Class0 = 0x00000001,
    Class1 = 0x00000002,
    Class2 = 0x00000004,
    Class3 = 0x00000008,
    Class4 = 0x00000010,
    Class5 = 0x00000020,
    Class6 = 0x00000040,
    MsgEip = Class1 // cyclic I/O message of EtherNet/IP (041): transport class 1
  }
}
