// Plain stand-in for Syncfusion's grouping engine (Syncfusion.Grouping.Base): paid licence, not served here.
// A table of records read from a list (DataTable, DataView or IList), filtered by its record filters, sorted by
// its sorted columns, with nested tables of related records (master-details relations), as the product calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace Syncfusion.Grouping
{
    public enum FilterCompareOperator { Equals, NotEquals, LessThan, LessThanOrEqualTo, GreaterThan, GreaterThanOrEqualTo, Like, Match }
    public enum RelationKind { ForeignKeyReference, RelatedMasterDetails, UniformChildList, ListItemReference }

    /// <summary>A descriptor known by its name.</summary>
    public interface INamedDescriptor { string Name { get; } }

    /// <summary>An ordered collection of descriptors reached by index or by name.</summary>
    public class NamedDescriptorCollection<T> : IEnumerable where T : class, INamedDescriptor
    {
        protected readonly List<T> items = new List<T>();
        internal event EventHandler Changed;
        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public int Count => items.Count;
        public T this[int index] => items[index];
        public T this[string name] => items.FirstOrDefault(d => d.Name == name);
        public int Add(T item) { items.Add(item); OnChanged(); return items.Count - 1; }
        internal void AddQuiet(T item) => items.Add(item);
        public void Insert(int index, T item) { items.Insert(index, item); OnChanged(); }
        public bool Contains(string name) => IndexOf(name) >= 0;
        public bool Contains(T item) => items.Contains(item);
        public int IndexOf(string name) => items.FindIndex(d => d.Name == name);
        public int IndexOf(T item) => items.IndexOf(item);
        public void Remove(string name) { int i = IndexOf(name); if (i >= 0) { items.RemoveAt(i); OnChanged(); } }
        public void Remove(T item) { if (items.Remove(item)) OnChanged(); }
        public void RemoveAt(int index) { items.RemoveAt(index); OnChanged(); }
        public void Clear() { items.Clear(); OnChanged(); }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        internal IEnumerable<T> Items => items;
    }

    public class SourceListDescriptor : INamedDescriptor
    {
        public virtual string Name { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>Describes how a table shows its list: which records pass (filters) and in which order (sort).</summary>
    public class TableDescriptor : SourceListDescriptor
    {
        private SortColumnDescriptorCollection sortedColumns = new SortColumnDescriptorCollection();
        private RecordFilterDescriptorCollection recordFilters = new RecordFilterDescriptorCollection();
        internal event EventHandler Changed;

        public TableDescriptor() { Hook(); }

        internal void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);
        private void Hook() { sortedColumns.Changed += OnChanged; recordFilters.Changed += OnChanged; }

        public SortColumnDescriptorCollection SortedColumns
        {
            get => sortedColumns;
            set { sortedColumns.Changed -= OnChanged; sortedColumns.InitializeFrom(value); sortedColumns.Changed += OnChanged; OnChanged(this, EventArgs.Empty); }
        }
        public RecordFilterDescriptorCollection RecordFilters
        {
            get => recordFilters;
            set { recordFilters.Changed -= OnChanged; recordFilters.InitializeFrom(value); recordFilters.Changed += OnChanged; OnChanged(this, EventArgs.Empty); }
        }
        /// <summary>The descriptors of the nested tables of each record (none here; the grid descriptor adds its relations).</summary>
        internal virtual IEnumerable<(TableDescriptor child, string parentKey, string childKey)> ChildRelations { get { yield break; } }
        /// <summary>The list a table of this descriptor reads.</summary>
        internal virtual object SourceList => null;
    }

    public class SortColumnDescriptor : INamedDescriptor
    {
        public SortColumnDescriptor(string name) : this(name, ListSortDirection.Ascending) { }
        public SortColumnDescriptor(string name, ListSortDirection sortDirection) { Name = name; SortDirection = sortDirection; }
        public string Name { get; set; }
        public ListSortDirection SortDirection { get; set; }
        /// <summary>Compares two field values; the default compares them as they are (strings ordinally by culture).</summary>
        public IComparer Comparer { get; set; }
        public SortColumnDescriptor Clone() => new SortColumnDescriptor(Name, SortDirection) { Comparer = Comparer };
        public override string ToString() => Name + " " + SortDirection;
    }

    public class SortColumnDescriptorCollection : NamedDescriptorCollection<SortColumnDescriptor>
    {
        public int Add(string name) => Add(new SortColumnDescriptor(name));
        public int Add(string name, ListSortDirection sortDirection) => Add(new SortColumnDescriptor(name, sortDirection));
        public void InitializeFrom(SortColumnDescriptorCollection other)
        {
            items.Clear();
            if (other != null) items.AddRange(other.items.Select(s => s.Clone()));
            OnChanged();
        }
    }

    public class FilterCondition
    {
        public FilterCondition(FilterCompareOperator compareOperator, object compareValue)
        { CompareOperator = compareOperator; CompareValue = compareValue; }
        public FilterCompareOperator CompareOperator { get; set; }
        public object CompareValue { get; set; }
        public string CompareText => Convert.ToString(CompareValue);

        /// <summary>True if the value meets this condition.</summary>
        public bool Matches(object value)
        {
            string text = value == null || value == DBNull.Value ? string.Empty : Convert.ToString(value);
            int cmp;
            if (double.TryParse(text, out double a) && double.TryParse(CompareText, out double b)) cmp = a.CompareTo(b);
            else cmp = string.Compare(text, CompareText, StringComparison.CurrentCulture);
            switch (CompareOperator)
            {
                case FilterCompareOperator.Equals: return cmp == 0;
                case FilterCompareOperator.NotEquals: return cmp != 0;
                case FilterCompareOperator.LessThan: return cmp < 0;
                case FilterCompareOperator.LessThanOrEqualTo: return cmp <= 0;
                case FilterCompareOperator.GreaterThan: return cmp > 0;
                case FilterCompareOperator.GreaterThanOrEqualTo: return cmp >= 0;
                case FilterCompareOperator.Like:
                    return System.Text.RegularExpressions.Regex.IsMatch(text, "^" + System.Text.RegularExpressions.Regex.Escape(CompareText).Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
                default: return System.Text.RegularExpressions.Regex.IsMatch(text, CompareText);
            }
        }
    }

    public class FilterConditionCollection : IEnumerable
    {
        private readonly List<FilterCondition> items = new List<FilterCondition>();
        public int Count => items.Count;
        public FilterCondition this[int index] => items[index];
        public void Add(FilterCondition condition) => items.Add(condition);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Keeps the records whose field <see cref="Name"/> meets all its conditions.</summary>
    public class RecordFilterDescriptor : INamedDescriptor
    {
        public RecordFilterDescriptor(string name) { Name = name; }
        public RecordFilterDescriptor(string name, params FilterCondition[] conditions) : this(name)
        { foreach (var c in conditions) Conditions.Add(c); }
        public RecordFilterDescriptor(string name, FilterCompareOperator compareOperator, object compareValue)
            : this(name, new FilterCondition(compareOperator, compareValue)) { }
        public string Name { get; set; }
        public FilterConditionCollection Conditions { get; } = new FilterConditionCollection();
        public bool Matches(Record record)
        {
            object value = record.GetValue(Name);
            foreach (FilterCondition c in Conditions) if (!c.Matches(value)) return false;
            return true;
        }
    }

    public class RecordFilterDescriptorCollection : NamedDescriptorCollection<RecordFilterDescriptor>
    {
        /// <summary>Adds a filter on a field; several filters on one field all apply.</summary>
        public int Add(string name, FilterCompareOperator compareOperator, object compareValue)
            => Add(new RecordFilterDescriptor(name, compareOperator, compareValue));
        public void InitializeFrom(RecordFilterDescriptorCollection other)
        {
            items.Clear();
            if (other != null) items.AddRange(other.items);
            OnChanged();
        }
        internal bool Matches(Record record) => items.All(f => f.Matches(record));
    }

    public class RelationKeyDescriptor
    {
        public RelationKeyDescriptor(string parentKey, string childKey) { ParentKey = parentKey; ChildKey = childKey; }
        public string ParentKey { get; }
        public string ChildKey { get; }
    }

    public class RelationKeyDescriptorCollection : IEnumerable
    {
        private readonly List<RelationKeyDescriptor> items = new List<RelationKeyDescriptor>();
        public int Count => items.Count;
        public RelationKeyDescriptor this[int index] => items[index];
        /// <summary>Relates the parent table's field to the child table's field.</summary>
        public void Add(string parentKey, string childKey) => items.Add(new RelationKeyDescriptor(parentKey, childKey));
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The named lists that child tables read.</summary>
    public class SourceListSetEntryCollection : IEnumerable
    {
        private readonly Dictionary<string, object> lists = new Dictionary<string, object>();
        internal event EventHandler Changed;
        public void Add(string name, object list) { lists[name] = list; Changed?.Invoke(this, EventArgs.Empty); }
        public void Clear() { lists.Clear(); Changed?.Invoke(this, EventArgs.Empty); }
        public bool Contains(string name) => lists.ContainsKey(name);
        public object this[string name] => lists.TryGetValue(name, out object l) ? l : null;
        public int Count => lists.Count;
        internal IEnumerable<object> Lists => lists.Values;
        public IEnumerator GetEnumerator() => lists.GetEnumerator();
    }

    /// <summary>One element of a table: a record, a row of a record, a header or a caption.</summary>
    public class Element
    {
        public Element(Table parentTable, TableDescriptor descriptor) { ParentTable = parentTable; ParentTableDescriptor = descriptor; }
        public Table ParentTable { get; }
        public TableDescriptor ParentTableDescriptor { get; }
        /// <summary>Kind of element: "Caption", "ColumnHeader", "Record".</summary>
        public virtual string Kind => "Caption";
        public virtual Record ParentRecord => null;
        /// <summary>The nesting depth (0 for the top-level table).</summary>
        public int Level { get; internal set; }

        public static Record GetRecord(Element element) => element as Record ?? element?.ParentRecord;
        public Record GetRecord() => GetRecord(this);
        public static bool IsRecord(Element element) => GetRecord(element) != null;
    }

    /// <summary>The row of column headers of a table.</summary>
    public class ColumnHeaderRow : Element
    {
        public ColumnHeaderRow(Table parentTable, TableDescriptor descriptor) : base(parentTable, descriptor) { }
        public override string Kind => "ColumnHeader";
    }

    /// <summary>The caption row of a table, showing its name and record count.</summary>
    public class CaptionRow : Element
    {
        public CaptionRow(Table parentTable, TableDescriptor descriptor, int count) : base(parentTable, descriptor) { Count = count; }
        public int Count { get; }
        public override string ToString() => ParentTableDescriptor?.Name + " - " + Count + " Items";
    }

    /// <summary>A record: one item of the list, with the nested tables of its related records.</summary>
    public class Record : Element
    {
        private bool expanded;
        private List<NestedTable> nestedTables;

        public Record(Table parentTable, TableDescriptor descriptor, object data) : base(parentTable, descriptor) { Data = data; }

        /// <summary>The item of the list: a DataRow, DataRowView or object.</summary>
        public object Data { get; }
        public override string Kind => "Record";
        public override Record ParentRecord => this;

        public object[] PrimaryKeys
        {
            get
            {
                DataRow row = Data as DataRow ?? (Data as DataRowView)?.Row;
                if (row != null) return row.Table.PrimaryKey.Select(c => row[c]).ToArray();
                return new object[0];
            }
        }

        /// <summary>The value of a field of this record (null if it has no such field).</summary>
        public object GetValue(string field)
        {
            DataRow row = Data as DataRow ?? (Data as DataRowView)?.Row;
            if (row != null) return row.Table.Columns.Contains(field) && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached ? row[field] : null;
            PropertyDescriptor p = Data == null ? null : TypeDescriptor.GetProperties(Data)[field];
            return p?.GetValue(Data);
        }

        /// <summary>Writes a field of this record (what an edited cell saves).</summary>
        public void SetValue(string field, object value)
        {
            DataRow row = Data as DataRow ?? (Data as DataRowView)?.Row;
            if (row != null) { row[field] = value ?? DBNull.Value; return; }
            PropertyDescriptor p = Data == null ? null : TypeDescriptor.GetProperties(Data)[field];
            if (p != null && !p.IsReadOnly) p.SetValue(Data, value != null && !p.PropertyType.IsInstanceOfType(value) ? Convert.ChangeType(value, p.PropertyType) : value);
        }

        public bool IsExpanded
        {
            get => expanded;
            set { if (expanded != value) { expanded = value; ParentTable?.Root.Invalidate(); } }
        }

        /// <summary>Expands or collapses this record; with <paramref name="recurse"/>, the records of its nested tables too.</summary>
        public void SetExpanded(bool expand, bool recurse, bool includeNestedTables)
        {
            expanded = expand;
            if (recurse || includeNestedTables)
                foreach (NestedTable t in NestedTables)
                    foreach (Record r in t.Records) r.SetExpanded(expand, recurse, includeNestedTables);
            ParentTable?.Root.Invalidate();
        }

        public bool HasNestedTables => ParentTableDescriptor.ChildRelations.Any();

        public IList<NestedTable> NestedTables
        {
            get
            {
                if (nestedTables == null)
                {
                    nestedTables = new List<NestedTable>();
                    foreach (var rel in ParentTableDescriptor.ChildRelations)
                    {
                        object key = GetValue(rel.parentKey);
                        var child = ParentTable.CreateChildTable(rel.child, this);
                        child.KeyFilter = r => Equals(Convert.ToString(r.GetValue(rel.childKey)), Convert.ToString(key));
                        nestedTables.Add(new NestedTable(ParentTable, ParentTableDescriptor, this, child));
                    }
                }
                return nestedTables;
            }
        }

        /// <summary>The lists changed: the nested tables read their records again (keeping their records' expansion).</summary>
        internal void ResetNestedTables()
        {
            if (nestedTables != null) foreach (NestedTable t in nestedTables) t.ChildTable.ForgetRecords();
        }
    }

    /// <summary>The table of a record's related records.</summary>
    public class NestedTable : Element
    {
        public NestedTable(Table parentTable, TableDescriptor descriptor, Record parentRecord, Table childTable) : base(parentTable, descriptor)
        { parent = parentRecord; ChildTable = childTable; }
        private readonly Record parent;
        public override Record ParentRecord => parent;
        public override string Kind => "NestedTable";
        public Table ChildTable { get; }
        public RecordsInTableCollection Records => ChildTable.Records;
    }

    public class RecordsInTableCollection : IEnumerable
    {
        private readonly Func<List<Record>> list;
        internal RecordsInTableCollection(Func<List<Record>> list) { this.list = list; }
        public int Count => list().Count;
        public Record this[int index] => list()[index];
        public int IndexOf(Record record) => list().IndexOf(record);
        public bool Contains(Record record) => list().Contains(record);
        public IEnumerator GetEnumerator() => list().GetEnumerator();
    }

    public class DisplayElementsInTableCollection : IEnumerable
    {
        private readonly Func<List<Element>> list;
        internal DisplayElementsInTableCollection(Func<List<Element>> list) { this.list = list; }
        public int Count => list().Count;
        public Element this[int index] { get { var l = list(); return index >= 0 && index < l.Count ? l[index] : null; } }
        public int IndexOf(Element element) => list().IndexOf(element);
        public IEnumerator GetEnumerator() => list().GetEnumerator();
    }

    /// <summary>
    /// A table built from its descriptor's list: the records that pass the filters (and, for a nested table, that
    /// belong to the parent record), in sorted order. The display elements are the rows shown: caption, column
    /// headers, records and, below each expanded record, its nested tables.
    /// </summary>
    public class Table
    {
        private List<Record> records;
        private List<Element> displayElements;
        private readonly Dictionary<object, Record> recordsByItem = new Dictionary<object, Record>();

        public Table(TableDescriptor descriptor, Table parent = null)
        {
            TableDescriptor = descriptor;
            ParentTable = parent;
            Records = new RecordsInTableCollection(GetRecords);
            DisplayElements = new DisplayElementsInTableCollection(GetDisplayElements);
            Elements = DisplayElements;
        }

        public TableDescriptor TableDescriptor { get; }
        public Table ParentTable { get; }
        public Table Root => ParentTable == null ? this : ParentTable.Root;
        internal Func<Record, bool> KeyFilter { get; set; }
        public RecordsInTableCollection Records { get; }
        public DisplayElementsInTableCollection DisplayElements { get; }
        public DisplayElementsInTableCollection Elements { get; }
        public Element CurrentElement { get; set; }

        /// <summary>Raised when the rows shown change (records rebuilt, expanded or collapsed).</summary>
        public event EventHandler DisplayElementsChanged;

        /// <summary>Shows the caption row and the column headers of this table.</summary>
        protected internal virtual bool ShowCaption => false;
        protected internal virtual bool ShowColumnHeaders => true;

        protected virtual Record CreateRecord(object item) => new Record(this, TableDescriptor, item);
        protected virtual Element CreateRecordRow(Record record) => record;
        protected internal virtual Table CreateChildTable(TableDescriptor descriptor, Record parentRecord) => new Table(descriptor, this);

        /// <summary>Forgets the records (the list, filters or sort changed); they are read again when next used
        /// (the same item keeps its record, so its expansion stays).</summary>
        public void Reset()
        {
            records = null;
            Invalidate();
        }

        internal void ForgetRecords() => records = null;

        internal void Invalidate()
        {
            Root.displayElements = null;
            Root.DisplayElementsChanged?.Invoke(this, EventArgs.Empty);
        }

        private List<Record> GetRecords()
        {
            if (records != null) return records;
            var all = new List<Record>();
            foreach (object item in Items(TableDescriptor.SourceList))
            {
                if (!recordsByItem.TryGetValue(item, out Record r)) recordsByItem[item] = r = CreateRecord(item);
                else r.ResetNestedTables();
                if ((KeyFilter == null || KeyFilter(r)) && TableDescriptor.RecordFilters.Matches(r)) all.Add(r);
            }
            var sorts = TableDescriptor.SortedColumns.Items.ToList();
            if (sorts.Count > 0)
                all = all.Select((r, i) => (r, i)).OrderBy(x => x, Comparer<(Record r, int i)>.Create((x, y) =>
                {
                    foreach (var s in sorts)
                    {
                        object a = x.r.GetValue(s.Name), b = y.r.GetValue(s.Name);
                        int c = s.Comparer != null ? s.Comparer.Compare(a, b) : CompareValues(a, b);
                        if (c != 0) return s.SortDirection == ListSortDirection.Descending ? -c : c;
                    }
                    return x.i.CompareTo(y.i);
                })).Select(x => x.r).ToList();
            return records = all;
        }

        private static int CompareValues(object a, object b)
        {
            if (a == DBNull.Value) a = null;
            if (b == DBNull.Value) b = null;
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCulture);
            return a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        private static IEnumerable Items(object list)
        {
            switch (list)
            {
                case null: return new object[0];
                case DataSet ds: return ds.Tables.Count > 0 ? Items(ds.Tables[0]) : new object[0];
                case DataTable dt: return dt.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
                case DataView dv: return dv.Cast<DataRowView>().Select(v => v.Row).ToList();
                case IListSource ls: return Items(ls.GetList());
                case IEnumerable e: return e.Cast<object>().ToList();
                default: return new object[0];
            }
        }

        private List<Element> GetDisplayElements()
        {
            if (ParentTable != null) return ParentTable.GetDisplayElements();
            if (displayElements == null)
            {
                displayElements = new List<Element>();
                AddDisplayElements(displayElements, 0, true);
            }
            return displayElements;
        }

        private void AddDisplayElements(List<Element> list, int level, bool top)
        {
            if (top || ShowCaption) list.Add(new CaptionRow(this, TableDescriptor, GetRecords().Count) { Level = level });
            if (ShowColumnHeaders) list.Add(new ColumnHeaderRow(this, TableDescriptor) { Level = level });
            foreach (Record r in GetRecords())
            {
                Element row = CreateRecordRow(r);
                row.Level = level;
                list.Add(row);
                if (r.IsExpanded)
                    foreach (NestedTable t in r.NestedTables) t.ChildTable.AddDisplayElements(list, level + 1, false);
            }
        }

        public void ExpandAllRecords() => SetAllExpanded(true);
        public void CollapseAllRecords() => SetAllExpanded(false);

        private void SetAllExpanded(bool expand)
        {
            foreach (Record r in GetRecords())
            {
                r.SetExpanded(expand, false, false);
                if (r.HasNestedTables) foreach (NestedTable t in r.NestedTables) t.ChildTable.SetAllExpanded(expand);
            }
            Invalidate();
        }
    }
}
