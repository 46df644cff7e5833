<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="ChangeMyPassword" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:ChangePassword ID="ChangePassword1" runat="server" ContinueDestinationPageUrl="~/ChangeMyPassword.aspx" />
</asp:Content>
