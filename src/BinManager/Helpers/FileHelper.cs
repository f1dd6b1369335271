/*
 * Reports facts about the running assembly: its Major.Minor.Build version, its file location and
 * folder, the text of a ChangeLog.txt beside it and a Templates path beside it. It also sorts
 * device types into M580 modules and others. Every path comes from the executing assembly's
 * Location, so each one follows wherever that assembly file was loaded from. It also declares
 * Kernel32 library-loading imports and a delegate type for a native export that takes no
 * arguments.
 */
namespace BinManager.Helpers
{
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;

    public static class FileHelper
    {
        #region Kernel32.dll function declarations

        /// <summary>
        /// Names are marshalled as ANSI strings (LPStr), so library and procedure names are passed
        /// as narrow strings.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "LoadLibrary",
            CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr LoadLibrary(
            [MarshalAs(UnmanagedType.LPStr)] string strLibraryName);

        [DllImport("Kernel32.dll", EntryPoint = "FreeLibrary",
            CallingConvention = CallingConvention.StdCall)]
        private static extern int FreeLibrary(System.IntPtr hModule);

        [DllImport("Kernel32.dll", EntryPoint = "GetProcAddress",
            CallingConvention = CallingConvention.StdCall)]
        private static extern System.IntPtr GetProcAddress(System.IntPtr hModule,
            [MarshalAs(UnmanagedType.LPStr)] string lpProcName);

        #endregion

        /// <summary>
        /// Matches a native StdCall function that takes no arguments and returns a 32-bit unsigned
        /// value, which is the shape a pointer from GetProcAddress could be wrapped into.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate uint DllRegUnRegAPI();

        public static string GetVersionString()
        {
            var ver = Assembly.GetExecutingAssembly().GetName().Version;

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(ver.Major.ToString(CultureInfo.InvariantCulture));
            sb.Append(".");
            sb.Append(ver.Minor.ToString(CultureInfo.InvariantCulture));
            sb.Append(".");
            sb.Append(ver.Build.ToString(CultureInfo.InvariantCulture));

            return sb.ToString();
        }

        public static string GetCurrentAssemblyPath()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().Location;
        }

        public static string GetInstallPath()
        {
            // Gives the folder that holds the assembly file, not the file path itself.
            DirectoryInfo installation = Directory.GetParent(Assembly.GetExecutingAssembly().Location);

            return installation.FullName;
        }

        public static string GetChangeLog()
        {
            string asmPath = Assembly.GetExecutingAssembly().Location;
            string changeLog = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(asmPath), "ChangeLog.txt");

            string text = string.Empty;
            // A missing file yields an empty string rather than an exception.
            if (File.Exists(changeLog))
            {
                text = File.ReadAllText(changeLog);
            }

            return text;
        }

        public static string GetTemplatesPath()
        {
            string asmPath = Assembly.GetExecutingAssembly().Location;
            // Only builds the path; it does not check that the folder exists.
            string templatesPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(asmPath), "Templates");

            return templatesPath;
        }

        public static bool IsM580Module(DeviceTypes deviceType)
        {
            // Seven listed device types count as M580, and every other value falls through to
            // false.
            switch (deviceType)
            {
                case DeviceTypes.M580_CPU_DIO_Generic:
                case DeviceTypes.M580_CPU_RIO_Generic:
                case DeviceTypes.BMX_CRA_V2:
                case DeviceTypes.BME_CRA:
                case DeviceTypes.M580_EmbeddedCPU:
                case DeviceTypes.M580_GENERIC_FCAST:
                case DeviceTypes.M580_GENERIC_NON_FCAST:
                    return true;
            }

            return false;
        }
    }
}
