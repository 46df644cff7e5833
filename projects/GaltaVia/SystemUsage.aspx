<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="SystemUsage" %>
<%@ Register TagPrefix="uc" TagName="DateRangeFilter" Src="~/UserControls/ucDateRangeFilter.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:TextBox ID="txtOrderBy" runat="server" Visible="false" />
  <asp:TextBox ID="txtPrevOrderBy" runat="server" Visible="false" />
  <asp:TextBox ID="txtUpDown" runat="server" Visible="false" Text="ASC" />
  <asp:TextBox ID="txtPersonID" runat="server" Visible="false" />
  <asp:Panel ID="pnlSummary" runat="server">
    <uc:DateRangeFilter ID="ucDateRangeFilter1" runat="server" />
    <asp:RadioButtonList ID="rblRange" runat="server" AutoPostBack="true" RepeatDirection="Horizontal" RepeatLayout="Flow">
      <asp:ListItem Value="Day" Selected="True">By day</asp:ListItem>
      <asp:ListItem Value="Week">By week</asp:ListItem>
      <asp:ListItem Value="Month">By month</asp:ListItem>
    </asp:RadioButtonList>
    <asp:CheckBox ID="cbxPaging" runat="server" AutoPostBack="true" Text="Show all rows" />
    <asp:DataGrid ID="grdUsage" runat="server" AutoGenerateColumns="false" AllowSorting="true" PageSize="20">
      <Columns>
        <asp:BoundColumn DataField="ID" HeaderText="ID" />
        <asp:EditCommandColumn EditText="Details" />
        <asp:BoundColumn DataField="Period" HeaderText="Period" SortExpression="PeriodStart" />
        <asp:BoundColumn DataField="UserName" HeaderText="User" SortExpression="UserName" />
        <asp:BoundColumn DataField="Actions" HeaderText="Log Entries" SortExpression="Actions" />
      </Columns>
    </asp:DataGrid>
  </asp:Panel>
  <asp:Panel ID="pnlDetail" runat="server" Visible="false">
    Activity of <asp:Label ID="lblUser" runat="server" />
    <asp:Button ID="btnClose" runat="server" Text="Close" />
    <asp:Table ID="tblUsage" runat="server" />
  </asp:Panel>
</asp:Content>
