// Stand-in for ASP.global_asax, the type that ASP.NET generates from a Global.asax when it compiles
// a web site: Ascx_ViewList2 names it, and this site has no Global.asax, so nothing else makes it.
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
