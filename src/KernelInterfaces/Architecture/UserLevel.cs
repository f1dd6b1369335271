namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// Level of the user of the DTM
    /// </summary>
    public enum UserLevel
    {
        Observer,
        Operator,
        Maintenance,
        PlanningEngineer,
        SupervisorUserLevel,
    }
}
