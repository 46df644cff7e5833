<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="X9FindReturn" %>
<%@ Register TagPrefix="uc" TagName="CriteriaSummary" Src="~/UserControls/ucCriteriaSummary.ascx" %>
<%@ Register TagPrefix="uc" TagName="BrowseItems" Src="~/UserControls/ucBrowseItems.ascx" %>
<%@ Register TagPrefix="uc" TagName="ItemDetail" Src="~/UserControls/ucItemDetail.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="pnlSearch" runat="server">
File: <asp:DropDownList ID="ddlFindFile" runat="server" /> Show the first <asp:DropDownList ID="ddlLimitSearch" runat="server"><asp:ListItem>100</asp:ListItem><asp:ListItem>500</asp:ListItem><asp:ListItem>1000</asp:ListItem></asp:DropDownList> items<br />
Status: <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" />
<table>
  <tr><th>Field</th><th></th><th>From</th><th>To</th><th></th><th></th></tr>
  <tr><td>Payor endorsement date</td><td></td><td><asp:TextBox ID="txtFindDateLow" runat="server" /></td><td><asp:TextBox ID="txtFindDateHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindDateSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindDate" runat="server" Text="Find" OnClick="btnFindDate_Click" /></td></tr>
  <tr><td>Routing</td><td></td><td><asp:TextBox ID="txtFindRoutingNumLow" runat="server" /></td><td><asp:TextBox ID="txtFindRoutingNumHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindRoutingNumSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindRoutingNum" runat="server" Text="Find" OnClick="btnFindRoutingNum_Click" /></td></tr>
  <tr><td>Sequence #</td><td></td><td><asp:TextBox ID="txtFindSeqNumLow" runat="server" /></td><td><asp:TextBox ID="txtFindSeqNumHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindSeqNumSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindSeqNum" runat="server" Text="Find" OnClick="btnFindSeqNum_Click" /></td></tr>
  <tr><td>Payor bank endorsement date</td><td></td><td><asp:TextBox ID="txtFindPayorEndorseDateLow" runat="server" /></td><td><asp:TextBox ID="txtFindPayorEndorseDateHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindPayorEndorseDateSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindPayorEndorseDate" runat="server" Text="Find" OnClick="btnFindPayorEndorseDate_Click" /></td></tr>
  <tr><td>Payor bank sequence #</td><td></td><td><asp:TextBox ID="txtFindPayorSeqNumLow" runat="server" /></td><td><asp:TextBox ID="txtFindPayorSeqNumHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindPayorSeqNumSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindPayorSeqNum" runat="server" Text="Find" OnClick="btnFindPayorSeqNum_Click" /></td></tr>
  <tr><td>Payor DIN</td><td></td><td><asp:TextBox ID="txtFindAccountNumLow" runat="server" /></td><td><asp:TextBox ID="txtFindAccountNumHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindAccountNumSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindAccountNum" runat="server" Text="Find" OnClick="btnFindAccountNum_Click" /></td></tr>
  <tr><td>Check #</td><td></td><td><asp:TextBox ID="txtFindCheckNumLow" runat="server" /></td><td><asp:TextBox ID="txtFindCheckNumHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindCheckNumSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindCheckNum" runat="server" Text="Find" OnClick="btnFindCheckNum_Click" /></td></tr>
  <tr><td>Amount</td><td></td><td><asp:TextBox ID="txtFindAmountLow" runat="server" /></td><td><asp:TextBox ID="txtFindAmountHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFindAmountSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindAmount" runat="server" Text="Find" OnClick="btnFindAmount_Click" /></td></tr>
  <tr><td>FRB DIN</td><td></td><td><asp:TextBox ID="txtFindFRBDINLow" runat="server" /></td><td><asp:TextBox ID="txtFindFRBDINHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFRBDINSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindFRBDIN" runat="server" Text="Find" OnClick="btnFindFRBDIN_Click" /></td></tr>
  <tr><td>FRB DIN date</td><td></td><td><asp:TextBox ID="txtFindFRBDINDateLow" runat="server" /></td><td><asp:TextBox ID="txtFindFRBDINDateHigh" runat="server" /></td><td><asp:CheckBox ID="cbxFRBDINDateSortBy" runat="server" Text="Sort" /></td><td><asp:Button ID="btnFindFRBDINDate" runat="server" Text="Find" OnClick="btnFindFRBDINDate_Click" /></td></tr>
</table>
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /> <asp:Button ID="btnClearSearch" runat="server" Text="Clear" OnClick="btnClearSearch_Click" />
</asp:Panel>
<asp:Panel ID="pnlMatches" runat="server">
<uc:CriteriaSummary ID="criteriaSummary" runat="server" />
<uc:BrowseItems ID="ucBrowseItems1" runat="server" ShowReturnFiles="true" />
<asp:Button ID="btnSearchMatchesBack" runat="server" Text="New Search" OnClick="btnSearchMatchesBack_Click" />
</asp:Panel>
<asp:Panel ID="pnlSelectedItem" runat="server"><uc:ItemDetail ID="ItemDetail1" runat="server" />
<asp:Button ID="btnBack" runat="server" Text="Back to List" OnClick="ButtonReturnToList_Click" /> <asp:Button ID="btnAccept" runat="server" Text="Accept" OnClick="btnAccept_Click" /></asp:Panel>
</asp:Content>
