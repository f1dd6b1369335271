using ArchitectureLayer.Architecture.Shared;

/// <summary>
///   Namespace for the elements of the Avionics architecture.
/// </summary>
namespace ArchitectureLayer.Architecture.States
{
    /// <summary>
    ///  This class represents a condition binding event with a boolean value.
    /// </summary>
    public class Condition : IActivable
    {
        #region properties

        /// <summary>
        ///  the id of the condition.
        /// </summary>
        private string id;

        /// <summary>
        ///  The id of the Condition.
        /// </summary>
        private Conditions conditionId;

        /// <summary>
        ///  boolean value of the condition.
        /// </summary>
        private bool activated;
        #endregion

        #region constructors

        /// <summary>
        ///  Constructor for objects of class Condition.
        /// </summary>
        /// <param name="providedConditionId"> providedConditionId : the id of the condition that must be set.
        ///    </param>
        public Condition(Conditions providedConditionId)
        {
            this.id = System.Enum.GetName(typeof(Conditions), providedConditionId);
            this.conditionId = providedConditionId;
        }
        #endregion

        #region IActivable Members

        /// <summary>
        ///  activated property.
        /// </summary>
        public bool Activated
        {
            get
            {
                return this.activated;
            }
        }

        /// <summary>
        ///  Get method for the condition's unique identifier.
        /// </summary>
        public string Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        ///  Change condition's value.
        /// </summary>
        /// <param name="newActivated">
        ///  newValue : the new boolean value of the condition.
        /// </param>
        public void ChangeValue(bool newActivated)
        {
            if(newActivated != this.activated)
            {
                this.OnActivatedChanged(newActivated);
            }
        }

        /// <summary>
        ///  event triggered when condition value change.
        /// </summary>
        public event IValueChangedHandler ValueChanged;

        #endregion

        #region property accessors
        /// <summary>
        /// Getter for the Id of The Condition.
        /// </summary>
        public Conditions ConditionId
        {
            get
            {
                return this.conditionId;
            }
        }
        #endregion

        #region private methods

        /// <summary>
        ///  Launch the delegate event with Activated boolean value.
        /// </summary>
        /// <param name="newActivated">
        /// newValue boolean : the new boolean value of the condition.
        /// </param>
        private void OnActivatedChanged(bool newActivated)
        {
            this.activated = newActivated;
            if(this.ValueChanged != null)
            {
                this.ValueChanged(this, newActivated);
            }
        }

        #endregion
    }
}
