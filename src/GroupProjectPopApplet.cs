/*
 * Runs a group project lookup in a modal popup. InitView opens the popup page, OnSearch runs the
 * inherited search with a record cap, and LoadGridData renames the first two result columns before
 * pushing them into the grid. OnSelectGroupProject closes the popup and hands back the grid state.
 */
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;

namespace Welririx.ResourcesManager
{
    public class GroupProjectPopApplet : Welririx.Search.SearchApplet
    {
        protected override string PageUrl
        {
            get { return base.PagePath + "/GroupProjectPopup.aspx"; }
        }

        public override Result InitView()
        {
            Result result = Result.Success;
            //open the search page as a modal window
            result = base.OpenModalWindow(PageUrl, 600, 536, "Add Group Project to List");
            return result;
        }

        public Result OnSearch()
        {

            Result result = Result.Success;

            // The cap is one below the configured unpaged lookup limit, so a limit of 500 gives
            // 499; it is set before PerformSearch runs.
            MaxRecords = ServerApplication.SysConfig.MaximumUnPagedLookups - 1;
            result += this.PerformSearch();
            return result;
        }

        protected override Result LoadGridData(DataTablePager table, GridState gridState)
        {
            Result result = Result.Success;
            //rename Columns
            table.Columns[0].ColumnName = "gcGPKey";
            table.Columns[1].ColumnName = "gcGPDescription";

            //Push results
            result += gridState.AddData(table, false);

            return result;
        }

        /// <summary>
        /// Event handler for "Select" button. Returns the selected Group Project.
        /// </summary>
        public Result OnSelectGroupProject()
        {
            Result result = Result.Success;
            GridState gridState = (GridState)GetControlValueContaining("sGrid");

            // With no row selected, the popup stays open and Success is returned.
            if (gridState.SelectedRows.Count > 0)
            {
                result += this.CloseModalView(gridState);
            }
            return result;
        }
    }
}
