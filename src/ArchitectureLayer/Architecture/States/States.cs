/*
 * Enumerates states; Normal is an alias of RUNNING and adds no new value.
 */
namespace ArchitectureLayer.Architecture.States
{
    public enum States
    {
        NotAllowed,
        UP,
        RUNNING,        
        UPDATING_TOPOLOGY,
        SAVING,
        RELEASING,
        RELEASED,
        Normal = RUNNING,
    }
}
