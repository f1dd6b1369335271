using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// A dictionary the grid and tree view settings carry between the presenters and the panels
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
