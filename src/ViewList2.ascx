<%@ Control Language="C#" Inherits="Ascx_ViewList2" %>
<%@ Register Assembly="Site" Namespace="GridViewPaging.Controls" TagPrefix="gvp" %>
<gvp:PagingGridView ID="ugrv_list" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10"
    OnRowCommand="ugrv_list_RowCommand" OnRowCreated="ugrv_list_RowCreated" OnPageIndexChanging="ugrv_list_PageIndexChanging"
    OnRowEditing="ugrv_list_RowEditing" OnRowUpdating="ugrv_list_RowUpdating" OnRowCancelingEdit="ugrv_list_RowCancelingEdit"
    OnDataBound="ugrv_list_DataBound" OnRowDataBound="ugrv_list_RowDataBound">
    <SelectedRowStyle CssClass="selected" />
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:CheckBox ID="chkAll" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_hdelete_CheckedChanged" /></HeaderTemplate>
            <ItemTemplate><asp:CheckBox ID="uchk_delete" runat="server" AutoPostBack="true" OnCheckedChanged="uchk_delete_CheckedChanged" /></ItemTemplate>
        </asp:TemplateField>
        <asp:CommandField ShowSelectButton="true" ShowEditButton="true" />
        <asp:ButtonField CommandName="Print" Text="Cetak" />
    </Columns>
</gvp:PagingGridView>
<asp:HiddenField ID="hiddenCatIDs" runat="server" />
<asp:ImageButton ID="ubtn_Delete" runat="server" AlternateText="Hapus" OnClick="ubtn_Delete_Click" />
