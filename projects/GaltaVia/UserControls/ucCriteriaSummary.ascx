<%@ Control Language="C#" Inherits="GaltaVia.ucCriteriaSummary" %>
<asp:Label ID="lblSummary" runat="server" />
