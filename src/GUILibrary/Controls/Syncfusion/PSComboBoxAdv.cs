using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio combo box: Syncfusion's combo box whose items (PSItems) and selected item (PSSelectedItem)
    /// can be linked to parameters manager attributes.
    /// </summary>
    public class PSComboBoxAdv : global::Syncfusion.Windows.Forms.Tools.ComboBoxAdv, IWidgetControl
    {
        private const string _PSITEMS_PROPERTY_NAME = "PSItems";
        private const string _PSSELECTEDITEM_PROPERTY_NAME = "PSSelectedItem";

        private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();

        public PSComboBoxAdv()
        {
            propertiesList.Add(_PSITEMS_PROPERTY_NAME, new PropertyModel(0));
            propertiesList.Add(_PSSELECTEDITEM_PROPERTY_NAME, new PropertyModel(0));
        }

        #region IWidgetControl implementation

        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

        public void SetPropertiesSubscriber(IUIHandler handlerIUIChanged)
        {
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                case _PSITEMS_PROPERTY_NAME:
                    Items.Clear();
                    if (propertyValue is IList)
                    {
                        foreach (object item in (IList)propertyValue)
                        {
                            Items.Add(item);
                        }
                    }
                    break;
                case _PSSELECTEDITEM_PROPERTY_NAME:
                    SelectedItem = propertyValue;
                    break;
            }
        }

        public object GetPropertyValue(string propertyName)
        {
            object returnValue = null;
            switch (propertyName)
            {
                case _PSITEMS_PROPERTY_NAME:
                    returnValue = new ArrayList(Items);
                    break;
                case _PSSELECTEDITEM_PROPERTY_NAME:
                    returnValue = SelectedItem;
                    break;
            }
            return returnValue;
        }

        #endregion

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyModel PSItems
        {
            get { return propertiesList[_PSITEMS_PROPERTY_NAME]; }
            set { propertiesList[_PSITEMS_PROPERTY_NAME] = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PropertyModel PSSelectedItem
        {
            get { return propertiesList[_PSSELECTEDITEM_PROPERTY_NAME]; }
            set { propertiesList[_PSSELECTEDITEM_PROPERTY_NAME] = value; }
        }
    }
}
