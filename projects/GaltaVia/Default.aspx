<%@ Page Language="C#" Inherits="_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>X9 Returns: Sign In</title></head>
<body style="font-family: Arial, sans-serif; font-size: 13px">
<form id="form1" runat="server">
<img src="<%= WebSiteLogo %>" alt="<%= OrganizationName %>" />
<h2><%= OrganizationName %></h2>
<asp:Panel ID="pnlLogin" runat="server">
  <asp:Login ID="Login1" runat="server" DestinationPageUrl="~/AMP/X9BrowseDocument.aspx?M=Home" DisplayRememberMe="false" />
</asp:Panel>
<asp:Panel ID="pnlNotAuthorized" runat="server" Visible="false">You are not authorized to use this site.</asp:Panel>
</form>
</body>
</html>
