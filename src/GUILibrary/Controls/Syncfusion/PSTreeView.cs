using System;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio tree view: Syncfusion's tree view whose displayed text can be linked to a
    /// parameters manager attribute (PSText).
    /// </summary>
    public class PSTreeView : global::Syncfusion.Windows.Forms.Tools.TreeViewAdv
    {
        public PSTreeView()
        {
            PSText = new PropertyModel(0);
        }

        public PropertyModel PSText { get; private set; }
    }
}
