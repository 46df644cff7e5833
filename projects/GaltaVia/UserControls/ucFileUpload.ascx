<%@ Control Language="C#" Inherits="ucFileUpload" %>
<asp:FileUpload ID="FileUploadMain" runat="server" /><asp:Button ID="ButtonAttach" runat="server" Text="Attach" OnClick="ButtonAttach_Click" />
