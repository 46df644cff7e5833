<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9DBMaintenance" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  Purge keeps the files of the last 100 dates files were received on and 100 days of the activity log.
  <asp:Button ID="btnPurge" runat="server" Text="Purge" OnClick="btnPurge_Click" />
</asp:Content>
