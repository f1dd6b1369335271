namespace DeviceView.CommandPanel.Properties
{
    /// <summary>
    /// Strongly typed access to the images of the command panel controls and commands (Resources.resx beside it).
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
                    resourceMan = new global::System.Resources.ResourceManager("DeviceView.CommandPanel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap DisabledDownLever
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DisabledDownLever", resourceCulture); }
        }

        internal static System.Drawing.Bitmap DisabledUpLever
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DisabledUpLever", resourceCulture); }
        }

        internal static System.Drawing.Bitmap EnabledDownLever
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("EnabledDownLever", resourceCulture); }
        }

        internal static System.Drawing.Bitmap EnabledUpLever
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("EnabledUpLever", resourceCulture); }
        }

        internal static System.Drawing.Bitmap DisabledLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("DisabledLight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GrayLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GrayLight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GreenLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GreenLight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OrangeLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OrangeLight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Start
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Start", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Stop
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Stop", resourceCulture); }
        }
    }
}
