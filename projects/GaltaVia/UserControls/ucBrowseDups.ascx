<%@ Control Language="C#" Inherits="ucBrowseDups" %>
<%@ Register TagPrefix="gv" Namespace="GaltaVia" Assembly="GaltaVia" %>
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/ItemUpdate.js") %>"></script>
<b><asp:Label ID="lblHeader" runat="server" /></b>
<asp:Panel ID="pnlMarkAll" runat="server">Mark all duplicates for return: <asp:DropDownList ID="ddlReturnReasonAll" runat="server" />
  <asp:Button ID="btnMark" runat="server" Text="Mark All" OnClick="btnMark_Click" /></asp:Panel>
<asp:Button ID="btnUnMark" runat="server" Text="Unmark All" OnClick="btnUnMark_Click" />
Rows per page: <asp:DropDownList ID="ddlPageSize" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlPageSize_SelectedIndexChanged">
  <asp:ListItem>25</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>100</asp:ListItem><asp:ListItem>10</asp:ListItem></asp:DropDownList>
<gv:PagedGridView ID="grdMatches" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowCustomPaging="true" CellPadding="3"
  DataKeyNames="ItemID" OnSelectedIndexChanged="grdMatches_SelectedIndexChanged" OnPageIndexChanging="grdMatches_PageIndexChanging" OnRowDataBound="grdMatches_RowDataBound">
  <Columns>
    <asp:CommandField ShowSelectButton="true" SelectText="View" />
    <asp:TemplateField HeaderText="Item"><ItemTemplate><asp:Label ID="lblItemID" runat="server" Text='<%# Eval("ItemID") %>' /> <asp:Label ID="lblDupStatus" runat="server" /> <asp:Label ID="lblDupType" runat="server" /></ItemTemplate></asp:TemplateField>
    <asp:BoundField DataField="FileName" HeaderText="File" />
    <asp:BoundField DataField="SequenceNum" HeaderText="Sequence #" />
    <asp:BoundField DataField="RoutingNum" HeaderText="Routing" />
    <asp:BoundField DataField="OnUs" HeaderText="On-Us" />
    <asp:BoundField DataField="ItemAmount" HeaderText="Amount" DataFormatString="{0:N2}" />
    <asp:TemplateField HeaderText="Status"><ItemTemplate><input type="button" id="btnStatus" runat="server" /><asp:Label ID="lblStatus" runat="server" /><asp:TextBox ID="hdnID" runat="server" style="display:none" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Return Reason"><ItemTemplate><asp:DropDownList ID="ddlReasons" runat="server" /><asp:Image ID="imgReasonError" runat="server" ImageUrl="~/Images/Clear.gif" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField HeaderText="Return Routing"><ItemTemplate><asp:TextBox ID="txtRoutingNum" runat="server" Columns="9" Text='<%# Eval("ReturnRoutingNum") %>' /><asp:Image ID="imgRoutingError" runat="server" ImageUrl="~/Images/Clear.gif" /></ItemTemplate></asp:TemplateField>
    <asp:TemplateField><ItemTemplate><input type="button" id="btnSave" runat="server" value="Save" /></ItemTemplate></asp:TemplateField>
  </Columns>
</gv:PagedGridView>
