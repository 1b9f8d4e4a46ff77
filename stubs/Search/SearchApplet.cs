// Stand-in for the maker's search applet base (Welririx.Search.SearchApplet): a popup with
// criteria fields and a result grid. PerformSearch lists the records of the class the result grid
// names (its SearchClass view attribute) that match the criteria typed into the page's bound edit
// boxes ("Class.Property": the record's property contains the text), at most MaxRecords, and
// hands them to LoadGridData as a table whose columns follow the grid's column binds.
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
    public abstract class SearchApplet : ChildVisualApplet
    {
        /// <summary>The most records a search brings (0 or less: no cap).</summary>
        public int MaxRecords { get; set; }

        public Result PerformSearch()
        {
            Grid grid = Page.AllControls().OfType<Grid>().FirstOrDefault(g => !string.IsNullOrEmpty(g.SearchClass));
            if (grid == null) return new Result(-1, ResultSeverity.Error, "The search page has no grid with a SearchClass");
            Type type = ComponentFactory.FindType(grid.SearchClass);
            if (type == null || !typeof(BusinessComponent).IsAssignableFrom(type))
                return new Result(-1, ResultSeverity.Error, "No business class " + grid.SearchClass);

            var criteria = Page.AllControls().OfType<EditBox>()
                .Where(e => !string.IsNullOrEmpty(e.Bind) && e.Bind.IndexOf('.') > 0 && (e.Text ?? "").Trim().Length > 0)
                .Select(e => new { Path = e.Bind.Substring(e.Bind.IndexOf('.') + 1), Text = e.Text.Trim() })
                .ToList();
            var binds = grid.Columns.Cast<GridColumn>().Select(c => string.IsNullOrEmpty(c.Bind) ? c.ID : c.Bind).ToList();

            var table = new DataTablePager();
            foreach (string b in binds) table.Columns.Add(b, typeof(object));
            foreach (Row row in Store.Rows(type))
            {
                var rec = (BusinessComponent)Activator.CreateInstance(type);
                rec.FromRow(row);
                if (!criteria.All(c => Converter.CastToString(rec.GetProperty(c.Path)).IndexOf(c.Text, StringComparison.OrdinalIgnoreCase) >= 0))
                    continue;
                table.Rows.Add(binds.Select(b => rec.GetProperty(b) ?? DBNull.Value).ToArray());
                if (MaxRecords > 0 && table.Rows.Count >= MaxRecords) break;
            }
            return LoadGridData(table, grid.State);
        }

        /// <summary>Puts the found records into the result grid (the applet names the columns).</summary>
        protected abstract Result LoadGridData(DataTablePager table, GridState gridState);
    }
}
