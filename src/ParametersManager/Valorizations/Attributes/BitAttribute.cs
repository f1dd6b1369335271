namespace ParametersManager.Valorizations.Attributes
{
    /// <summary>A bit of a register attribute, valued by a boolean attribute.</summary>
    public class BitAttribute
    {
        public string _id;
        public int _registerPosition;
        public BooleanAttribute _boolAttribute;
    }
}
