/*
 * Shows a paging grid of list rows and passes its grid events (command, row creation, page change,
 * edit, update, cancel, delete) to the IBaseViewList in BasePage, then shows any returned
 * exception in ulbl_Error. Handlers do nothing when BasePage is null. Delete-checkbox selections
 * are tracked in two ways. Each row checkbox's tooltip holds its data item index, used to set
 * Selected on the BaseBO in the session list chosen by Position. hiddenCatIDs holds absolute row
 * indexes across pages: selectedCheckboxes records the current page before a page change, and
 * RowDataBound re-checks the boxes from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CoreNET.Common.UI;
using CoreNET.Common.Base;
using CoreNET.Common.Utils;
using CoreNET.Common.Exceptions;

public class Ascx_ViewList : System.Web.UI.UserControl
{
    /// <summary>
    /// The grid this control renders; its rows are expected to contain a CheckBox with ID
    /// "uchk_delete", which the Position setter and the checkbox handlers cast without a null
    /// check.
    /// </summary>
    protected GridViewPaging.Controls.PagingGridView ugrv_list;
    /// <summary>
    /// Pipe-separated absolute row indexes (pageIndex * pageSize + rowIndex) of checked rows, for
    /// example "3|12", kept on the client so selections survive paging.
    /// </summary>
    protected HiddenField hiddenCatIDs;
    /// <summary>
    /// List that is rebound after a delete and, when RefreshParent is set, after an update.
    /// </summary>
    private IBaseViewList _BasePageParent;
    private GridView _ugrv_list_parent;
    private IBaseViewList _BasePage;
    private AtlasControlToolkit.ModalPopupProperties _Mpp;
    private Panel _upnl_Entry;
    private Panel _upnl_Lookup;
    private Panel _PnlFindLookup;
    private Panel _upnl_Tree;
    private Label _ulbl_Error;
    private Label _ulbl_title_form;
    /// <summary>
    /// Picks the session list ("listrows1" to "listrows3") and names the client-side checkbox
    /// array.
    /// </summary>
    protected int _Position;

    public IBaseViewList BasePageParent
    {
        get { return _BasePageParent; }
        set { _BasePageParent = value; }
    }
    public GridView ugrv_list_parent
    {
        get { return _ugrv_list_parent; }
        set { _ugrv_list_parent = value; }
    }
    public IBaseViewList BasePage
    {
        get { return _BasePage; }
        set { _BasePage = value; }
    }
    public AtlasControlToolkit.ModalPopupProperties Mpp
    {
        get { return _Mpp; }
        set { _Mpp = value; }
    }
    public Panel upnl_Entry
    {
        get { return _upnl_Entry; }
        set { _upnl_Entry = value; }
    }
    public Panel upnl_Lookup
    {
        get { return _upnl_Lookup; }
        set { _upnl_Lookup = value; }
    }
    public Panel PnlFindLookup
    {
        get { return _PnlFindLookup; }
        set { _PnlFindLookup = value; }
    }
    public Panel upnl_Tree
    {
        get { return _upnl_Tree; }
        set { _upnl_Tree = value; }
    }
    public Label ulbl_Error
    {
        get { return _ulbl_Error; }
        set { _ulbl_Error = value; }
    }
    public Label ulbl_title_form
    {
        get { return _ulbl_title_form; }
        set { _ulbl_title_form = value; }
    }

    public GridView GetList()
    {
        return this.ugrv_list;
    }

    public int Position
    {
        get { return _Position; }
        // Setting the value registers one client array entry per current row, so it only lists
        // checkboxes if the grid already has rows; for example, Position 2 fills the array
        // "CheckBoxIDs2" with quoted checkbox ClientIDs.
        set
        {
            _Position = value;
            CheckBox uchk_delete;
            foreach (GridViewRow row in ugrv_list.Rows)
            {
                uchk_delete = (CheckBox)row.FindControl("uchk_delete");
                Page.ClientScript.RegisterArrayDeclaration("CheckBoxIDs" + Position, "'" + uchk_delete.ClientID + "'");
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    public void ugrv_list_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (BasePage != null)
        {
            // Passes the popup properties and title label along so the base page can open and
            // title its entry form.
            Exception ex = BasePage.ugrv_list_RowCommand(sender, e, this.Mpp, ulbl_title_form);
            UtilityUI.ShowError(ex, ulbl_Error);
        }
    }
    public void ugrv_list_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (BasePage != null)
        {
            Exception ex = BasePage.ugrv_list_RowCreated(sender, e);

            // Only data rows carry the delete checkbox, so header, footer and pager rows are
            // skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                CheckBox uchk_delete = (CheckBox)e.Row.FindControl("uchk_delete");
                // DataItemIndex counts across the whole data source rather than within the page,
                // so it can index the session list directly; the checkbox handlers parse it back
                // from the tooltip.
                string tp = e.Row.DataItemIndex.ToString();
                uchk_delete.ToolTip = tp;
            }
            UtilityUI.ShowError(ex, ulbl_Error);
        }
    }
    public void ugrv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        if (BasePage != null)
        {
            // Runs before the base page changes the page, while ugrv_list.PageIndex and Rows still
            // describe the page being left, so its checkbox states get saved to hiddenCatIDs.
            selectedCheckboxes(ugrv_list.PageIndex, ugrv_list.PageSize);
            Exception ex = BasePage.ugrv_list_PageIndexChanging(sender, e);
            UtilityUI.ShowError(ex, ulbl_Error);
        }
    }
    public void ubtn_Delete_Click(object sender, ImageClickEventArgs e)
    {
        if (BasePage != null)
        {
           Exception ex=BasePage.ubtn_Delete_Click(sender, e);

           // The parent is rebound with both flags set after the delete is handled.
           if (BasePageParent != null)
           {
               BasePageParent.BindList(true,true);
           }
           UtilityUI.ShowError(ex, ulbl_Error);

        }
    }
    /// <summary>
    /// Rows whose "Type" data key is "H" refuse editing unless ForceEdit is set. The entry style
    /// then decides between in-row editing and opening the entry form, and any resulting error is
    /// shown as a browser alert.
    /// </summary>
    protected void ugrv_list_RowEditing(object sender, GridViewEditEventArgs e)
    {
        if (BasePage != null)
        {
            Exception ex = null;
            // This local shadows the field and refers to the grid that raised the event.
            GridView ugrv_list = (GridView)sender;
            try
            {
                string type = (string)ugrv_list.DataKeys[e.NewEditIndex].Values["Type"];

                
                if (type.Equals("H") && !BasePage.GetViewListProperties().ForceEdit)
                {
                    ex = new Exception("Data ini tidak bisa diedit detilnya!");
                    UtilityUI.ShowError(ex, ulbl_Error);
                    // Cancelling stops the grid from entering edit mode for the refused row.
                    e.Cancel = true;
                    return;
                }
            }
            catch (Exception)
            {
             
            }
            int entryStyle = BasePage.GetViewListProperties().EntryStyle;
            if (entryStyle == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow || entryStyle == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Description)
            {
                // Loads the edited row's data keys into the base page's data object before the
                // base page handles the edit.
                UtilityUI.SetDataKeysFromGridView((GridView)sender, e.NewEditIndex, (BaseBO)((BaseViewList)BasePage).dc);
                bool RefreshFilter = BasePage.GetViewListProperties().RefreshFilter;
                // The filter form is rebound and the list refreshed only for the first-position
                // list, and only when RefreshFilter is on.
                if (RefreshFilter && Position == 1)
                {
                    BasePage.BindDataFormEntry(((BaseViewList)BasePage).ugrv_filter, Position);
                    BasePage.BindList(true);
                }
                
                ex = BasePage.ugrv_list_RowEditing(sender, e);
            }
            else if ((entryStyle & (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Form) == (int)WebEnumCollection.ViewListPropertiesEntryStyle.GridView_EditRow_Form)
            {
                // The form style is tested as a bit flag, so any entryStyle containing the
                // GridView_EditRow_Form bit lands here unless it matched an in-row style first;
                // only the entry panel is left visible.
                this.upnl_Entry.Visible = true;
                this.upnl_Lookup.Visible = false;
                this.upnl_Tree.Visible = false;
                this.PnlFindLookup.Visible = false;

                this.ugrv_list.SelectedIndex = e.NewEditIndex;
                // A synthetic "Select" command with the row index as its argument lets the base
                // page treat the edit as a row selection.
                CommandEventArgs CommandEvent = new CommandEventArgs("Select", e.NewEditIndex.ToString());
                GridViewCommandEventArgs GridViewCommand = new GridViewCommandEventArgs(this.ugrv_list, CommandEvent);
                ex = BasePage.ugrv_list_RowCommand(sender, GridViewCommand, this.Mpp, ulbl_title_form);
            }
            if (ex != null)
            {
                // Line breaks are removed and double quotes turned into single quotes so the text
                // fits inside a double-quoted script literal; for example, a message reading say
                // "hi" becomes alert("say 'hi'").
                string msg = UtilityUI.GetExceptionMessage(ex).Replace("\r", "").Replace("\n", "").Replace("\"", "\'");
                String csname1 = "PopupError";
                string script = "alert(\"" + msg + "\")";
                // Registered under the key "PopupError" and the sender's type, so only one such
                // alert block is emitted per request for that pair.
                this.Page.ClientScript.RegisterClientScriptBlock(sender.GetType(), csname1, script, true);
            }
        }
    }
    protected void ugrv_list_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        // Leaves edit mode before the base page runs the update.
        this.ugrv_list.EditIndex = -1;
        if (BasePage != null)
        {
            Exception ex = BasePage.ugrv_list_RowUpdating(sender, e);
            UtilityUI.ShowError(ex, ulbl_Error);
            // An inner exception whose message is "1" is shown in black; any other outcome is
            // shown in red.
            if (ex.InnerException != null && ex.InnerException.Message=="1")
                ulbl_Error.ForeColor = System.Drawing.Color.Black;
            else
                ulbl_Error.ForeColor = System.Drawing.Color.Red;
           
            bool RefreshParent = BasePage.GetViewListProperties().RefreshParent;
            if (RefreshParent && BasePageParent!=null)
                this.BasePageParent.BindList(true,true);
        }
    }

    protected void ugrv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        if (BasePage != null)
        {
            Exception ex = BasePage.ugrv_list_RowCancelingEdit(sender, e);
            UtilityUI.ShowError(ex, ulbl_Error);
        }
    }

    /// <summary>
    /// The header checkbox copies its state to every row checkbox on the current page and sets
    /// Selected on the matching BaseBO, found through the index stored in each row's tooltip. Only
    /// Positions 1, 2 and 3 map to a session list.
    /// </summary>
    protected void uchk_hdelete_CheckedChanged(object sender, EventArgs e)
    {
        bool selected=false;
        IList listrows = null;
        switch(Position){
            case 1: listrows = (IList)this.Page.Session["listrows1"]; break;
            case 2: listrows = (IList)this.Page.Session["listrows2"]; break;
            case 3: listrows = (IList)this.Page.Session["listrows3"]; break;
        }
 
        foreach (GridViewRow row in ugrv_list.Rows)
        {
            CheckBox uchk_delete = (CheckBox)row.FindControl("uchk_delete");
            uchk_delete.Checked = ((CheckBox)sender).Checked;
            string tp = uchk_delete.ToolTip;
            int indx = Int32.Parse(tp);
            selected = uchk_delete.Checked;
            BaseBO obj = (BaseBO)listrows[indx];
            obj.Selected = selected;
        }
    }

    /// <summary>
    /// Updates Selected on the single BaseBO whose list index is stored in the clicked checkbox's
    /// tooltip.
    /// </summary>
    protected void uchk_delete_CheckedChanged(object sender, EventArgs e)
    {
        IList listrows = null;
        switch (Position)
        {
            case 1: listrows = (IList)this.Page.Session["listrows1"]; break;
            case 2: listrows = (IList)this.Page.Session["listrows2"]; break;
            case 3: listrows = (IList)this.Page.Session["listrows3"]; break;
        }
        string tp = ((CheckBox)sender).ToolTip;
        int indx = Int32.Parse(tp);
        BaseBO obj = (BaseBO)listrows[indx];
        obj.Selected = ((CheckBox)sender).Checked;
    }
    protected void ugrv_list_DataBound(object sender, EventArgs e)
    {
        // The bottom pager row is made visible whenever HalCount is greater than 1, even if the
        // grid had hidden it.
        GridViewRow bottomPagerRow = this.ugrv_list.BottomPagerRow;
        if (bottomPagerRow != null)
        {
            if (!bottomPagerRow.Visible)
            {
                if (ugrv_list.HalCount > 1)
                    bottomPagerRow.Visible = true;
            }
        }
    }
    protected void ugrv_list_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // Header and footer rows have a negative RowIndex and are skipped.
        if (e.Row.RowIndex < 0)
            return;

        // The current values of every field of the shared data object are saved first, because the
        // steps below overwrite it with this row's keys; the loop at the end puts the saved values
        // back.
        IDataControlUI obj = ((BaseViewList)BasePage).dc;
        string[] fields = obj.GetFields();
        object[] values= new object[fields.Length];
        for (int i = 0; i < values.Length; i++)
        {
            string fieldname = fields[i];
            values[i] = obj.GetValue(fieldname);
        }

        int ValidatedCol = ((ViewListProperties)obj.GetProperties()).ValidatedCol;
        
        UtilityUI.SetDataKeysFromGridView((GridView)sender, e.Row.RowIndex, (BaseBO)obj);
        obj.SetPageKey(System.Web.HttpContext.Current);

        // Absolute row number; for example, PageIndex 1, PageSize 10 and RowIndex 4 give 14, so
        // only the row whose number equals the object's "Nourut" value gets validated.
        int realrow = ((GridView)sender).PageIndex * ((GridView)sender).PageSize + e.Row.RowIndex;
        Exception exerr = null;
        if (realrow == (int)obj.GetProperty("Nourut").GetValue(obj, null)) 
            exerr = obj.ValidateValue(HttpContext.Current);
        
        // The label ID is built from ValidatedCol; for example, 3 gives "ulbl_LabelVal3". A
        // missing label just skips the highlight.
        Label ulbl_val = (Label)e.Row.FindControl("ulbl_LabelVal" + ValidatedCol);
        if (exerr != null && ulbl_val != null)
        {
            ulbl_val.ForeColor = System.Drawing.Color.Red;
            ulbl_val.ToolTip = exerr.Message;
        }
        for (int i = 0; i < values.Length; i++)
        {
            string fieldname = fields[i];
            obj.SetValue(fieldname, values[i]);
        }
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            CheckBox uchk_delete = (CheckBox)e.Row.FindControl("uchk_delete");
            // Restores the checked state that hiddenCatIDs saved for this row.
            GetChekBoxChecked(uchk_delete, e.Row.RowIndex);
        }
    }

    /// <summary>
    /// Each stored absolute index is made page-relative by subtracting PageIndex * PageSize; for
    /// example, "23" on page 2 with size 10 gives 3, so row 3 gets checked. Indexes from other
    /// pages give values that match no row. The method only checks boxes, never unchecks them.
    /// </summary>
    protected void GetChekBoxChecked(CheckBox cb, int _RowIndex)
    {
        string[] Ids = new string[] { };

        if (hiddenCatIDs.Value != string.Empty)
        {
            Ids = hiddenCatIDs.Value.Split(new char[] { '|' });
        }
        foreach (string Id in Ids)
        {
            int index = Int32.Parse(Id) - this.ugrv_list.PageIndex * ugrv_list.PageSize;
            if (_RowIndex == index)
            {
                cb.Checked = true;
            }
        }
    }

    /// <summary>
    /// Merges the current page into hiddenCatIDs: checked rows are added if missing, unchecked rows
    /// are removed, and entries from other pages are kept. For example, "5|14" on page 1 with size
    /// 10, with row 4 unchecked and row 7 checked, becomes "5|17". Entries are matched as strings,
    /// in the decimal form this method writes.
    /// </summary>
    protected void selectedCheckboxes(int pageIndex, int pageSize)
    {
        string[] Ids = new string[] {};

        if (hiddenCatIDs.Value != string.Empty)
        {
            Ids = hiddenCatIDs.Value.Split(new char[] { '|' });
        }
        ArrayList arrCheckedIDs = new ArrayList();
        string strIndex = "0";
        if (Ids.Length != 0)
        {
            arrCheckedIDs.AddRange(Ids);
        }
        foreach (GridViewRow row in ugrv_list.Rows)
        {
            // The delete checkbox is looked up in the row's first cell.
            CheckBox uchk_delete = (CheckBox)row.Cells[0].FindControl("uchk_delete");
            int index = pageIndex * pageSize + row.RowIndex;
            strIndex = index.ToString();
            if (uchk_delete.Checked)
            {
                if (!arrCheckedIDs.Contains(strIndex))
                {

                    arrCheckedIDs.Add(strIndex);
                }
            }
            else
            {
                if (arrCheckedIDs.Contains(strIndex))
                {
                    arrCheckedIDs.Remove(strIndex);
                }
            }
        }
        Ids = (string[])arrCheckedIDs.ToArray(typeof(string));
        // An empty list is written back as an empty string, which both readers treat as no
        // selections.
        hiddenCatIDs.Value = string.Join("|", Ids);
    }
}
