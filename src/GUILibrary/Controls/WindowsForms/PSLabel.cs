using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUILibraryInterfaces.Architecture;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.LinkerWidgetToPM;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio label: a label whose text can be linked to a parameters manager attribute (PSText), a widget the
    /// HMI manager links to its attribute when its panel is shown.
    /// </summary>
    public class PSLabel : Label, IWidgetControl
    {
        private const string _PSTEXT_PROPERTY_NAME = "PSText";

        private readonly Dictionary<string, PropertyModel> propertiesList = new Dictionary<string, PropertyModel>();

        public PSLabel()
        {
            propertiesList.Add(_PSTEXT_PROPERTY_NAME, new PropertyModel(0));
        }

        public PropertyModel PSText { get { return propertiesList[_PSTEXT_PROPERTY_NAME]; } }

        public Type PropertyObjectType { get; set; }

        public Dictionary<string, PropertyModel> GetAttributesPropertiesList()
        {
            return propertiesList;
        }

        public void SetPropertiesSubscriber(IUIHandler handlerIUIChanged)
        {
        }

        public void SetPropertyValue(string propertyName, object propertyValue)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => this.SetPropertyValue(propertyName, propertyValue)));
                return;
            }
            if (propertyName == _PSTEXT_PROPERTY_NAME)
            {
                Text = Convert.ToString(propertyValue);
            }
        }

        public object GetPropertyValue(string propertyName)
        {
            return propertyName == _PSTEXT_PROPERTY_NAME ? Text : null;
        }
    }
}
