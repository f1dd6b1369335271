namespace RENLAVO.ProtMgr.Communication
{
    /// <summary>
    /// Base class for connection parameters
    /// </summary>
    public abstract class ConnectionParams
    {
    }
}
