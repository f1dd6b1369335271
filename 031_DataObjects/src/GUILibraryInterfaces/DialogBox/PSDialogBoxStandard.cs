namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// A dialog box drawn in one of the standard styles
    /// </summary>
    public class PSDialogBoxStandard : PSDialogBoxGeneric
    {
        public DialogBoxStyle DialogBoxStyle { get; set; }
    }
}
