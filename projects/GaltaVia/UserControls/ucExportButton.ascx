<%@ Control Language="C#" Inherits="ExportButton" %>
<asp:ImageButton ID="btnExport" runat="server" AlternateText="Export" OnClick="btnExport_Click" />
