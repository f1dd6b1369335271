namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Mode of the DTM
    /// </summary>
    public enum DtmMode
    {
        StandardDtmMode,
        Direct,
        DirectMode = Direct,
        BlockedMode,
        IDTM,
        PARAMETERIZATION,
    }
}
