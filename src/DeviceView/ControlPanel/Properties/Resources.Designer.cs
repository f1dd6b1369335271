namespace DeviceView.ControlPanel.Properties
{
    /// <summary>
    /// Strongly typed access to the strings and images of the ATV control-panel zones (Resources.resx beside it).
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
                    resourceMan = new global::System.Resources.ResourceManager("DeviceView.ControlPanel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string String1
        {
            get { return ResourceManager.GetString("String1", resourceCulture); }
        }

        internal static string FORWARD
        {
            get { return ResourceManager.GetString("FORWARD", resourceCulture); }
        }

        internal static string REVERSE
        {
            get { return ResourceManager.GetString("REVERSE", resourceCulture); }
        }

        internal static string Label_Forward
        {
            get { return ResourceManager.GetString("Label_Forward", resourceCulture); }
        }

        internal static string Label_Reverse
        {
            get { return ResourceManager.GetString("Label_Reverse", resourceCulture); }
        }

        internal static string Label_Enable
        {
            get { return ResourceManager.GetString("Label_Enable", resourceCulture); }
        }

        internal static string Label_Disable
        {
            get { return ResourceManager.GetString("Label_Disable", resourceCulture); }
        }

        internal static string UNIT_HZ
        {
            get { return ResourceManager.GetString("UNIT_HZ", resourceCulture); }
        }

        internal static string UNIT_RPM
        {
            get { return ResourceManager.GetString("UNIT_RPM", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Button_selected
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Button_selected", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ControlDisable
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlDisable", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ControlEnable
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ControlEnable", resourceCulture); }
        }

        internal static System.Drawing.Bitmap GreenLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("GreenLight", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OrangeLight
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OrangeLight", resourceCulture); }
        }
    }
}
