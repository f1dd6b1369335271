namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Raised by the system device once the topology the user edited has been applied.
    /// </summary>
    public delegate void TopologyApplied();
}
