/*
 * Serializable data-only message types for tab pages: each carries OwnerID and TabPageID strings,
 * and some add a flag or display settings. They hold no logic, so any validation, defaults or
 * meaning of the IDs rests with the code that builds or reads them.
 */
using System;

namespace CommonFmkMessages
{
    /// <summary>
    /// [Serializable] covers the compiler-generated backing fields, so every property is
    /// serialized, null strings included.
    /// </summary>
    [Serializable]
    public class AddTabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
        public string PanelID { get; set; }
        public int TabOrder { get; set; }
        public bool Visible { get; set; }
        public string HelpContext { get; set; }
        /// <summary>
        /// Title and bitmap each come as an ID string plus a value string; nothing here requires
        /// either one to be set or keeps the pair consistent.
        /// </summary>
        public string TitleAttributeID { get; set; }
        public string TitleAttribute { get; set; }
        public string BitmapAttributeID { get; set; }
        public string BitmapAttribute { get; set; }
        public bool Closable { get; set; }
    }
	
	[Serializable]
    public class RemoveTabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
    }

    [Serializable]
    public class TabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
    }

    [Serializable]
    public class EnableTabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
        public bool EnableState { get; set; }
    }
    
	[Serializable]
    public class TabPageVisibilityChangeAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
        public bool ShowedState { get; set; }
    }

    /// <summary>
    /// Same shape as TabPageVisibilityChangeAttribute; only the type name tells the two messages
    /// apart.
    /// </summary>
    [Serializable]
    public class ShowTabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
        public bool ShowedState { get; set; }
    }

    [Serializable]
    public class ActivateTabPageAttribute
    {
        public string OwnerID { get; set; }
        public string TabPageID { get; set; }
    }
}
