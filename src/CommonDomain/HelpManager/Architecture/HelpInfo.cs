using ArchitectureLayer.Informations;

namespace CommonDomain.HelpManager.Architecture
{
    /// <summary>
    /// Help definition
    /// </summary>
    public class HelpInfo : Information
    {
        /// <summary>
        /// Initializes a new instance of the HelpInfo class.
        /// </summary>
        /// <param name="informationId">Information id</param>
        /// <param name="fullInformationId">Full information id</param>
        /// <param name="informationVisibility">Information visibility</param>
        /// <param name="informationValue">Value of the information</param>
        public HelpInfo(string informationId, string fullInformationId, InformationVisibility informationVisibility, string informationValue)
            : base(informationId, fullInformationId, informationVisibility, informationValue)
        {
        }

        /// <summary>
        /// Notify information about the help
        /// </summary>
        /// <param name="helpContext">Help context</param>
        public void NotifyInformation(string helpContext)
        {
            this.NotifyInformationChanged(helpContext);
        }
    }
}
