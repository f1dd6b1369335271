namespace GUILibraryInterfaces.DialogBox
{

	public enum DialogBoxStyle
	{
		Ok,
		OkHelp,
		OkCancelHelp,
		OkCancel,
		YesNo,
		YesNoHelp
    }

}
