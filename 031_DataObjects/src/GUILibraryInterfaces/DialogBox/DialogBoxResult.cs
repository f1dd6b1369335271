namespace GUILibraryInterfaces.DialogBox
{
	public enum DialogBoxResult
	{
		CancelOrNo,
		YesOrOK,
		Help
    }
}
