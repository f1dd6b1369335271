using System.Collections.Generic;

namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>A field of a register attribute: the bits it is made of and the attribute holding its value.</summary>
    public class FieldAttribute
    {
        public string _id;
        public List<string> _bitsIdList;
        public Attribute _value;
    }
}
