using System;
using System.Windows.Forms;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// A column of the flat grid, bound to the data column named by its label.
    /// </summary>
    [Serializable]
    public class ColumnSetting
    {
        public string Label { get; set; }

        public int ColIndex { get; set; }

        public ColumnDisplayType ColumnDisplayType { get; set; }

        public bool Visible { get; set; }

        public bool ReadOnly { get; set; }

        public bool Mutable { get; set; }

        public bool IsSortable { get; set; }

        public DataGridViewTriState Resizeable { get; set; }

        public DataGridViewAutoSizeColumnMode AutoSizeMode { get; set; }

        public float FillWeight { get; set; }
    }
}
