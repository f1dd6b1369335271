// Plain stand-in for Syncfusion's grouping grid descriptors and styles (Syncfusion.Grid.Grouping.Windows): paid
// licence, not served here. A table descriptor names the columns shown, their order, the relations to child
// tables, the appearance of each kind of cell and the table's options.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid;

namespace Syncfusion.Windows.Forms.Grid.Grouping
{
    public enum GridTableCellType
    {
        EmptyCell, TopLeftHeaderCell, CaptionCell, ColumnHeaderCell, RecordRowHeaderCell, RecordFieldCell,
        AlternateRecordFieldCell, IndentCell, RecordField = RecordFieldCell, RecordFieldCaption = ColumnHeaderCell
    }
    public enum GridQueryAllowDragColumnReason { HitTest, MouseDown, MouseMove, MouseUp }

    public class GridTableCellStyleInfoIdentity
    {
        public GridTableCellStyleInfoIdentity(GridTableControl tableControl, int rowIndex, int colIndex, Element displayElement, GridColumnDescriptor column, GridTableCellType cellType)
        { TableControl = tableControl; RowIndex = rowIndex; ColIndex = colIndex; DisplayElement = displayElement; Column = column; TableCellType = cellType; }
        public GridTableControl TableControl { get; }
        public int RowIndex { get; }
        public int ColIndex { get; }
        public Element DisplayElement { get; }
        public GridColumnDescriptor Column { get; }
        public GridTableCellType TableCellType { get; }
        public GridTableDescriptor TableDescriptor => DisplayElement?.ParentTableDescriptor as GridTableDescriptor;
    }

    public class GridTableCellStyleInfo : GridStyleInfo
    {
        public GridTableCellStyleInfoIdentity TableCellIdentity { get; set; }
    }

    /// <summary>Base styles of each kind of cell.</summary>
    public class GridAppearance
    {
        public GridTableCellStyleInfo AnyCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo AnyRecordFieldCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo AlternateRecordFieldCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo ColumnHeaderCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo RecordRowHeaderCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo CaptionCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo GroupHeaderSectionCell { get; } = new GridTableCellStyleInfo();
        public GridTableCellStyleInfo GroupFooterSectionCell { get; } = new GridTableCellStyleInfo();

        /// <summary>The base style of a cell kind (without AnyCell).</summary>
        internal GridTableCellStyleInfo For(GridTableCellType type)
        {
            switch (type)
            {
                case GridTableCellType.RecordFieldCell: return AnyRecordFieldCell;
                case GridTableCellType.AlternateRecordFieldCell: return AlternateRecordFieldCell;
                case GridTableCellType.ColumnHeaderCell: return ColumnHeaderCell;
                case GridTableCellType.RecordRowHeaderCell: return RecordRowHeaderCell;
                case GridTableCellType.CaptionCell: return CaptionCell;
                default: return null;
            }
        }
    }

    public class GridGroupOptionsStyleInfo
    {
        public bool ShowCaption { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowGroupHeader { get; set; }
        public bool ShowGroupFooter { get; set; }
        public bool ShowAddNewRecordBeforeDetails { get; set; }
    }

    public class GridTableOptionsStyleInfo
    {
        public bool AllowSortColumns { get; set; } = true;
        public int ColumnHeaderRowHeight { get; set; } = 22;
        public int RecordRowHeight { get; set; } = 22;
        public int RowHeaderWidth { get; set; } = 16;
        public bool ShowRowHeader { get; set; } = true;
        public bool ShowTableIndent { get; set; } = true;
        public int IndentWidth { get; set; } = 16;
        public GridBorder GridLineBorder { get; set; } = new GridBorder(GridBorderStyle.Solid, SystemColors.ControlLight, GridBorderWeight.Thin);
        public GridVisualStyles GridVisualStyles { get; set; }
        public SelectionMode ListBoxSelectionMode { get; set; } = SelectionMode.One;
    }

    public class GridColumnDescriptor : INamedDescriptor
    {
        private string headerText, mappingName;
        public GridColumnDescriptor() { }
        public GridColumnDescriptor(string name) { Name = name; }
        public GridColumnDescriptor(string name, string mappingName, string headerText, bool readOnly, int width)
        { Name = name; MappingName = mappingName; HeaderText = headerText; ReadOnly = readOnly; Width = width; }
        public string Name { get; set; }
        /// <summary>The field of the record this column shows (its name when not set).</summary>
        public string MappingName { get => mappingName ?? Name; set => mappingName = value; }
        public string HeaderText { get => headerText ?? Name; set => headerText = value; }
        public bool ReadOnly { get; set; }
        public int Width { get; set; } = 100;
        public GridAppearance Appearance { get; } = new GridAppearance();
        public override string ToString() => Name;
    }

    public class GridColumnDescriptorCollection : NamedDescriptorCollection<GridColumnDescriptor>
    {
        public GridColumnDescriptor Add(string name) { var c = new GridColumnDescriptor(name); Add(c); return c; }
    }

    public class GridVisibleColumnDescriptor : INamedDescriptor
    {
        public GridVisibleColumnDescriptor(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => Name;
    }

