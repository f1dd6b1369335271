namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// First value answered by a file dialog: the value of DialogBoxResult.FILEDLG_OK when a file was chosen
    /// </summary>
    public enum FileDialogResult
    {
        Ok = DialogBoxResult.FILEDLG_OK
    }
}
