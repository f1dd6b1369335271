/*
 * Holds a fixed triple: an owner element id, plus the id and Type of a consumed port on that
 * owner. All three values are set once in the constructor and exposed only through getters.
 */
using System;


namespace ArchitectureLayer.Architecture
{
    internal class TargetPortInformation
    {
        private readonly string ownerId;
        /// <summary>
        /// The constructor assigns every field, so these null initializers are always overwritten.
        /// A null passed in is stored as given.
        /// </summary>
        private readonly string consumedPortId = null;
        private readonly Type consumedPortType = null;

        public TargetPortInformation(string ownerArchitectureElementId, string ownerConsumedPortId, Type ownerConsumedPortType)
        {
            this.ownerId = ownerArchitectureElementId;
            this.consumedPortId = ownerConsumedPortId;
            this.consumedPortType = ownerConsumedPortType;
        }
        public string OwnerId
        {
            get
            {
                return this.ownerId;
            }
        }

        public string ConsumedPortId
        {
            get
            {
                return this.consumedPortId;
            }
        }

        public Type ConsumedPortType
        {
            get
            {
                return this.consumedPortType;
            }
        }
    }
}
