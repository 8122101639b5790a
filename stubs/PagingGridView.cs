// Stand-in for the outside GridViewPaging assembly, which no package registry serves: a GridView
// that pages, with HalCount as its number of pages.
using System.Web.UI.WebControls;

namespace GridViewPaging.Controls
{
    public class PagingGridView : GridView
    {
        public int HalCount
        {
            get { return PageCount; }
        }
    }
}
