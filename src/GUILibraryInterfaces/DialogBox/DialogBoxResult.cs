/*
 * Three dialog outcomes; every other name aliases one of them, so Cancel equals CancelOrNo.
 */
namespace GUILibraryInterfaces.DialogBox
{
	public enum DialogBoxResult
	{
		CancelOrNo,
		YesOrOK,
		Help,
		Cancel = CancelOrNo,
		CANCEL = CancelOrNo,
		Canceled = CancelOrNo,
		Yes = YesOrOK,
		Ok = YesOrOK,
		OK = YesOrOK,
		FILEDLG_OK = YesOrOK
    }
}
