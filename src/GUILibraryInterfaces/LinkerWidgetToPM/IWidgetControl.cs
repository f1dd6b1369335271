using System.Collections.Generic;

namespace GUILibraryInterfaces.LinkerWidgetToPM
{
    public interface IWidgetControl
    {
        /// <summary>
        /// method required to register the widget 
        /// </summary>
        /// <param name="handlerIUIChanged">comming from the mmi unit </param>
        void SetPropertiesSubscriber(Architecture.IUIHandler handlerIUIChanged);

        /// <summary>
        /// Returns pm properties mapping to operate the widget 
        /// </summary>
        /// <returns> the mapping list event</returns>
        Dictionary<string, Common.PropertyModel.PropertyModel> GetAttributesPropertiesList();

        /// <summary>
        /// Updates widget 's proprty 
        /// </summary>
        void SetPropertyValue(string propertyName, object propertyValue);

        /// <summary>
        /// Reads widget's property
        /// </summary>
        object GetPropertyValue(string propertyName);

    }
}
