<%@ Control Language="C#" Inherits="PrintButton" %>
<asp:Button ID="btnPrint" runat="server" Text="Print" OnClick="btnPrint_Click" />
