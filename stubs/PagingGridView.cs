// Stand-in for the outside GridViewPaging assembly, which no package registry serves: a GridView
// that pages, with HalCount as its number of pages. A data row's DataItemIndex counts across the
// whole data source, as ASP.NET documents it (Mono's GridView counts within the page).
using System.Web.UI.WebControls;

namespace GridViewPaging.Controls
{
    public class PagingGridView : GridView
    {
        public int HalCount
        {
            get { return PageCount; }
        }

        protected override GridViewRow CreateRow(int rowIndex, int dataSourceIndex, DataControlRowType rowType, DataControlRowState rowState)
        {
            if (rowType == DataControlRowType.DataRow && AllowPaging)
                dataSourceIndex += PageIndex * PageSize;
            return base.CreateRow(rowIndex, dataSourceIndex, rowType, rowState);
        }
    }
}
