/*
 * Snapshot of an existing information that copies its ids, visibility and value but leaves the
 * owner unset.
 */
namespace ArchitectureLayer.Informations
{
    class BackupInformation : Information
    {
        public BackupInformation(Information informationToCopy)
            :base(informationToCopy.Id, informationToCopy.FullId, informationToCopy.Visibility, informationToCopy.Value)
        {
        }
    }
}
