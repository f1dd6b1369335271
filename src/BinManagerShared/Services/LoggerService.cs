/*
 * Routes log messages through one shared ILoggable set by Initialize. Each write method forwards
 * to it and throws a plain Exception if Initialize has not run yet.
 */
namespace BinManagerShared.Services
{
    using BinManagerShared.Interfaces;

    public static class LoggerService
    {
        private static ILoggable logger;

        /// <summary>
        /// Replaces any earlier target. Passing null puts the service back into the uninitialized
        /// state, so later writes throw.
        /// </summary>
        public static void Initialize(ILoggable loggerTarget)
        {
            logger = loggerTarget;
        }

        public static void WriteMessage(string message)
        {
            if (logger == null)
            {
                throw new System.Exception("Logger Not Initialized");
            }
            logger.WriteMessage(message);
        }

        public static void WriteSuccessMessage(string message)
        {
            if (logger == null)
            {
                throw new System.Exception("Logger Not Initialized");
            }

            logger.WriteSuccessMessage(message);
        }

        public static void WriteError(string message)
        {
            if (logger == null)
            {
                throw new System.Exception("Logger Not Initialized");
            }

            logger.WriteError(message);
        }

        public static void WriteLink(string message, string link)
        {
            if (logger == null)
            {
                throw new System.Exception("Logger Not Initialized");
            }
            logger.WriteLink(message, link);
        }
  }
}
