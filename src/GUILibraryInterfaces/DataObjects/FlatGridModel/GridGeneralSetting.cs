/*
 * Holds the grid-wide look and behaviour that a flat grid panel receives inside FlatGridSetting:
 * default, alternate and selection colours, the fonts of the cells and the column headers, the
 * selection mode and multiple selection, the read-only state, row headers, and whether the grid
 * handles the Enter and Delete keys and the context menu.
 */
using System;

namespace GUILibraryInterfaces.DataObjects.FlatGridModel
{
    /// <summary>
    /// Look and behaviour of the whole flat grid (colours are colour names).
    /// </summary>
    [Serializable]
    public class GridGeneralSetting
    {
        public string DefaultBackColor { get; set; }

        public string DefaultForeColor { get; set; }

        public string AlternateBackColor { get; set; }

        public string DefaultSelectionBackColor { get; set; }

        public string DefaultSelectionForeColor { get; set; }

        public string DefaultFontFamily { get; set; }

        public float DefaultFontSize { get; set; }

        public string ColHeaderBackColor { get; set; }

        public string ColHeaderForeColor { get; set; }

        public string ColHeaderFontFamily { get; set; }

        public float ColHeaderFontSize { get; set; }

        /// <summary>
        /// FontStyle is a flag enum, so header styles combine, for example Bold | Italic.
        /// </summary>
        public System.Drawing.FontStyle ColHeaderFontStyle { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public bool MultiSelection { get; set; }

        public bool ReadOnly { get; set; }

        public bool RowHeadersVisible { get; set; }

        public bool HandleEnterKey { get; set; }

        public bool HandleDeleteKey { get; set; }

        public DeleteActions DeleteAction { get; set; }

        public bool HandleContextMenu { get; set; }
    }
}
