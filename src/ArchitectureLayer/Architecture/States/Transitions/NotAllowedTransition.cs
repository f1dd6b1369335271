/*
 * Gives a transition the name "NotAllowed" through the base constructor that takes only a name.
 */
namespace ArchitectureLayer.Architecture.States.Transitions
{
    public class NotAllowedTransition:Transition
    {
        public NotAllowedTransition():base("NotAllowed")
        {
        }
    }
}
