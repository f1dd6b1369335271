namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// How a function shows in the function list of the functions manager (FunctionsManagerBrick.SetFunctionState).
    /// </summary>
    public enum FunctionViewState
    {
        Enabled,
        Disabled,
        Hidden
    }
}
