using System;
using System.IO;
using Microsoft.Win32;

namespace CommonTools.Application
{
    /// <summary>
    /// Information of an installed application: the absolute path of its folders (Bin, Data, Temp)
    /// </summary>
    public static class ApplicationInformation
    {
        private const string _SOFTWARE_KEY = @"SOFTWARE";

        private const string _BIN_KEY = "Bin";

        /// <summary>
        /// Gets an information of the application: the value named <paramref name="key"/> of the registry key
        /// HKEY_LOCAL_MACHINE\SOFTWARE\vendor\appId written by the installer; when the application is not
        /// registered, its folders are taken from where its binaries are: "Bin" is the folder of the binaries,
        /// the other folders ("Data", "Temp") are the sub folders of that name.
        /// </summary>
        /// <param name="vendorName">vendor name</param>
        /// <param name="appId">application id</param>
        /// <param name="key">information key ("Bin", "Data", "Temp")</param>
        /// <returns>the information value</returns>
        public static string GetAppInformation(string vendorName, string appId, string key)
        {
            string value = null;
            using (RegistryKey applicationKey = Registry.LocalMachine.OpenSubKey(_SOFTWARE_KEY + @"\" + vendorName + @"\" + appId))
            {
                if (applicationKey != null)
                {
                    value = applicationKey.GetValue(key) as string;
                }
            }

            if (string.IsNullOrEmpty(value))
            {
                string binFolder = Path.GetDirectoryName(typeof(ApplicationInformation).Assembly.Location);
                value = key == _BIN_KEY ? binFolder : Path.Combine(binFolder, key);
            }

            return value;
        }
    }
}
