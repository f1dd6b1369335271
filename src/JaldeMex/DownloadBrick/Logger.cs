namespace JaldeMex.DownloadBrick {

    /// <summary>
    /// Helper class to log from inside the DownloadBrick Assembly
    /// 1. Register your logger methods to this class
    /// 2. Use the public methods to log from within all classes inside this assembly
    /// </summary>
    public static class Logger {

        public delegate void LogMethod(string msg);
        public static LogMethod FatalLogger;
        public static LogMethod ErrorLogger;
        public static LogMethod WarnLogger;
        public static LogMethod InfoLogger;
        public static LogMethod DebugLogger;

        public static void Fatal(string msg) {
            if (FatalLogger != null) {
                FatalLogger(msg);
            }
            else {
                LogLine("DownloadBrick-Fatal: " + msg);
            }
        }

        public static void Error(string msg) {
            if (ErrorLogger != null) {
                ErrorLogger(msg);
            }
            else {
                LogLine("DownloadBrick-Error: " + msg);
            }
        }

        public static void Warn(string msg) {
            if (WarnLogger != null) {
                WarnLogger(msg);
            }
            else {
                LogLine("DownloadBrick-Warning: " + msg);
            }
        }

        public static void Info(string msg) {
            if (InfoLogger != null) {
                InfoLogger(msg);
            }
            else {
                LogLine("DownloadBrick-Info: " + msg);
            }
        }

        public static void Debug(string msg) {
            if (DebugLogger != null) {
                DebugLogger(msg);
            }
            else {
                LogLine("DownloadBrick-Debug: " + msg);
            }
        }

        /// <summary>
        /// Logs to debug-output in debug builds
        /// </summary>
        /// <param name="msg">Message to log</param>
        public static void LogLine(string msg) {
#if DEBUG
            if (System.Diagnostics.Debugger.IsAttached) {
                System.Diagnostics.Debug.WriteLine(msg);
            }
#endif
        }
    }
}
