/*
 * Callback type taking one untyped object array as its arguments.
 */
namespace GUILibraryInterfaces.UIPresenter
{
    public delegate void CallBackSendRequestFinishedDelegate(object[] args);
}
