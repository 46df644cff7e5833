<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="X9BrowseDocument" %>
<%@ Register TagPrefix="uc" TagName="DateRangeFilter" Src="~/UserControls/ucDateRangeFilter.ascx" %>
<%@ Register TagPrefix="uc" TagName="BreadCrumb" Src="~/UserControls/ucBreadCrumb.ascx" %>
<%@ Register TagPrefix="uc" TagName="BrowseCashLetters" Src="~/UserControls/ucBrowseCashLetters.ascx" %>
<%@ Register TagPrefix="uc" TagName="BrowseBundles" Src="~/UserControls/ucBrowseBundles.ascx" %>
<%@ Register TagPrefix="uc" TagName="BrowseItems" Src="~/UserControls/ucBrowseItems.ascx" %>
<%@ Register TagPrefix="uc" TagName="BrowseDups" Src="~/UserControls/ucBrowseDups.ascx" %>
<%@ Register TagPrefix="uc" TagName="ItemDetail" Src="~/UserControls/ucItemDetail.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:Label ID="lblFileReceivedDateRange" runat="server" Text="Files received: " /><uc:DateRangeFilter ID="ucFileReceivedDateRange" runat="server" />
<asp:Panel ID="pnlBreadCrumb" runat="server"><asp:Button ID="btnBackHome" runat="server" Text="Files" OnClick="btnBackHome_Click" /> <uc:BreadCrumb ID="ucBreadCrumb1" runat="server" /></asp:Panel>
<asp:MultiView ID="mviewRecordTypes" runat="server" ActiveViewIndex="0" OnActiveViewChanged="mviewRecordTypes_ActiveViewChanged">
  <asp:View runat="server"><asp:Panel ID="pnlBrowseFiles" runat="server" /><asp:Label ID="lblNoFilesFound" runat="server" Text="No files found." Visible="false" /></asp:View>
  <asp:View runat="server"><uc:BrowseCashLetters ID="ucBrowseCashLetters1" runat="server" /></asp:View>
  <asp:View runat="server"><uc:BrowseBundles ID="ucBrowseBundles1" runat="server" /></asp:View>
  <asp:View runat="server"><uc:BrowseItems ID="ucBrowseItems1" runat="server" /></asp:View>
  <asp:View runat="server"><uc:BrowseDups ID="ucBrowseDups1" runat="server" /></asp:View>
  <asp:View runat="server"><uc:ItemDetail ID="ucItemDetail1" runat="server" />
    <asp:Button ID="btnBack" runat="server" Text="Back" OnClick="btnBack_Click" />
    <asp:Button ID="btnAccept" runat="server" Text="Accept" OnClick="btnAccept_Click" />
    <asp:Button ID="btnAcceptAndNext" runat="server" Text="Accept and Next" OnClick="btnAcceptAndNext_Click" />
    <asp:Button ID="btnCancelAndNext" runat="server" Text="Cancel and Next" OnClick="btnCancelAndNext_Click" /></asp:View>
</asp:MultiView>
</asp:Content>
