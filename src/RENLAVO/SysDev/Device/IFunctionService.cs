namespace RENLAVO.SysDev.Device
{
    /// <summary>
    /// A service started as a DTM function: its service id and the function model it belongs to.
    /// </summary>
    public interface IFunctionService
    {
        string Id { get; }

        string FunctionModelId { get; }
    }
}
