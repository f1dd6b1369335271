using System.Collections.Generic;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// Interface that must be implemented by each Presenter
    /// </summary>
    public interface IWidgetPresenter
    {
        /// <summary>
        /// Retreives all properties declared by this widget.
        /// </summary>
        /// <returns>A dictionnary whichKey is the unique PropertyName and the value is a PropertyModel.</returns>
        Dictionary<string, PropertyModel> GetAttributesPropertiesList();

        /// <summary>
        /// Gets the value of a business property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The value of the property.</returns>
        object GetPropertyValue(string propertyName);

        /// <summary>
        /// Sets the value of a business property.
        /// </summary>
        /// <param name="panelId">The id of the panel broadcasting the property.</param>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="propertyValue">The value of the property.</param>
        void SetPropertyValue(string panelId, string propertyName, object propertyValue);
    }
}
