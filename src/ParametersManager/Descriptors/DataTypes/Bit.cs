namespace ParametersManager.Descriptors.DataTypes
{
    /// <summary>A bit of a register data type: its id and its position in the register.</summary>
    public class Bit
    {
        public string _id;
        public int _registerPosition;
    }
}
