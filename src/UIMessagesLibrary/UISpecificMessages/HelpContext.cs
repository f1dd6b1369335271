using System;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Where and how to show a help page: the help file, its type, the navigation type and the context in it
    /// </summary>
    [Serializable]
    public class HelpContext
    {
        public string FilePath { get; set; }

        public int NavigationType { get; set; }

        public string Context { get; set; }

        public string MimeType { get; set; }
    }
}
