using System;
using System.Web.UI.WebControls;
using AtlasControlToolkit;

namespace CoreNET.Common.UI
{
    /// <summary>
    /// The list screen as the list controls call it. Each grid handler returns the exception the
    /// control shows, or null for none.
    /// </summary>
    public interface IBaseViewList
    {
        Exception ugrv_list_RowCommand(object sender, GridViewCommandEventArgs e, ModalPopupProperties mpp, Label title);
        Exception ugrv_list_RowCreated(object sender, GridViewRowEventArgs e);
        Exception ugrv_list_PageIndexChanging(object sender, GridViewPageEventArgs e);
        Exception ubtn_Delete_Click(object sender, System.Web.UI.ImageClickEventArgs e);
        Exception ugrv_list_RowEditing(object sender, GridViewEditEventArgs e);
        Exception ugrv_list_RowUpdating(object sender, GridViewUpdateEventArgs e);
        Exception ugrv_list_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e);
        Exception BindList(bool keepPage);
        Exception BindList(bool keepPage, bool endEdit);
        ViewListProperties GetViewListProperties();
        void BindDataFormEntry(GridView form, int position);
        void SetModePage();
    }
}
