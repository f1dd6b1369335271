/*
 * Enumerates conditions; SaveRequested shares SAVE_REQUESTED's value, so the two names compare
 * equal.
 */
namespace ArchitectureLayer.Architecture.States
{
    public enum Conditions
    {
        DOMAIN_ACTIONS_STILL_RUNNING,
        INITIALIZATION_REQUESTED,
        RELEASE_REQUESTED,
        SAVE_REQUESTED,
        TOPOLOGY_CHANGE_REQUESTED,
        SaveRequested = SAVE_REQUESTED,
    }
}
