<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="Exceptions" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  An exception occurred. Please view the Activity Log for more information.
</asp:Content>
