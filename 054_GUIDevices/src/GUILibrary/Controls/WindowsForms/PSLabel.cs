using System;
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio label: a label whose text can be linked to a parameters manager attribute (PSText).
    /// </summary>
    public class PSLabel : Label
    {
        public PSLabel()
        {
            PSText = new PropertyModel(0);
        }

        public PropertyModel PSText { get; private set; }

        public Type PropertyObjectType { get; set; }
    }
}
