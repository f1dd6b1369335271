namespace DtmCommonShared.Properties
{
    using System.Configuration;

    /// <summary>
    /// User settings of the shared library: the folder last used to save or load a file.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FILE_PATH
        {
            get { return (string)this["FILE_PATH"]; }
            set { this["FILE_PATH"] = value; }
        }
    }
}
