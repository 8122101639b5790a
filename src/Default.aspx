<%@ Page Language="C#" Inherits="_Default" %>
<%@ Register TagPrefix="uc" TagName="ViewList" Src="Ascx_ViewList.ascx" %>
<%@ Register TagPrefix="uc" TagName="ViewList2" Src="ViewList2.ascx" %>
<html>
<head><title>Lists</title><style>.selected { background: #ddf; }</style></head>
<body>
<form runat="server">
    <asp:Label ID="ulbl_Error" runat="server" ForeColor="Red" EnableViewState="false" />
    <p>Record: <asp:Label ID="ulbl_title_form" runat="server" /></p>
    <asp:GridView ID="ugrv_filter" runat="server" />
    <asp:Panel ID="upnl_Entry" runat="server" Visible="false"><asp:GridView ID="ugrv_entry" runat="server" /></asp:Panel>
    <asp:Panel ID="upnl_Lookup" runat="server" />
    <asp:Panel ID="upnl_Tree" runat="server" />
    <asp:Panel ID="PnlFindLookup" runat="server" />
    <uc:ViewList2 ID="list1" runat="server" />
    <p>Detail: <asp:Label ID="ulbl_link2" runat="server" /></p>
    <asp:Panel ID="upnl_find2" runat="server" Visible="false" />
    <asp:TreeView ID="utree_filter" runat="server" />
    <asp:Panel ID="pnl_list_detil2" runat="server" Visible="false">
        <h3><asp:Label ID="ulbl_title_list2" runat="server" /></h3>
        <uc:ViewList2 ID="list2" runat="server" />
        <asp:Panel ID="upnl_find3" runat="server" Visible="false" />
        <asp:Panel ID="pnl_list_detil3" runat="server" Visible="false">
            <h3><asp:Label ID="ulbl_title_list3" runat="server" /></h3>
            <uc:ViewList ID="list3" runat="server" />
        </asp:Panel>
    </asp:Panel>
</form>
</body>
</html>
