using System;
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio text box: a text box whose text can be linked to a parameters manager attribute (PSText).
    /// </summary>
    public class PSTextBox : TextBox
    {
        public PSTextBox()
        {
            PSText = new PropertyModel(0);
        }

        public PropertyModel PSText { get; private set; }

        public Type PropertyObjectType { get; set; }
    }
}
