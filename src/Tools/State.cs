/*
 * Two named states, Start as zero and Stop as one.
 */
namespace Tools {
  public enum State {
    Start = 0,
    Stop  = 1
  }
}
