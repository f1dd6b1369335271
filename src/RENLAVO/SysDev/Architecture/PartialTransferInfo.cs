using ArchitectureLayer.Architecture;
using ArchitectureLayer.Informations;

namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Information "PartialTransferAllowed" the system device publishes to the other domains.
    /// </summary>
    public class PartialTransferInfo : Information
    {
        private const string INFORMATION_ID = "PartialTransferAllowed";

        public PartialTransferInfo(IArchitectureElement informationOwner)
            : base(INFORMATION_ID, informationOwner, InformationVisibility.Public)
        {
        }
    }
}
