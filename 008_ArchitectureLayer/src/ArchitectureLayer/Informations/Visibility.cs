namespace ArchitectureLayer.Informations
{
    public enum InformationVisibility
    {
        Private,       // The information is only available to component of the domain
        Public         // The information is also available to other domains
    }
}
