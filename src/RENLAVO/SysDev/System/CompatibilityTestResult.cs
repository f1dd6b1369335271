namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Answer of a device to the compatibility check of loader data before it is imported.
    /// </summary>
    public enum CompatibilityTestResult
    {
        Accepted,
        Rejected
    }
}
