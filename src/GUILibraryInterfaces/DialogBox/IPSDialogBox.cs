/*
 * Read-only dialog contract: an object array of results, a title, a title bar flag.
 */
namespace GUILibraryInterfaces.DialogBox
{
	public interface IPSDialogBox
	{
		object[] Result
		{
			get;
		}

		string Title
		{
			get;
		}

		bool ShowTitleBar
		{
			get;
		}
    }
}
