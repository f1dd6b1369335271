using System.Collections.Generic;

namespace ParametersManager.Descriptors.DataTypes
{
    /// <summary>A field of a register data type: its id and the ids of the bits it is made of.</summary>
    public class Field
    {
        public string _id;
        public List<string> _bitsIdList;
    }
}
