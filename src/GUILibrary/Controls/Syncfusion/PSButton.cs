using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio button: Syncfusion's button whose bitmap, enabled state, label, tooltip and visibility
    /// can be linked to parameters manager attributes, and whose click runs the service named in EVTClick.
    /// </summary>
    public class PSButton : global::Syncfusion.Windows.Forms.ButtonAdv
    {
        public PSButton()
        {
            EVTClick = new ActionProperty();
            PSBitmap = new PropertyModel(0);
            PSEnabled = new PropertyModel(1);
            PSLabel = new PropertyModel(2);
            PSToolTip = new PropertyModel(3);
            PSVisible = new PropertyModel(4);
        }

        public ActionProperty EVTClick { get; private set; }

        public PropertyModel PSBitmap { get; private set; }

        public PropertyModel PSEnabled { get; private set; }

        public PropertyModel PSLabel { get; private set; }

        public PropertyModel PSToolTip { get; private set; }

        public PropertyModel PSVisible { get; private set; }
    }
}
