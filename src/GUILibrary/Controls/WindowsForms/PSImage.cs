using System;
using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// Parameter Studio image: a picture whose bitmap file path and tooltip can be linked to parameters manager
    /// attributes (PSImageFilePath, PSTooltipText), drawn with the given layout.
    /// </summary>
    public class PSImage : Panel
    {
        public PSImage()
        {
            PSImageFilePath = new PropertyModel(0);
            PSTooltipText = new PropertyModel(1);
        }

        public PropertyModel PSImageFilePath { get; private set; }

        public PropertyModel PSTooltipText { get; private set; }

        public Type PropertyObjectType { get; set; }

        public ImageLayout ImageLayout
        {
            get { return BackgroundImageLayout; }
            set { BackgroundImageLayout = value; }
        }
    }
}
