<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="X9GenReturnICL" %>
<%@ Register TagPrefix="uc" TagName="BrowseItems" Src="~/UserControls/ucBrowseItems.ascx" %>
<%@ Register TagPrefix="uc" TagName="ItemDetail" Src="~/UserControls/ucItemDetail.ascx" %>
<%@ Register TagPrefix="uc" TagName="DBLogDisplay" Src="~/UserControls/ucDBLogDisplay.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Panel ID="pnlItemList" runat="server">Items due for return:
  <uc:BrowseItems ID="ucBrowseItems1" runat="server" />
  <asp:Button ID="btnTest" runat="server" Text="Test and Generate Return File" OnClick="btnTest_Click" />
  <asp:Button ID="btnShowList" runat="server" Text="Show All Items" OnClick="btnShowList_Click" /></asp:Panel>
<asp:Panel ID="pnlItemDetail" runat="server" Visible="false"><uc:ItemDetail ID="ucItemDetail1" runat="server" />
  <asp:Button ID="btnBack" runat="server" Text="Back to List" OnClick="btnBack_Click" /></asp:Panel>
<asp:Panel ID="pnlDisplayLog" runat="server" Visible="false"><uc:DBLogDisplay ID="ucDBLogDisplay1" runat="server" />
  <asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" /></asp:Panel>
</asp:Content>
