using System;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// A widget property (PropertyName) fed by a parameter's attribute, or by a property of that attribute when
    /// IsProperty is set.
    /// </summary>
    [Serializable]
    public class WidgetMapping
    {
        public string PropertyName { get; set; }

        public string Attribute { get; set; }

        public bool IsProperty { get; set; }

        public string Property { get; set; }
    }
}
