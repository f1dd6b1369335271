/*
 * Marker attribute with no members, allowed once per field and not inherited.
 */
using System;

namespace ArchitectureLayer.Architecture.Attributes
{
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class ProvidedInformation : Attribute
    {
    }
}
