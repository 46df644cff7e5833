<%@ Control Language="C#" Inherits="ucFolderNav" %>
<asp:Table ID="TableMain" runat="server" />
