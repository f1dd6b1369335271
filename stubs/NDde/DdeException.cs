// Stands in for NDde.DdeException (NDde, Windows DDE for .NET), which is not served: the error of a DDE conversation.
using System;

namespace NDde
{
    public class DdeException : Exception
    {
        public DdeException(string message)
            : base(message)
        {
        }
    }
}
