/*
 * Marks a field as consuming a published port. It passes the port id to the base attribute and
 * records, as a boolean, whether initialization is required.
 */
using System;

namespace ArchitectureLayer.Architecture.Attributes
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class ConsumedPort : FunctionalPortAttribute
    {
        private bool initializationRequired;

        /// <summary>
        /// Chains to the two-argument constructor with NO, so initialization is not required by
        /// default.
        /// </summary>
        public ConsumedPort(string publishedPortId)
            : this(publishedPortId, InitializationRequired.NO)
        {
        }

        public ConsumedPort(string publishedPortId, InitializationRequired initializationIsRequired)
            : base(publishedPortId)
        {
            // Yes and Mandatory share YES's value, so they also give true; NO and No give false.
            initializationRequired = initializationIsRequired.Equals(InitializationRequired.YES);
        }

        public bool InitializationIsRequired
        {
            get
            {
                return initializationRequired;
            }
        }
    }

}
