using System;
using GUILibraryInterfaces.Common.PropertyModel;

namespace GUILibrary.Controls.Syncfusion
{
    /// <summary>
    /// Parameter Studio grouping grid: Syncfusion's grouping grid whose displayed text can be linked to a
    /// parameters manager attribute (PSText).
    /// </summary>
    public class PSGridGrouping : global::Syncfusion.Windows.Forms.Grid.Grouping.GridGroupingControl
    {
        public PSGridGrouping()
        {
            PSText = new PropertyModel(0);
        }

        public PropertyModel PSText { get; private set; }

        public Type PropertyObjectType { get; set; }
    }
}
