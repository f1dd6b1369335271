/*
 * Delegate type for handlers receiving a batch of DTM UI event messages.
 */
namespace KernelInterfaces.Techno
{
    public delegate void DtmEventOccuredEventHandler(UiEventMessage[] eventMessages);
}
