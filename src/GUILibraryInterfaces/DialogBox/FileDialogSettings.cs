namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// What a file dialog ("OpenFileDialog" or "SaveFileDialog") shows, and the file the user chose in it
    /// </summary>
    public class FileDialogSettings
    {
        public FileDialogSettings(string dialogType, string folder, string fileName, string filter, bool multiselect = false)
        {
            DialogType = dialogType;
            Folder = folder;
            FileName = fileName;
            Filter = filter;
            Multiselect = multiselect;
        }

        public string DialogType { get; private set; }

        public string Folder { get; private set; }

        public string FileName { get; private set; }

        public string Filter { get; private set; }

        public bool Multiselect { get; private set; }

        public string SelectedFile { get; set; }

        public int FilterIndex { get; set; }
    }
}
