/*
 * Field-only, single-use, non-inherited port attribute that passes its published port identifier
 * to FunctionalPortAttribute unchanged.
 */
using System;

namespace ArchitectureLayer.Architecture.Attributes
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class ProvidedPort : FunctionalPortAttribute
    {
        public ProvidedPort(string publishedPortId)
            : base(publishedPortId)
        {

        }
    }
}
