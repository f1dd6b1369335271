/*
 * Handler type that receives a whole batch of UiEventMessage values in one call.
 */
using KernelInterfaces.Techno;

namespace GUILibraryInterfaces.UIPresenter
{
	public delegate void DtmEventOccuredEventHandler ( UiEventMessage[] eventMessages );
}
