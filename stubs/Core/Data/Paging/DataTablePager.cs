// Stand-in for the maker's paged result table (Welririx.Core.Data.Paging.DataTablePager): the
// rows a search brings, as a DataTable.
using System.Data;

namespace Welririx.Core.Data.Paging
{
    public class DataTablePager : DataTable
    {
    }
}
