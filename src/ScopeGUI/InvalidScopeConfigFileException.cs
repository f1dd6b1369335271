/*
 * Exception with no data or message, whose type alone carries meaning.
 */
using System;

namespace ScopeGUI
{
    public class InvalidScopeConfigFileException : Exception
    {
        public InvalidScopeConfigFileException()
        { 
        }
    }
}
