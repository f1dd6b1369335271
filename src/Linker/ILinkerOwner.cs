/*
 * Declares the callback that receives an object and its new linked value.
 */
namespace Linker
{
    public interface ILinkerOwner
    {
        void NotificationLinkedDataHasChanged(object objectId, object newValue);
    }
}
