/*
 * Same as DtmEventOccuredEventHandler, plus a bool named asynchronousCall for the caller.
 */
using KernelInterfaces.Techno;

namespace GUILibraryInterfaces.UIPresenter
{
	public delegate void DtmEventOccuredSynchroEventHandler ( UiEventMessage[] eventMessages , bool asynchronousCall );
}
