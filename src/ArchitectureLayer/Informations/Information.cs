/*
 * Holds one named string value owned by an architecture element and raises InformationChangedEvent
 * with the id and the new value whenever a subclass pushes a different value through
 * NotifyInformationChanged. The full id is either built from the owner's full id or given directly
 * when copying, and a copy keeps no owner.
 */
using ArchitectureLayer.Architecture;

namespace ArchitectureLayer.Informations
{
    public abstract class Information
    {
        #region members declarations
        // Information's full id : Kernel#A#B is the information id B of service A of domain Kernel
        protected string fullId;
        // Information's id : B is the information id of service A of domain Kernel
        protected string id;
        // Information owner
        private readonly IArchitectureElement owner;
        // Visibility of the information
        protected InformationVisibility visibility;
        // Delegate to handle information changes
        public InformationChangedEventHandler InformationChangedEvent;
        /// <summary>
        /// Current value; it starts as the empty string for owned informations, so a first
        /// notification with an empty string raises no event.
        /// </summary>
        private string value;
        #endregion

        #region public properties
        public string FullId
        {
            get
            {
                return fullId;
            }
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public IArchitectureElement Owner
        {
            get
            {
                return owner;
            }
        }

        public InformationVisibility Visibility
        {
            get
            {
                return visibility;
            }

        }

        public string Value
        {
            get
            {
                return value;
            }
        }
        #endregion

        #region constructors
        protected Information(string informationId, IArchitectureElement informationOwner, InformationVisibility informationVisibility)
        {
            id = informationId;
            owner = informationOwner;
            visibility = informationVisibility;
            value = string.Empty;
            // Reads owner.FullId, so the owner must be non-null here.
            fullId = owner.FullId + "#" + id;
        }

        /// <summary>
        /// Copy constructor used by snapshots: the owner stays null and fullId is taken as given
        /// rather than rebuilt.
        /// </summary>
        protected Information(string informationId, string fullInformationId, InformationVisibility informationVisibility, string informationValue)
        {
            id = informationId;
            fullId = fullInformationId;
            visibility = informationVisibility;
            value = informationValue;
        }
        #endregion

        protected void NotifyInformationChanged(string newValue)
        {
            // Equal values are ignored, so repeated identical updates never raise the event.
            if (!this.value.Equals(newValue))
            {
                value = newValue;
                if (InformationChangedEvent != null)
                {
                    // Handlers receive the short id, not the full id.
                    InformationChangedEvent(id, Value);
                }
            }
        }
    }
}
