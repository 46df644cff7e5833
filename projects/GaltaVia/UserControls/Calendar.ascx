<%@ Control Language="C#" Inherits="ucCalendar" %>
<asp:TextBox ID="txtDateName" runat="server" style="display:none" />
<asp:Calendar ID="Calendar" runat="server" OnSelectionChanged="Calendar_SelectionChanged" />
<asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