    public class GridVisibleColumnDescriptorCollection : NamedDescriptorCollection<GridVisibleColumnDescriptor>
    {
        public int Add(string name) => Add(new GridVisibleColumnDescriptor(name));
        public void Insert(int index, string name) => Insert(index, new GridVisibleColumnDescriptor(name));
        public int IndexOf(GridColumnDescriptor column) => column == null ? -1 : IndexOf(column.Name);
        public void InitializeFrom(GridVisibleColumnDescriptorCollection other)
        {
            items.Clear();
            if (other != null) items.AddRange(other.Items);
            OnChanged();
        }
    }

    /// <summary>A relation from the records of a table to the records of a child table (its nested table).</summary>
    public class GridRelationDescriptor : INamedDescriptor
    {
        public GridRelationDescriptor() : this(null) { }
        public GridRelationDescriptor(string name) { Name = name; ChildTableDescriptor = new GridTableDescriptor { RelationOwner = this }; }
        public string Name { get; set; }
        /// <summary>Name of the list in the engine's source list set that holds the child records.</summary>
        public string ChildTableName { get; set; }
        public RelationKind RelationKind { get; set; } = RelationKind.RelatedMasterDetails;
        public RelationKeyDescriptorCollection RelationKeys { get; } = new RelationKeyDescriptorCollection();
        public GridTableDescriptor ChildTableDescriptor { get; }
        internal GridTableDescriptor ParentTableDescriptor { get; set; }
    }

    public class GridRelationDescriptorCollection : NamedDescriptorCollection<GridRelationDescriptor>
    {
        private readonly GridTableDescriptor owner;
        public GridRelationDescriptorCollection(GridTableDescriptor owner) { this.owner = owner; }
        public new int Add(GridRelationDescriptor relation)
        {
            relation.ParentTableDescriptor = owner;
            relation.ChildTableDescriptor.Changed += owner.OnChanged;
            return base.Add(relation);
        }
    }

    public class GridEngine
    {
        public GridEngine() { TableDescriptor = new GridTableDescriptor { Engine = this }; }
        public SourceListSetEntryCollection SourceListSet { get; } = new SourceListSetEntryCollection();
        public GridTableDescriptor TableDescriptor { get; }
        /// <summary>The list the top-level table shows.</summary>
        public object DataSource { get; internal set; }
    }

    public class GridTableDescriptor : TableDescriptor
    {
        private GridEngine engine;
        private string name;

        public GridTableDescriptor()
        {
            Relations = new GridRelationDescriptorCollection(this);
            Columns.Changed += OnChanged; VisibleColumns.Changed += OnChanged; Relations.Changed += OnChanged;
        }

        internal GridRelationDescriptor RelationOwner { get; set; }
        public override string Name
        {
            get => name ?? RelationOwner?.ChildTableName ?? (SourceList as DataTable)?.TableName ?? (SourceList as DataView)?.Table?.TableName;
            set => name = value;
        }
        public GridEngine Engine { get => engine ?? RelationOwner?.ParentTableDescriptor?.Engine; set => engine = value; }
        public GridColumnDescriptorCollection Columns { get; } = new GridColumnDescriptorCollection();
        public GridVisibleColumnDescriptorCollection VisibleColumns { get; } = new GridVisibleColumnDescriptorCollection();
        public GridRelationDescriptorCollection Relations { get; }
        public GridAppearance Appearance { get; } = new GridAppearance();
        public GridTableOptionsStyleInfo TableOptions { get; } = new GridTableOptionsStyleInfo();
        public GridGroupOptionsStyleInfo TopLevelGroupOptions { get; } = new GridGroupOptionsStyleInfo();
        public GridGroupOptionsStyleInfo ChildGroupOptions { get; } = new GridGroupOptionsStyleInfo();
        /// <summary>The last frozen column (kept as set; the stand-in scrolls all columns alike).</summary>
        public string FrozenColumn { get; set; }

        internal override object SourceList
            => RelationOwner == null ? Engine?.DataSource : RelationOwner.ChildTableName == null ? null : Engine?.SourceListSet[RelationOwner.ChildTableName];

        /// <summary>
        /// Relations without a key pair are skipped, a relation with several key pairs is joined on
        /// its first pair alone, and RelationKind is not read at all in this stub; Syncfusion's
        /// engine matches on every key pair and handles each relation kind in its own way.
        /// </summary>
        internal override IEnumerable<(TableDescriptor child, string parentKey, string childKey)> ChildRelations
        {
            get
            {
                foreach (GridRelationDescriptor r in Relations)
                    if (r.RelationKeys.Count > 0)
                        yield return (r.ChildTableDescriptor, r.RelationKeys[0].ParentKey, r.RelationKeys[0].ChildKey);
            }
        }

        /// <summary>The columns shown, in order (all fields of the list when none are named).</summary>
        internal List<GridColumnDescriptor> ShownColumns()
        {
            if (Columns.Count == 0)
            {
                // In this stub only a DataTable or DataView source yields columns; any other list
                // leaves Columns empty and nothing is shown. Syncfusion builds the columns from
                // the properties of the records of any bound list.
                DataTable dt = SourceList as DataTable ?? (SourceList as DataView)?.Table;
                if (dt != null) foreach (DataColumn c in dt.Columns) Columns.AddQuiet(new GridColumnDescriptor(c.ColumnName));
            }
            IEnumerable<string> names = VisibleColumns.Count > 0 ? VisibleColumns.Items.Select(v => v.Name) : Columns.Items.Select(c => c.Name);
            return names.Select(n => Columns[n] ?? new GridColumnDescriptor(n)).ToList();
        }
    }
}
