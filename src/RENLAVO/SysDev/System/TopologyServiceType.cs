namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// The moment of a topology update a topology service is called for.
    /// </summary>
    public enum TopologyServiceType
    {
        None,
        BeforeTopologyUpdate,
        AfterTopologyUpdate
    }
}
