<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9ImportICL" %>
<%@ Register TagPrefix="uc" TagName="DBLogDisplay" Src="~/UserControls/ucDBLogDisplay.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Panel ID="pnlSelectFile" runat="server">
    ICL file: <asp:FileUpload ID="fupImport" runat="server" />
    <asp:Button ID="btnUpload" runat="server" Text="Import" OnClick="btnUpload_Click" />
  </asp:Panel>
  <asp:Panel ID="pnlDisplayLog" runat="server" Visible="false">
    <uc:DBLogDisplay ID="ucDBLogDisplay1" runat="server" />
    <asp:Button ID="btnReturn" runat="server" Text="Import another file" OnClick="btnReturn_Click" />
  </asp:Panel>
</asp:Content>
