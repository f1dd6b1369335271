namespace ArchitectureLayer.Informations
{
    public enum InformationVisibility
    {
        Private,       // The information is only available to component of the domain
        Public,        // The information is also available to other domains
        PROCESS        // The information is available in the process, not published to other domains
    }
}
