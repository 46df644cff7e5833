<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="SystemStatus" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  System status: running at <%= DateTime.Now %>.<br />
  <%= HttpUtility.HtmlEncode(GaltaVia.Globals.NewX9Query().GetVersions()) %>
</asp:Content>
