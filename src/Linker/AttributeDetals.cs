/*
 * Pairs a parameter with an attribute identifier, and treats two pairs as equal when both the
 * parameter Id and the attribute identifier match.
 */
using System;
using ParametersManager.Valorizations.Parameters;

namespace Linker
{
    internal class AttributeDetals : IEquatable<AttributeDetals>
    {
        public ICustomParameter Parameter { get; set; }
        public string AttributeId { get; set; }
        public bool Equals(AttributeDetals other)
        {
            var res = false;
            // If either side has a null field, the result is false, so an instance with a null
            // field is not even equal to itself.
            if (other != null && other.Parameter != null && other.AttributeId != null && Parameter != null && AttributeId != null)
            {
                res = Parameter.Id.Equals(other.Parameter.Id) && AttributeId.Equals(other.AttributeId);
            }
            return res;
        }
    }
}
