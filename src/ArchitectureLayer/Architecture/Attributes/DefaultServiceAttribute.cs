/*
 * Attribute that holds one flag, set at construction and returned unchanged by CanBeOverriden; it
 * declares no AttributeUsage, so default targets apply.
 */
using System;

namespace ArchitectureLayer.Architecture.Attributes
{
    public class DefaultServiceAttribute : Attribute
    {
        private readonly bool canBeOverriden;
        public DefaultServiceAttribute(bool canBeOverriden)
        {
            this.canBeOverriden = canBeOverriden;
        }

        public bool CanBeOverriden()
        {
            return canBeOverriden;
        }
    }
}
