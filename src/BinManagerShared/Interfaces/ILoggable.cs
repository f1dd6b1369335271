/*
 * A logging contract with outputs for plain, success, error and link-bearing messages.
 */
namespace BinManagerShared.Interfaces
{
    public interface ILoggable
    {
        void WriteMessage(string message);
        void WriteSuccessMessage(string message);
        void WriteError(string message);
        void WriteLink(string message, string link);
    }
}
