/*
 * A web user control that shows a paged master grid, passes its grid events on to a list page
 * object (BasePage), and on a row Select loads a second-level list (BasePage2) into a second grid
 * and panels. The hosting page supplies that grid and those panels through the properties. The
 * Select path copies detail data controls between session slots chosen by SESSION_LINK and
 * SESSION_LINK3, then pushes the selected row's keys as filter keys into each detail data control.
 * Delete ticks survive paging as a pipe-joined list of absolute row indexes in hiddenCatIDs, and
 * each tick also marks a BaseBO in a session row list chosen by Position. Most BasePage methods
 * return an Exception rather than throwing, and UtilityUI.ShowError shows it on the error labels.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

using CoreNET.Common;

using CoreNET.Common.UI;
using CoreNET.Common.Base;
using CoreNET.Common.Utils;
using GridViewPaging.Controls;
using AtlasControlToolkit;
using Microsoft.Web.UI;

/// <summary>
/// Holds only references and Position. Every reference field stays null until the host assigns it,
/// so the host must set Container, BasePage and the panels and labels before the grid raises
/// events.
/// </summary>
public class Ascx_ViewList2 : System.Web.UI.UserControl
{
    /// <summary>
    /// Signature of LinkStatusDetil, which the Select handler invokes with a null sender and null
    /// event args.
    /// </summary>
    public delegate void CallLinkStatusDetil(object sender, EventArgs e);
    public delegate void CallLoadFilter();
    public delegate void ShowPnlPrint();

    /// <summary>
    /// The master grid. Its PagingGridView type supplies the HalCount value read in the DataBound
    /// handler.
    /// </summary>
    protected PagingGridView ugrv_list;
    /// <summary>
    /// Holds the absolute indexes (PageIndex * PageSize + RowIndex) of ticked delete checkboxes,
    /// joined with "|". For example, row 3 on page 2 with page size 10 is stored as "23".
    /// </summary>
    protected HiddenField hiddenCatIDs;

    /// <summary>
    /// The host control. Select handling also casts it to IViewList and IViewList2 to reach its
    /// data controls and its second list.
    /// </summary>
    private IViewList3 _Container;
    /// <summary>
    /// Optional parent list. It is rebound after a delete, and after an update when RefreshParent
    /// is set.
    /// </summary>
    private IBaseViewList _BasePageParent;
    private GridView _ugrv_list_parent;

    private IBaseViewList _BasePage; // is pointed by Entry to an BaseViewList
    private IBaseViewList _BasePage2; // is pointed by Entry.Tab2 to an BaseViewList

    private Panel _upnl_Entry;
    private Panel _upnl_Lookup;
    private Panel _PnlFindLookup;
    private Panel _upnl_Tree;
    /// <summary>
    /// Popup settings passed through to BasePage.ugrv_list_RowCommand.
    /// </summary>
    private ModalPopupProperties _Mpp;
    private ModalPopupProperties _MppPrint;
    private HtmlGenericControl _ifrm;


    /// <summary>
    /// When set, it is invoked after the filter keys are applied. BasePage2 is then chosen again
    /// from BasePage's Position.
    /// </summary>
    private CallLinkStatusDetil _LinkStatusDetil;
    private Label _ulbl_title_list2=null;
    private Label _ulbl_Error;
    private Label _ulbl_Error2=null;
    private Label _ulbl_title_form;
    private UpdatePanel _upnl_filter;

    private ImageButton _ubtnAdd2;
    private ImageButton _ubtnPrint2;
    
    private Panel _pnl_list_detil2;
    /// <summary>
    /// The level-2 find panel and detail panel are used without null checks. Their level-3
    /// counterparts below are checked for null before use.
    /// </summary>
    private Panel _upnl_find2 = null;
    
    private Panel _pnl_list_detil3;
    private Panel _upnl_find3 = null;

    private Panel _upnl_treefilter = null;
    /// <summary>
    /// Receives tree nodes when BasePage2 has TreeKeys and its "Filter" view returns rows.
    /// </summary>
    private TreeView _utree_filter;
    
    /// <summary>
    /// The second-level grid. Each Select rebuilds its columns and DataKeyNames from BasePage2's
    /// data control.
    /// </summary>
    private GridView _ugrv_list2;

    /// <summary>
    /// Casts the context profile to the generated DefaultProfile type.
    /// </summary>
    protected DefaultProfile Profile
    {
        get { return (DefaultProfile)this.Context.Profile; }
    }
    /// <summary>
    /// Casts the running HttpApplication to the generated global_asax class.
    /// </summary>
    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    public IViewList3 Container
    {
        get { return this._Container; }
        set { this._Container = value; }
    }
    public IBaseViewList BasePageParent
    {
        get { return this._BasePageParent; }
        set { this._BasePageParent = value; }
    }
    public GridView ugrv_list_parent
    {
        get { return this._ugrv_list_parent; }
        set { this._ugrv_list_parent = value; }
    }

    public IBaseViewList BasePage
    {
        get { return this._BasePage; }
        set { this._BasePage = value; }
    }
    public IBaseViewList BasePage2
    {
        get { return this._BasePage2; }
        set { this._BasePage2 = value; }
    }
    public Panel upnl_Entry
    {
        get { return this._upnl_Entry; }
        set { this._upnl_Entry = value; }
    }
    public Panel upnl_Lookup
    {
        get { return this._upnl_Lookup; }
        set { this._upnl_Lookup = value; }
    }
    public Panel PnlFindLookup
    {
        get { return this._PnlFindLookup; }
        set { this._PnlFindLookup = value; }
    }
    public Panel upnl_Tree
    {
        get { return this._upnl_Tree; }
        set { this._upnl_Tree = value; }
    }
    public ModalPopupProperties Mpp
    {
        get { return this._Mpp; }
        set { this._Mpp = value; }
    }
    public ModalPopupProperties MppPrint
    {
        get { return this._MppPrint; }
        set { this._MppPrint = value; }
    }
    public HtmlGenericControl FrmPrint
    {
        get { return this._ifrm; }
        set { this._ifrm = value; }
    }

    public CallLinkStatusDetil LinkStatusDetil
    {
        get { return this._LinkStatusDetil; }
        set { this._LinkStatusDetil = value; }
    }

    public Label ulbl_title_list2
    {
        get { return this._ulbl_title_list2; }
        set { this._ulbl_title_list2 = value; }
    }
    public Label ulbl_Error
    {
        get { return this._ulbl_Error; }
        set { this._ulbl_Error = value; }
    }

    public Label ulbl_Error2
    {
        get { return this._ulbl_Error2; }
        set { this._ulbl_Error2 = value; }
    }

    public Label ulbl_title_form
    {
        get { return this._ulbl_title_form; }
        set { this._ulbl_title_form = value; }
    }
    public UpdatePanel upnl_filter
    {
        get { return this._upnl_filter; }
        set { this._upnl_filter = value; }
    }
    public ImageButton ubtnAdd2
    {
        get { return this._ubtnAdd2; }
        set { this._ubtnAdd2 = value; }
    }
    public ImageButton ubtnPrint2
    {
        get { return this._ubtnPrint2; }
        set { this._ubtnPrint2 = value; }
    }
    public Panel pnl_list_detil2
    {
        get { return this._pnl_list_detil2; }
        set { this._pnl_list_detil2 = value; }
    }
    public Panel upnl_find2
    {
        get { return this._upnl_find2; }
        set { this._upnl_find2 = value; }
    }
    public Panel pnl_list_detil3
    {
        get { return this._pnl_list_detil3; }
        set { this._pnl_list_detil3 = value; }
    }
    public Panel upnl_find3
    {
        get { return this._upnl_find3; }
        set { this._upnl_find3 = value; }
    }
    public Panel upnl_treefilter
    {
        get { return this._upnl_treefilter; }
        set { this._upnl_treefilter = value; }
    }
    public TreeView utree_filter
    {
        get { return this._utree_filter; }
        set { this._utree_filter = value; }
    }
    public GridView ugrv_list2
    {
        get { return this._ugrv_list2; }
        set { this._ugrv_list2 = value; }
    }

    protected int _Position; //posisi aktif: master, detil 1 atau detil 2
    /// <summary>
    /// The handlers read 1, 2 and 3. Value 1 takes the detail branch of Select and enables
    /// RefreshFilter. Value 2 uses the detail-detail controls. Values 1 to 3 pick the listrows
    /// session key.
    /// </summary>
    public int Position
    {
        get { return this._Position; }
        set { this._Position = value; }
    }


    /// <summary>
    /// Exposes the master grid to the host.
    /// </summary>
    public GridView GetList()
    {
        return ugrv_list;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// For Select with BasePage2 set, this loads the row keys, rearranges the session slots,
    /// chooses BasePage2, sets filter keys on the detail controls and prepares the second grid. For
    /// Select without BasePage2, BasePage handles it. All other commands except Edit go to
    /// BasePage, and Print also registers a report popup script.
    /// </summary>
    public void ugrv_list_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        Exception err = null;
        Exception err2 = null;

        if (e.CommandName == "Select")
        {
            if (BasePage2 != null)
            {
                // CommandArgument holds the row index as text. The clicked row's DataKeys go into
                // BasePage's data control, and SetFilterKey later copies them from that same
                // object, so this step must come first.
                UtilityUI.SetDataKeysFromGridView((GridView)sender, int.Parse(e.CommandArgument.ToString()), (BaseBO)((BaseViewList)BasePage).dc);

                try
                {
                    if (Position == 1)//menu 11 (detil)
                    {
                        // tab starts at the default tab. It is replaced by the data control's
                        // Position property, read by reflection, and falls back to SESSION_LINK2
                        // when that yields 0. For example, a Position of 0 with SESSION_LINK2 "3"
                        // gives tab 3. If the parse in the catch throws, the outer catch stores
                        // the error in err.
                        int tab = BasePage.GetViewListProperties().DefaultTabListDetil;
                        try
                        {
                            IDataControlUI dc = (IDataControlUI)((IViewList)Container).GetDataControl();
                            tab = (int)dc.GetType().GetProperty("Position").GetValue(dc, null);
                            tab = (tab == 0) ? (int.Parse(Session[ConstantApp.SESSION_LINK2].ToString())) : tab;
                        }
                        catch (Exception) { tab = (tab == 0) ? (int.Parse(Session[ConstantApp.SESSION_LINK2].ToString())) : tab; }


                        // A request parameter var of "2" resets SESSION_LINK2 to 1. Any other
                        // value stores the chosen tab as text.
                        string strvar = Request["var"];
                        if (strvar == "2")
                        {
                            Session[ConstantApp.SESSION_LINK2] = 1;
                        }
                        else
                        {
                            Session[ConstantApp.SESSION_LINK2] = tab.ToString();
                        }

                        ((IDataControlUI)((IViewList)Container).GetDataControl()).SetLinkKey(HttpContext.Current, tab);
                        // SESSION_LINK must hold a numeric string, or the cast or parse throws
                        // into err. Each case copies one numbered set into the generic slots: the
                        // detail slot, its lookup, and four detail-detail pairs from suffixes a to
                        // d. For example, link 2 copies DETIL2 into DETIL and DETIL_DETIL2a into
                        // DETIL_DETIL1. Any other number leaves the generic slots as they were.
                        switch (int.Parse((string)Session[ConstantApp.SESSION_LINK]))
                        {
                            case 1:
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL1];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP1];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1a];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1a];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1b];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1b];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1c];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1c];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1d];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1d];
                                break;
                            case 2:
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL2];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP2];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2a];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2a];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2b];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2b];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2c];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2c];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2d];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2d];
                                break;
                            case 3:
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL3];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP3];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3a];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3a];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3b];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3b];
                                
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3c];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3c];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3d];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3d];
                                break;
                            case 4:
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL4];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_LOOKUP4];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4a];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4a];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4b];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4b];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4c];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4c];

                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4d];
                                Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4d];
                                break;
                        }
                        // Chooses which of the four pairs just filled becomes the active
                        // detail-detail pair, so it must run after the switch above. An unknown
                        // number falls back to pair 1. A missing or non-numeric SESSION_LINK3
                        // throws and is swallowed, which leaves the active pair unchanged.
                        try
                        {
                            switch (int.Parse((string)Session[ConstantApp.SESSION_LINK3]))
                            {
                                case 1:
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1];
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1];
                                    break;
                                case 2:
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2];
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP2];
                                    break;
                                case 3:
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3];
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP3];
                                    break;
                                case 4:
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4];
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP4];
                                    break;
                                default:
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1];
                                    Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP] = Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL_LOOKUP1];
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // At the detail level the second list is shown, and its title links are
                        // set at level 2. The return value of GetDataControl3 is not used.
                        BasePage2 = ((IViewList2)Container).GetBasePage2();
                        Container.GetDataControl3();
                        ((IViewList)Container).SetTitleLinks(BasePage2, 2);
                    }
                    else//menu 1 (header)
                    {
                        // Any Position other than 1 takes the third list.
                        BasePage2 = Container.GetBasePage3();
                        Container.GetDataControl3();
                    }

                    // Slot 0 is BasePage2's own data control. Null session entries are skipped in
                    // the loop below.
                    IDataControlUI[] dctls2 = new IDataControlUI[5] { 
                            ((BaseViewList)BasePage2).dc, 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL1], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL2], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL3], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL4] 
                        };
                    // At Position 2 the four detail-detail controls take the place of the detail
                    // controls.
                    if (Position == 2)//menu 1 (header)
                    {
                        IDataControlUI[] dctls3 = new IDataControlUI[5] { 
                            ((BaseViewList)BasePage2).dc, 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL1], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL2], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL3], 
                            (IDataControlUI)Session[ConstantApp.SESSION_OBJECT_FOR_LIST_DETIL_DETIL4] 
                        };
                        dctls2 = dctls3;
                    }
                    // Each non-null control is filtered by the keys of the selected row, which
                    // were loaded into BasePage's data control above.
                    for (int Index = 0; Index < dctls2.Length; Index++)
                    {
                        if (dctls2[Index] != null)
                        {
                            dctls2[Index].SetFilterKey((BaseBO)((BaseViewList)BasePage).dc);
                        }
                    }
                    // After the callback, BasePage2 is chosen again from BasePage's own Position:
                    // 1 gives the second list, 2 the third, and other values keep the current one.
                    if (_LinkStatusDetil != null)
                    {
                        LinkStatusDetil(null, null);
                        if (((BaseViewList)BasePage).Position == 1)//detil -> aktif panel detil
                        {
                            BasePage2 = ((IViewList2)Container).GetBasePage2();
                            Container.GetDataControl3();
                            ((IViewList)Container).SetTitleLinks(BasePage2, 2);
                        }
                        else if (((BaseViewList)BasePage).Position == 2)//header -> aktif panel header
                        {
                            BasePage2 = Container.GetBasePage3();
                            Container.GetDataControl3();
                        }
                    }
                }
                catch (Exception e1) { err = e1; }

                // On success the row is highlighted and the second grid's title comes from
                // BasePage2's properties.
                if (err == null)
                {
                    ugrv_list.SelectedIndex = int.Parse((string)e.CommandArgument);

                    ulbl_title_list2.Text = BasePage2.GetViewListProperties().TitleList;

                    string[] strTreeKeys = BasePage2.GetViewListProperties().TreeKeys;

                    // With TreeKeys and a non-empty "Filter" view, the detail list is hidden, the
                    // rows go to Session["LOOKUPROW"] and they fill the tree. An empty view binds
                    // the second grid directly instead.
                    if (strTreeKeys != null)
                    {
                        IDataControlUI dc = ((BaseViewList)BasePage2).dc;
                        IList lst = dc.View("Filter");
                        if (lst.Count > 0)
                        {
                            pnl_list_detil2.Visible = false;
                            Session["LOOKUPROW"] = lst;
                            UtilityUI.BindChild(strTreeKeys, utree_filter, lst, false);
                        }
                        else
                        {
                            // DataKeyNames follow the data control's fields, so the second grid's
                            // row keys match what its data control expects.
                            UtilityUI.AddFields(ugrv_list2, ((BaseViewList)BasePage2).dc.GetColumns(), BasePage2.GetViewListProperties().ModeGrid);
                            ugrv_list2.DataKeyNames = ((BaseViewList)BasePage2).dc.GetFields();

                            // An error from BindList replaces err and is shown at the end.
                            err = BasePage2.BindList(false, true);
                            BasePage2.SetModePage();
                        }
                    }
                    else
                    {
                        // Without TreeKeys the columns are rebuilt and the mode is set, but
                        // BindList is not called here.
                        UtilityUI.AddFields(ugrv_list2, ((BaseViewList)BasePage2).dc.GetColumns(), BasePage2.GetViewListProperties().ModeGrid);
                        ugrv_list2.DataKeyNames = ((BaseViewList)BasePage2).dc.GetFields();
                        
                        BasePage2.SetModePage();
                    }

                }
                else
                {
                    // On failure the second-level panels are hidden so rows from an earlier
                    // selection are not left showing.
                    upnl_find2.Visible = false;
                    pnl_list_detil2.Visible = false;
                }
            }
            else
                err = BasePage.ugrv_list_RowCommand(sender, e, Mpp, ulbl_title_form);

            // This runs for every Select, with or without BasePage2. At Position 1 with
            // RefreshFilter set, BasePage's filter form is rebound from its ugrv_filter and its
            // list is rebound.
            bool RefreshFilter = BasePage.GetViewListProperties().RefreshFilter;
            if (RefreshFilter && Position == 1)
            {
                BasePage.BindDataFormEntry(((BaseViewList)BasePage).ugrv_filter, Position);
                BasePage.BindList(true, true);
                BasePage.SetModePage();
            }
        }
        else
        {
            // Edit is left to ugrv_list_RowEditing.
            if (e.CommandName != "Edit")
                err = BasePage.ugrv_list_RowCommand(sender, e, Mpp, ulbl_title_form);
            if (e.CommandName == "Print")
            {
                // UrlRpt is read by reflection from BasePage's data control, and "&form=1" is
                // appended to it, so the URL must already carry a query string. The script opens
                // an 800 by 600 modal dialog under the key "PopupReport".
                String UrlRpt = (String)((BaseViewList)BasePage).dc.GetType().GetProperty("UrlRpt").GetValue(((BaseViewList)BasePage).dc, null);
                String strScript = "javascript:window.showModalDialog('" + UrlRpt + "&form=1','Cetak','status:no;scroll:yes;help:yes;dialogwidth:800px;dialogHeight:600px;dialogHide:true;resizable:0')";
                Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupReport", strScript, true);
            }
        }

        // Both labels are passed every time. err2 is not assigned in this method.
        UtilityUI.ShowError(err, ulbl_Error);
        UtilityUI.ShowError(err2, ulbl_Error2);
    }

    #region event grid
    /// <summary>
    /// For data rows, DataItemIndex (the row's index in the bound data) is written into the delete
    /// checkbox ToolTip. The checkbox handlers parse it back to index the session row list.
    /// </summary>
    public void ugrv_list_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (BasePage != null) {
            Exception err = (BasePage.ugrv_list_RowCreated(sender, e));
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox cb = (CheckBox)e.Row.FindControl("uchk_delete");

                string index = (e.Row.DataItemIndex).ToString();
                cb.ToolTip = index;
            }
            UtilityUI.ShowError(err, ulbl_Error);
        }
    }
    /// <summary>
    /// The ticks must be saved before BasePage changes the page, because afterwards the grid's Rows
    /// would belong to the new page.
    /// </summary>
    public void ugrv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        if (BasePage != null) {
            // Saves the ticks of the page being left before the page changes.
            selectedCheckboxes(ugrv_list.PageIndex, ugrv_list.PageSize);
            Exception err = BasePage.ugrv_list_PageIndexChanging(sender, e);

            // The second-level panels no longer match any selection once the page changes.
            pnl_list_detil2.Visible = false;
            upnl_find2.Visible = false;

            UtilityUI.ShowError(err, ulbl_Error);
        }
    }
    /// <summary>
    /// BasePage deletes the rows, then the parent list is rebound. The level-3 panels are hidden
    /// only when the host supplied both of them.
    /// </summary>
    public void ubtn_Delete_Click(object sender, ImageClickEventArgs e)
    {
        if (BasePage != null) {
            Exception err = BasePage.ubtn_Delete_Click(sender, e);
            if (BasePageParent != null)
            {
                BasePageParent.BindList(true, true);
            }
            UtilityUI.ShowError(err, ulbl_Error);

            upnl_find2.Visible = false;
            pnl_list_detil2.Visible = false;

            if ((upnl_find3 != null) && (pnl_list_detil3 != null))
            {
                upnl_find3.Visible = false;
                pnl_list_detil3.Visible = false;
            }
        }
    }

    /// <summary>
    /// A row whose Type key is "H" cannot be edited unless ForceEdit is set. A missing Type key is
    /// ignored. The EntryStyle bits choose the mode: GridView_EditRow or GridView_EditRow_Description
    /// edit inside the grid, and any other value with the GridView_EditRow_Form bit opens the entry
    /// panel through a made-up Select command.
    /// </summary>
    protected void ugrv_list_RowEditing(object sender, GridViewEditEventArgs e)
    {
        if (BasePage != null) {
            Exception err = null;
            GridView grd = (GridView)sender;
            string type;

            //berarti ga bisa diedit detilnya!
            try
            {
                // A null Type value makes Equals throw, and the empty catch swallows that too, so
                // such a row stays editable.
                type = (string)grd.DataKeys[e.NewEditIndex].Values["Type"];
                if (type.Equals("H"))
                {
                    if (!BasePage.GetViewListProperties().ForceEdit)
                    {
                        err = new Exception("Data ini tidak bisa diedit detilnya!");
                        upnl_find2.Visible = false;
                        pnl_list_detil2.Visible = false;

                        UtilityUI.ShowError(err, ulbl_Error);

                        // Cancel keeps the grid out of edit mode. The return skips the refresh and
                        // the panel hiding further down.
                        e.Cancel = true;
                        return;
                    }
                }
            }
            catch (Exception) { }


            int EntryStyle = BasePage.GetViewListProperties().EntryStyle;
            // Only a style that is exactly one of the in-grid styles edits in the grid; a style
            // that also carries the GridView_EditRow_Form bit opens the entry panel below.
            if (EntryStyle == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow || EntryStyle == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Description)
            {
                // The row's keys must be in the data control before BasePage starts the in-grid
                // edit.
                UtilityUI.SetDataKeysFromGridView((GridView)sender, e.NewEditIndex, (BaseBO)((BaseViewList)BasePage).dc);
                err = BasePage.ugrv_list_RowEditing(sender, e);
            }
            else
            if ((EntryStyle & (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Form) == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Form)
            {
                upnl_Entry.Visible = true;
                upnl_Lookup.Visible = false;
                upnl_Tree.Visible = false;
                PnlFindLookup.Visible = false;

                // The synthetic Select goes straight to BasePage, not to this control's
                // RowCommand, so the session-slot and BasePage2 logic does not run here.
                ugrv_list.SelectedIndex = e.NewEditIndex;

                CommandEventArgs commandEventArgs = new CommandEventArgs("Select", e.NewEditIndex.ToString());
                GridViewCommandEventArgs eventArgs = new GridViewCommandEventArgs(ugrv_list, commandEventArgs);
                err = BasePage.ugrv_list_RowCommand(sender, eventArgs, Mpp, ulbl_title_form);
            }

            // This uses the one-argument BindList and does not call SetModePage, unlike the Select
            // path.
            bool RefreshFilter = BasePage.GetViewListProperties().RefreshFilter;
            if (RefreshFilter && Position == 1)
            {
                BasePage.BindDataFormEntry(((BaseViewList)BasePage).ugrv_filter, Position);
                BasePage.BindList(true);
            }


            // Errors appear as a JavaScript alert. CR and LF are removed and double quotes become
            // single ones so the message stays inside the alert's double-quoted string; for
            // example, a message of Say "hi" becomes alert("Say 'hi'").
            if (err != null)
            {
                string message = UtilityUI.GetExceptionMessage(err).Replace("\r", "").Replace("\n", "").Replace("\"", "'");
                string scriptString =
                   "alert(\"" + message + "\")";
                Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), "PopupError", scriptString, true);
            }

            // Reached on every path that was not cancelled. The level-3 panels are hidden only if
            // they were supplied.
            upnl_find2.Visible = false;
            pnl_list_detil2.Visible = false;
            if (upnl_find3 != null)
                upnl_find3.Visible = false;
            if (pnl_list_detil3 != null)
                pnl_list_detil3.Visible = false;
        }
    }
    protected void ugrv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // The edit index is cleared before the update, so the grid leaves edit mode whatever the
        // outcome.
        ugrv_list.EditIndex = -1;
        if (BasePage != null) {
            Exception err = BasePage.ugrv_list_RowUpdating(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
            // This reads err.InnerException directly, so BasePage.ugrv_list_RowUpdating must
            // return an exception object. An inner message of "1" marks a notice shown in black;
            // anything else shows in red.
            if (err.InnerException != null)
            {
                if (err.InnerException.Message == "1")//hanya save pesan
                    ulbl_Error.ForeColor = Color.Black;
                else
                    ulbl_Error.ForeColor = Color.Red;
            }
            else
                ulbl_Error.ForeColor = Color.Red;

            bool RefreshParent = BasePage.GetViewListProperties().RefreshParent;
            if (RefreshParent && BasePageParent != null)
                BasePageParent.BindList(true, true);
        }
    }
    /// <summary>
    /// Forwards the cancel to BasePage and shows its result.
    /// </summary>
    protected void ugrv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        if (BasePage != null) {
            Exception err = BasePage.ugrv_list_RowCancelingEdit(sender, e);
            UtilityUI.ShowError(err, ulbl_Error);
        }
    }
    protected void ugrv_list_DataBound(object sender, EventArgs e)
    {
        // Forces the bottom pager row visible when the grid's HalCount exceeds 1 but the pager row
        // is hidden.
        GridViewRow gvr = ugrv_list.BottomPagerRow;
        if (gvr != null && gvr.Visible == false && ugrv_list.HalCount > 1)
            gvr.Visible = true;
    }
    /// <summary>
    /// Header and footer rows have a negative RowIndex and are skipped. The data control's field
    /// values are snapshotted, the row's keys are loaded so the row can be validated, and the
    /// snapshot is then written back so the current record is unchanged.
    /// </summary>
    protected void ugrv_list_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowIndex < 0)
            return;

        IDataControlUI DataCtl = ((BaseViewList)BasePage).dc;

        string[] Fields = DataCtl.GetFields();
        object[] vals = new object[Fields.Length];
        for (int Index = 0; Index < vals.Length; Index++)
        {
            string strFieldName = Fields[Index];
            vals[Index] = DataCtl.GetValue(strFieldName);
        }

        int ValCol = ((ViewListProperties)DataCtl.GetProperties()).ValidatedCol;

        UtilityUI.SetDataKeysFromGridView((GridView)sender, e.Row.RowIndex, (BaseBO)DataCtl);

        DataCtl.SetPageKey(HttpContext.Current);
        // For example, PageIndex 1, PageSize 10 and RowIndex 4 give 14, so only the row whose
        // absolute index equals the Nourut property, here 14, is validated.
        int masterGridRow = ((GridView)sender).PageIndex * ((GridView)sender).PageSize + e.Row.RowIndex;
        Exception err = null;

        if (masterGridRow == (int)DataCtl.GetProperty("Nourut").GetValue(DataCtl, null))
            err = DataCtl.ValidateValue(HttpContext.Current);

        // The label id is built from ValidatedCol; for example, 3 gives "ulbl_LabelVal3". If no
        // such label exists, no highlight is applied.
        Label lbl = (Label)e.Row.FindControl("ulbl_LabelVal" + ValCol);
        if ((err != null) && (lbl != null))
        {
            lbl.ForeColor = System.Drawing.Color.Red;
            lbl.ToolTip = err.Message;
        }

        // Restores the snapshot so loading this row's keys does not change the data control's
        // current values.
        for (int Index = 0; Index < vals.Length; Index++)
        {
            string strFieldName = Fields[Index];
            DataCtl.SetValue(strFieldName, vals[Index]);
        }

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // Re-ticks the box when this row's absolute index is stored in hiddenCatIDs.
            CheckBox cb = (CheckBox)e.Row.FindControl("uchk_delete");
            GetChekBoxChecked(cb, e.Row.RowIndex);
        }
    }
    /// <summary>
    /// Copies the header box state to each row box on the current page and to the BaseBO at each
    /// row's tooltip index. The row list comes from listrows1, listrows2 or listrows3 according to
    /// Position, and any other Position leaves rows null. Rows on other pages are not touched.
    /// </summary>
    protected void uchk_hdelete_CheckedChanged(object sender, EventArgs e)
    {
        bool select = false;
        IList rows=null;
        CheckBox cb;
        string st;
        int idx;
        BaseBO bbo;

        switch (Position)
        {
            case 1:
                rows = ((IList)Page.Session["listrows1"]); 
                break;
            case 2:
                rows = ((IList)Page.Session["listrows2"]);
                break;
            case 3:
                rows = ((IList)Page.Session["listrows3"]);
                break;
        }

        foreach (GridViewRow row in ugrv_list.Rows)
        {
            cb = (CheckBox)row.FindControl("uchk_delete");
            cb.Checked = ((CheckBox)sender).Checked;
            st = cb.ToolTip;
            idx = int.Parse(st);
            select = cb.Checked;
            bbo = (BaseBO)(rows[idx]);            
            bbo.Selected = select;
        }
    }

    /// <summary>
    /// Marks one BaseBO, the one at this checkbox's tooltip index in the session list picked by
    /// Position.
    /// </summary>
    protected void uchk_delete_CheckedChanged(object sender, EventArgs e)
    {        
        IList rows=null;
        switch (Position)
        {
            case 1:
                rows = ((IList)Page.Session["listrows1"]); 
                break;
            case 2:
                rows = ((IList)Page.Session["listrows2"]);
                break;
            case 3:
                rows = ((IList)Page.Session["listrows3"]);
                break;
        }

        string st = ((CheckBox)sender).ToolTip;
        int idx = int.Parse(st);
        BaseBO bbo = (BaseBO)(rows[idx]);
        bbo.Selected = ((CheckBox)sender).Checked;
    }
    /// <summary>
    /// Each stored absolute index is turned into a row index on this page and compared with the
    /// row. For example, "3|14|27" on page 1 with size 10 gives -7, 4 and 17, so only row 4 is
    /// ticked. The method only sets ticks and never clears them.
    /// </summary>
    protected void GetChekBoxChecked(CheckBox cb, int _RowIndex)
    {
        int i;
        string[] arrId = new string[0];
        int IdInt;
        if (hiddenCatIDs.Value != string.Empty)
        {
            arrId = hiddenCatIDs.Value.Split('|');
            for (i = 0; i < arrId.Length; ++i)
            {
                IdInt = int.Parse(arrId[i])-ugrv_list.PageIndex * ugrv_list.PageSize;
                if (_RowIndex == IdInt)
                {
                    cb.Checked = true;
                }
            }
        }
    }
    /// <summary>
    /// Merges the current page into hiddenCatIDs: ticked rows are added once, unticked rows are
    /// removed, and other pages' entries stay. For example, "3|14" on page 1 with size 10, with row
    /// 4 unticked and row 6 ticked, becomes "3|16".
    /// </summary>
    protected void selectedCheckboxes(int pageIndex, int pageSize)
    {
        string[] arrId = new string[0];
        int i;
        if (hiddenCatIDs.Value != string.Empty)
        {
            arrId = hiddenCatIDs.Value.Split('|');
        }

        ArrayList catIDList = new ArrayList();
        string Idx="0";
        if (arrId.Length > 0)
        {
            catIDList.AddRange(arrId);
        }
        foreach (GridViewRow row in ugrv_list.Rows)
        {
            // The checkbox is looked up in the first cell only, so the delete column must come
            // first.
            CheckBox cb = (CheckBox)(row.Cells[0].FindControl("uchk_delete"));
            i = pageIndex * pageSize + row.RowIndex;
            Idx = i.ToString();
           if (cb.Checked)
            {
                if (!catIDList.Contains(Idx))
                    catIDList.Add(Idx);
            }
            else
            {
                if (catIDList.Contains(Idx))
                    catIDList.Remove((Idx));
            }
        }

        arrId = (string[])catIDList.ToArray(typeof(string));
        hiddenCatIDs.Value = string.Join("|", arrId);
    }
    #endregion

}
