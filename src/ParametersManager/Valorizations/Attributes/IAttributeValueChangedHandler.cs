/*
 * Signature for ValueChanged: the sender and the attribute that changed.
 */
namespace ParametersManager.Valorizations.Attributes
{
    public delegate void IAttributeValueChangedHandler(object sender, IAttribute attribute);
}
