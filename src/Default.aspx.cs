using System;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using CoreNET.Common;
using CoreNET.Common.Base;
using CoreNET.Common.UI;

/// <summary>
/// The start page: three chained lists. Level 1 is an Ascx_ViewList2 at Position 1, whose Select
/// opens level 2, an Ascx_ViewList2 at Position 2, whose Select opens level 3, an Ascx_ViewList
/// at Position 3. Each level is a BaseViewList over a SampleRecord data control kept in the
/// session. A new session takes list properties from the query string (for example
/// ?EntryStyle=1&amp;ForceEdit=true&amp;TreeKeys=Name,Qty), for all three levels.
/// </summary>
public class _Default : Page, IViewList, IViewList2, IViewList3
{
    protected Ascx_ViewList2 list1;
    protected Ascx_ViewList2 list2;
    protected Ascx_ViewList list3;
    protected Label ulbl_Error;
    protected Label ulbl_title_form;
    protected Label ulbl_title_list2;
    protected Label ulbl_title_list3;
    protected Label ulbl_link2;
    protected Panel upnl_Entry;
    protected Panel upnl_Lookup;
    protected Panel upnl_Tree;
    protected Panel PnlFindLookup;
    protected Panel pnl_list_detil2;
    protected Panel upnl_find2;
    protected Panel pnl_list_detil3;
    protected Panel upnl_find3;
    protected GridView ugrv_filter;
    protected GridView ugrv_entry;
    protected TreeView utree_filter;

    private BaseViewList screen1;
    private BaseViewList screen2;
    private BaseViewList screen3;

    protected void Page_Init(object sender, EventArgs e)
    {
        if (Session["LIST"] == null)
            Seed();
        screen1 = Screen(list1.GetList(), Session["LIST"], 1);
        screen2 = Screen(list2.GetList(), Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL], 2);
        screen3 = Screen(list3.GetList(), Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL], 3);

        Wire(list1, screen1, screen2, null, 1);
        list1.ugrv_list2 = list2.GetList();
        list1.pnl_list_detil2 = pnl_list_detil2;
        list1.upnl_find2 = upnl_find2;
        list1.ulbl_title_list2 = ulbl_title_list2;
        list1.pnl_list_detil3 = pnl_list_detil3;
        list1.upnl_find3 = upnl_find3;
        list1.LinkStatusDetil = delegate
        {
            ShowDetail(pnl_list_detil2, upnl_find2, list2.GetList());
            pnl_list_detil3.Visible = upnl_find3.Visible = false;
        };

        Wire(list2, screen2, screen3, screen1, 2);
        list2.ugrv_list2 = list3.GetList();
        list2.pnl_list_detil2 = pnl_list_detil3;
        list2.upnl_find2 = upnl_find3;
        list2.ulbl_title_list2 = ulbl_title_list3;
        list2.LinkStatusDetil = delegate { ShowDetail(pnl_list_detil3, upnl_find3, list3.GetList()); };

        Wire(list3);
        list3.BasePage = screen3;
        list3.BasePageParent = screen2;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Set once the rows are back from the view state: it puts their checkboxes in the client
        // array CheckBoxIDs3, and the checkbox handlers read it.
        list3.Position = 3;
        if (!IsPostBack)
            UtilityUI.ShowError(screen1.BindList(false), ulbl_Error);
    }

    /// <summary>
    /// Stores the three levels' data controls where the lists read them, with 25 records at level
    /// 1, three for each level-1 record but the second at level 2, and twelve for each level-2
    /// record at level 3.
    /// </summary>
    private void Seed()
    {
        System.Collections.ArrayList ids = SampleRecord.Seed(Session, 1, new int[] { 0 }, 25);
        ids.Remove(2);
        SampleRecord.Seed(Session, 3, SampleRecord.Seed(Session, 2, ids, 3), 12);
        Session["LIST"] = Properties(new SampleRecord(1));
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Properties(new SampleRecord(2));
        Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1a] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Properties(new SampleRecord(3));
        Session[ConstantApp.SESSION_LINK3] = "1";
    }

    private SampleRecord Properties(SampleRecord dc)
    {
        ViewListProperties properties = (ViewListProperties)dc.GetProperties();
        foreach (string name in Request.QueryString.AllKeys)
        {
            PropertyInfo property = typeof(ViewListProperties).GetProperty(name ?? "");
            if (property != null)
                property.SetValue(properties, property.PropertyType == typeof(string[]) ? (object)Request.QueryString[name].Split(',')
                    : Convert.ChangeType(Request.QueryString[name], property.PropertyType), null);
        }
        return dc;
    }

    private BaseViewList Screen(GridView list, object dc, int position)
    {
        BaseViewList screen = new BaseViewList(list, (IDataControlUI)dc, position);
        screen.ugrv_filter = ugrv_filter;
        screen.ugrv_entry = ugrv_entry;
        UtilityUI.AddFields(list, screen.dc.GetColumns(), screen.GetViewListProperties().ModeGrid);
        list.DataKeyNames = screen.dc.GetFields();
        return screen;
    }

    private void Wire(Ascx_ViewList2 list, BaseViewList basePage, BaseViewList basePage2, BaseViewList parent, int position)
    {
        Wire(list);
        list.Container = this;
        list.BasePage = basePage;
        list.BasePage2 = basePage2;
        list.BasePageParent = parent;
        list.utree_filter = utree_filter;
        list.Position = position;
    }

    /// <summary>Hands a list control the page's panels and labels of the same names.</summary>
    private void Wire(UserControl list)
    {
        foreach (string name in new string[] { "upnl_Entry", "upnl_Lookup", "upnl_Tree", "PnlFindLookup", "ulbl_Error", "ulbl_title_form" })
            list.GetType().GetProperty(name).SetValue(list, typeof(_Default).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this), null);
    }

    /// <summary>Opens a detail list on its first page; a new master closes the level below it.</summary>
    private void ShowDetail(Panel list, Panel find, GridView grid)
    {
        list.Visible = true;
        find.Visible = true;
        grid.PageIndex = 0;
    }

    public object GetDataControl()
    {
        return screen1.dc;
    }
    public void SetTitleLinks(IBaseViewList basePage, int index)
    {
        ((Label)FindControl("ulbl_link" + index)).Text = basePage.GetViewListProperties().TitleList;
    }
    public IBaseViewList GetBasePage2()
    {
        screen2.dc = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL];
        return screen2;
    }
    public object GetDataControl3()
    {
        return screen3.dc = (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL];
    }
    public IBaseViewList GetBasePage3()
    {
        GetDataControl3();
        return screen3;
    }
}
