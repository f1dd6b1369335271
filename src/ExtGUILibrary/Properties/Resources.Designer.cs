namespace ExtGUILibrary.Properties
{
    /// <summary>
    /// Strongly typed access to the texts and images of the panels (Resources.resx beside it).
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
                    resourceMan = new global::System.Resources.ResourceManager("ExtGUILibrary.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Splitter_normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splitter_normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Splitter_1_normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splitter_1_normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Splitter_selected
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splitter_selected", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Splitter_1_selected
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Splitter_1_selected", resourceCulture); }
        }
    }
}
