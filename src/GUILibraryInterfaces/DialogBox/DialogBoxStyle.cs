/*
 * Button layouts for dialogs; each text-prefixed name aliases the value of its unprefixed
 * counterpart.
 */
namespace GUILibraryInterfaces.DialogBox
{

	public enum DialogBoxStyle
	{
		Ok,
		OkHelp,
		OkCancelHelp,
		OkCancel,
		YesNo,
		YesNoHelp,
		RoundedDialogBox,
		textOk = Ok,
		textOkHelp = OkHelp,
		textOkCancelHelp = OkCancelHelp,
		textOkCancel = OkCancel
    }

}
