namespace CommonFmkHmiLib.Common
{
    /// <summary>
    /// A control whose properties are linked to parameters manager models.
    /// </summary>
    public interface ICtrlParameterModels
    {
    }
}
