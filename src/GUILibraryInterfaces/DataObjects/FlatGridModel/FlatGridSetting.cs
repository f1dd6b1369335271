using System;
using System.Collections.Generic;
using System.Data;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// Settings and data of a flat grid panel, as its business presenter sends them to the panel.
    /// </summary>
    [Serializable]
    public class FlatGridSetting
    {
        public GridGeneralSetting GeneralSetting { get; set; }

        public IList<ColumnSetting> ColumnsSettings { get; set; }

        public IList<IMenuItem> ContextMenuSettings { get; set; }

        public RowFilter Filter { get; set; }

        public DataTable GridData { get; set; }
    }
}
