// Stand-in for the outside Microsoft.Web.UI (Atlas) assembly, which no package registry serves:
// Ascx_ViewList2 only holds an UpdatePanel, and calls none of its members.
namespace Microsoft.Web.UI
{
    public class UpdatePanel : System.Web.UI.Control
    {
    }
}
