// Stand-in for the maker's grid control (Welririx.UI.Web.Controls): columns, rows either given by
// the code (AddData, AddRow/SetCellData) or read from the CompList collection its Bind names, and
// the posted GridState (selected rows with their cells, deleted row keys). A row the user deleted
// stays off the grid until the code gives or refreshes its rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
    public class GridColumn : WelririxControl
    {
        public GridColumn() { }

        public GridColumn(string id, string displayName)
        {
            ID = id;
            DisplayName = displayName;
        }

        public GridColumn(string id, string displayName, string bind) : this(id, displayName)
        {
            Bind = bind;
        }

        public string DisplayName { get; set; }
        public string Zoom { get; set; }
        public string ZoomColumn { get; set; }
        public bool HideAlways { get; set; }
    }

    public class GridColumnCollection : IEnumerable
    {
        readonly List<GridColumn> items = new List<GridColumn>();

        public void Add(GridColumn column) { items.Add(column); }
        public int Count { get { return items.Count; } }
        public GridColumn this[int index] { get { return index >= 0 && index < items.Count ? items[index] : null; } }

        public GridColumn this[string id]
        {
            get { return items.FirstOrDefault(c => string.Equals(c.ID, id, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
        internal List<GridColumn> List { get { return items; } }
    }

    /// <summary>One row of a grid: its values by column id (or data column name).</summary>
    internal class GridRowData
    {
        public string RowId;

        /// <summary>A lookup row that only carries the value the user typed: it answers any column.</summary>
        public bool TypedValue;

        public readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
    }

    public class Grid : WelririxControl
    {
        readonly GridColumnCollection columns = new GridColumnCollection();
        readonly List<GridRowData> rows = new List<GridRowData>();
        readonly List<object> dropped = new List<object>();
        bool hasData;
        int nextRow;
        GridState state;

        public Grid()
        {
            CanAdd = CanEdit = CanDelete = true;
        }

        public string Title { get; set; }
        public bool CanAdd { get; set; }
        public bool CanEdit { get; set; }
        public bool CanDelete { get; set; }
        public string OnRowAddRuleId { get; set; }
        public string OnRowChangeRuleId { get; set; }
        public string OnRowDeleteRuleId { get; set; }
        public string OrderIndexColumn { get; set; }

        /// <summary>The column id (or data column name) whose value is a row's key; else the first column.</summary>
        public string KeyColumn { get; set; }

        /// <summary>Where a Bind name finds its rows when the CompList holds them under another id:
        /// "Bind=CompListId;Bind2=CompListId2" (a view attribute).</summary>
        public string Sources { get; set; }

        public GridColumnCollection Columns { get { return columns; } }

        /// <summary>The business class a search applet's PerformSearch lists in this grid (a view attribute).</summary>
        public string SearchClass { get; set; }

        public GridState State
        {
            get
            {
                if (state == null) state = new GridState(this);
                return state;
            }
        }

        protected override void AddParsedSubObject(object obj)
        {
            GridColumn column = obj as GridColumn;
            if (column != null) columns.Add(column);
            else base.AddParsedSubObject(obj);
        }

        #region rows set by the code
        /// <summary>Shows the table's rows in place of the rows shown so far.</summary>
        public Result AddData(DataTable table)
        {
            return AddData(table, false);
        }

        /// <summary>Shows the table's rows in place of the rows shown so far; columns the grid does
        /// not have are added when it has none (the flag is not used by the stand-in).</summary>
        public Result AddData(DataTable table, bool flag)
        {
            rows.Clear();
            dropped.Clear();
            hasData = true;
            if (table == null) return Result.Success;
            if (columns.Count == 0)
            {
                foreach (DataColumn dc in table.Columns)
                    columns.Add(new GridColumn(dc.ColumnName, dc.ColumnName, dc.ColumnName));
            }
            foreach (DataRow dr in table.Rows)
            {
                if (dr.RowState == DataRowState.Deleted) continue;
                GridRowData row = NewRow();
                foreach (DataColumn dc in table.Columns)
                    row.Values[dc.ColumnName] = dr[dc] is DBNull ? null : dr[dc];
                rows.Add(row);
            }
            return Result.Success;
        }

        /// <summary>Adds an empty row and returns its id.</summary>
        public string AddRow()
        {
            hasData = true;
            GridRowData row = NewRow();
            rows.Add(row);
            return row.RowId;
        }

        public Result SetCellData(string rowId, string columnId, object value)
        {
            GridRowData row = rows.FirstOrDefault(r => r.RowId == rowId);
            if (row == null) return new Result(-1, ResultSeverity.Error, "Grid " + ID + " has no row " + rowId);
            row.Values[columnId] = value;
            return Result.Success;
        }

        /// <summary>Drops the rows given by the code; the grid shows its bound rows again.</summary>
        internal Result ClearData()
        {
            rows.Clear();
            dropped.Clear();
            hasData = false;
            return Result.Success;
        }

        /// <summary>Shows the bound rows again, the rows the user deleted included.</summary>
        internal void Refresh()
        {
            dropped.Clear();
        }

        GridRowData NewRow()
        {
            return new GridRowData { RowId = "r" + (++nextRow) };
        }
        #endregion

        #region rows shown
        /// <summary>The rows shown now: those the code gave, else the bound collection's items; less
        /// the rows the user deleted.</summary>
        internal List<GridRowData> Rows
        {
            get { return (hasData ? rows : BoundRows()).Where(r => !dropped.Contains(KeyOf(r))).ToList(); }
        }

        /// <summary>The user deleted the row with this key (and the rule took it).</summary>
        internal void Drop(object key)
        {
            dropped.Add(key);
        }

        List<GridRowData> BoundRows()
        {
            var list = new List<GridRowData>();
            object source = BoundSource();
            if (source == null) return list;
            IEnumerable items = source is IEnumerable && !(source is string) ? (IEnumerable)source : new object[] { source };
            int i = 0;
            foreach (object item in items)
            {
                var row = new GridRowData { RowId = "b" + (++i) };
                IComponent comp = item as IComponent;
                foreach (GridColumn c in columns.List)
                {
                    if (!string.IsNullOrEmpty(c.Bind))
                        row.Values[c.ID ?? c.Bind] = comp != null ? comp.GetProperty(c.Bind) : null;
                }
                list.Add(row);
            }
            return list;
        }

        /// <summary>The CompList entry the Bind names (through Sources), or a property path under one.</summary>
        object BoundSource()
        {
            if (string.IsNullOrEmpty(Bind)) return null;
            VisualApplet applet = Welririx.UI.Web.Controls.Page.OwnerApplet(this);
            if (applet == null) return null;
            string bind = Bind;
            if (!string.IsNullOrEmpty(Sources))
            {
                foreach (string pair in Sources.Split(';'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), bind, StringComparison.OrdinalIgnoreCase))
                        bind = pair.Substring(eq + 1).Trim();
                }
            }
            object whole = applet.CompList.GetObject(bind);
            if (whole != null) return whole;
            string path;
            IComponent root = applet.CompList.ByBind(bind, out path);
            return root == null ? null : root.GetProperty(path);
        }

        internal object KeyOf(GridRowData row)
        {
            string keyColumn = KeyColumn;
            if (string.IsNullOrEmpty(keyColumn)) keyColumn = columns.Count == 0 ? null : columns[0].ID;
            object v;
            if (keyColumn != null && row.Values.TryGetValue(keyColumn, out v)) return v;
            return row.Values.Count > 0 ? row.Values.Values.First() : row.RowId;
        }
        #endregion

        internal override object GetValue() { return State; }

        internal override void Render(TextWriter w, string indent)
        {
            var shown = columns.List.Where(c => !c.HideAlways).ToList();
            var flags = new List<string>();
            if (!string.IsNullOrEmpty(OnRowAddRuleId) && CanAdd) flags.Add("add: " + OnRowAddRuleId);
            if (!string.IsNullOrEmpty(OnRowDeleteRuleId) && CanDelete) flags.Add("delete: " + OnRowDeleteRuleId);
            w.WriteLine(indent + "Grid " + ID + (string.IsNullOrEmpty(Title) ? "" : " \"" + Title + "\"")
                + (flags.Count > 0 ? " (" + string.Join(", ", flags.ToArray()) + ")" : ""));
            w.WriteLine(indent + "  | # | " + string.Join(" | ", shown.Select(c => string.IsNullOrEmpty(c.DisplayName) ? c.ID : c.DisplayName).ToArray()) + " |");
            List<GridRowData> current = Rows;
            for (int i = 0; i < current.Count; i++)
            {
                var cells = shown.Select(c => { object v; return current[i].Values.TryGetValue(c.ID ?? "", out v) ? Show(v) : ""; });
                bool selected = State.IsSelected(current[i].RowId);
                w.WriteLine(indent + "  | " + (i + 1) + (selected ? "*" : "") + " | " + string.Join(" | ", cells.ToArray()) + " |");
            }
            if (current.Count == 0) w.WriteLine(indent + "  (no rows)");
        }
    }

    /// <summary>What a grid posts: the rows the user selected, the keys of rows he deleted.</summary>
    public class GridState
    {
        readonly Grid grid;
        readonly List<string> selected = new List<string>();
        readonly ArrayList deletedKeys = new ArrayList();

        internal GridState(Grid grid)
        {
            this.grid = grid;
        }

        public class GridCell
        {
            public GridColumn Column { get; internal set; }
            public object Value { get; internal set; }
        }

        public class GridCellCollection : IEnumerable
        {
            internal readonly List<GridCell> Items = new List<GridCell>();

            public int Count { get { return Items.Count; } }
            public GridCell this[int index] { get { return index >= 0 && index < Items.Count ? Items[index] : null; } }

            /// <summary>The cell of the column with this id (or else this bind).</summary>
            public GridCell this[string columnId]
            {
                get
                {
                    return Items.FirstOrDefault(c => string.Equals(c.Column.ID, columnId, StringComparison.OrdinalIgnoreCase))
                        ?? Items.FirstOrDefault(c => string.Equals(c.Column.Bind, columnId, StringComparison.OrdinalIgnoreCase))
                        ?? Fallback(columnId);
                }
            }

            /// <summary>For a row that only carries a typed value: that value answers any column.</summary>
            internal GridCell TypedValue { get; set; }

            GridCell Fallback(string columnId)
            {
                return TypedValue == null ? null : new GridCell { Column = new GridColumn(columnId, columnId, columnId), Value = TypedValue.Value };
            }

            public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        }

        public class GridRow
        {
            readonly GridCellCollection cells = new GridCellCollection();

            public GridCellCollection Cells { get { return cells; } }
        }

        public class GridRowCollection : IEnumerable
        {
            internal readonly List<GridRow> Items = new List<GridRow>();

            public int Count { get { return Items.Count; } }
            public GridRow this[int index] { get { return Items[index]; } }
            public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
        }

        public string Bind { get { return grid.Bind; } }

        /// <summary>The selected rows with every cell (the grid's columns, then other data columns).</summary>
        public GridRowCollection SelectedRows
        {
            get
            {
                var result = new GridRowCollection();
                foreach (GridRowData row in SelectedData()) result.Items.Add(ToGridRow(row));
                return result;
            }
        }

        /// <summary>The key of the first selected row, or null.</summary>
        public object SelectedKey
        {
            get
            {
                GridRowData row = SelectedData().FirstOrDefault();
                return row == null ? null : grid.KeyOf(row);
            }
        }

        /// <summary>The keys of the rows the user deleted in this request.</summary>
        public IList DeletedKeys { get { return deletedKeys; } }

        /// <summary>The selected rows as a table (columns named by column id).</summary>
        public DataView Data
        {
            get
            {
                var table = new DataTable("GridState");
                var names = new List<string>();
                foreach (GridColumn c in grid.Columns.List) if (c.ID != null && !names.Contains(c.ID, StringComparer.OrdinalIgnoreCase)) names.Add(c.ID);
                List<GridRowData> rows = SelectedData();
                foreach (GridRowData r in rows)
                    foreach (string k in r.Values.Keys) if (!names.Contains(k, StringComparer.OrdinalIgnoreCase)) names.Add(k);
                foreach (string n in names) table.Columns.Add(n, typeof(object));
                foreach (GridRowData r in rows)
                {
                    DataRow dr = table.NewRow();
                    foreach (var kv in r.Values) dr[kv.Key] = kv.Value ?? DBNull.Value;
                    table.Rows.Add(dr);
                }
                return new DataView(table);
            }
        }

        public Result AddData(DataTable table) { return grid.AddData(table); }
        public Result AddData(DataTable table, bool flag) { return grid.AddData(table, flag); }
        public Result ClearData() { return grid.ClearData(); }

        /// <summary>Shows the bound rows again as they are now (bound rows are always read afresh).</summary>
        public Result Refresh(bool flag)
        {
            grid.Refresh();
            List<GridRowData> rows = grid.Rows;
            selected.RemoveAll(id => !rows.Any(r => r.RowId == id));
            return Result.Success;
        }

        #region posted by the shell
        internal bool IsSelected(string rowId) { return selected.Contains(rowId); }

        internal void Select(IEnumerable<string> rowIds)
        {
            selected.Clear();
            selected.AddRange(rowIds);
        }

        List<GridRowData> SelectedData()
        {
            List<GridRowData> rows = grid.Rows;
            return selected.Select(id => rows.FirstOrDefault(r => r.RowId == id)).Where(r => r != null).ToList();
        }

        GridRow ToGridRow(GridRowData row)
        {
            var gr = new GridRow();
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (GridColumn c in grid.Columns.List)
            {
                object v;
                row.Values.TryGetValue(c.ID ?? "", out v);
                gr.Cells.Items.Add(new GridCell { Column = c, Value = v });
                if (c.ID != null) done.Add(c.ID);
            }
            foreach (var kv in row.Values)
            {
                if (!done.Contains(kv.Key))
                    gr.Cells.Items.Add(new GridCell { Column = new GridColumn(kv.Key, kv.Key, kv.Key), Value = kv.Value });
            }
            if (row.TypedValue) gr.Cells.TypedValue = gr.Cells.Items.FirstOrDefault();
            return gr;
        }
        #endregion
    }
}
