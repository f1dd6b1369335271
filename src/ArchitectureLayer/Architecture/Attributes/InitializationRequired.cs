namespace ArchitectureLayer.Architecture.Attributes
{
    public enum InitializationRequired 
    { 
        YES, // This port will be initialized before current, so identifier is sufficient
        NO,  // This port will be initialized after current, so identifier gives no information
        Yes = YES,
        Mandatory = YES,
        No = NO
    };
}
