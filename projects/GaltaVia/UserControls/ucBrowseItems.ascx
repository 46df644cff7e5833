<%@ Control Language="C#" Inherits="GaltaVia.ucBrowseItems" %>
<%@ Register TagPrefix="gv" Namespace="GaltaVia" Assembly="GaltaVia" %>
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/ItemUpdate.js") %>"></script>
<asp:Panel ID="pnlStatusFilter" runat="server">Status: <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged" /></asp:Panel>
<asp:Panel ID="pnlPageSizeSelector" runat="server">Rows per page: <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
  <asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem><asp:ListItem>10</asp:ListItem></asp:DropDownList></asp:Panel>
<gv:PagedGridView ID="grdMatches" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" PageSize="25" CellPadding="3"
  DataKeyNames="ItemID,ReturnItemID" EmptyDataText="No items found." OnSelectedIndexChanged="grdMatches_SelectedIndexChanged"
  OnPageIndexChanging="grdMatches_PageIndexChanging" OnRowDataBound="grdMatches_RowDataBound">
  <Columns>
    <asp:CommandField ShowSelectButton="true" SelectText="View" />
    <asp:BoundField DataField="SequenceNum" HeaderText="Sequence #" />
    <asp:BoundField DataField="RoutingNum" HeaderText="Routing" />
    <asp:BoundField DataField="OnUs" HeaderText="On-Us" />
    <asp:BoundField DataField="ItemAmount" HeaderText="Amount" DataFormatString="{0:N2}" />
    <asp:BoundField DataField="BusinessDate" HeaderText="Business Date" DataFormatString="{0:d}" />
    <asp:TemplateField HeaderText="Status"><ItemTemplate><input type="button" id="btnStatus" runat="server" /><asp:Label ID="lblStatus" runat="server" Visible="false" Text='<%# Eval("ItemStatusText") %>' /><asp:TextBox ID="hdnID" runat="server" style="display:none" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Return Reason"><ItemTemplate><asp:DropDownList ID="ddlReasons" runat="server" /><asp:Label ID="lblReason" runat="server" Visible="false" /><asp:Image ID="imgReasonError" runat="server" ImageUrl="~/Images/Clear.gif" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Return Routing"><ItemTemplate><asp:TextBox ID="txtRoutingNum" runat="server" Columns="9" Text='<%# Eval("ReturnRoutingNum") %>' /><asp:Image ID="imgRoutingError" runat="server" ImageUrl="~/Images/Clear.gif" /><asp:DropDownList ID="ddlVendors" runat="server" Visible="false" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate><input type="button" id="btnSave" runat="server" value="Save" /></ItemTemplate></asp:TemplateField>
  </Columns>
</gv:PagedGridView>
