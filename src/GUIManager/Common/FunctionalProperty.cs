/*
 * Holds a named value for a panel and a flag for whether its support is checked; Value and
 * CheckProperty are readonly, Name stays writable.
 */
using System;

namespace GUIManager.Common
{
    #region FunctionalProperty Structure

    public struct FunctionalProperty
    {
        public string Name;
        public readonly object Value;
        public readonly Boolean CheckProperty;
        public FunctionalProperty(string propertyName, object propertyValue, Boolean checkIfPropertySupported)
        {
            Name = propertyName;
            Value = propertyValue;
            CheckProperty = checkIfPropertySupported;
        }

    }
    #endregion
}
