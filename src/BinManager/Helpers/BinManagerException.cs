/*
 * Exception for BinManager errors whose only constructor takes a message plus the underlying
 * exception.
 */
namespace BinManager.Helpers
{
    using System;

    public class BinManagerException : Exception
    {
        public BinManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
