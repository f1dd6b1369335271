namespace GUILibrary.Properties
{
    /// <summary>
    /// Strongly typed access to the images of the GUILibrary dialogs and panels (Resources.resx beside it).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("GUILibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap findNext
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("findNext", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Close
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Close", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Splitter_1_normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splitter_1_normal", resourceCulture); }
        }
    }
}
