<%@ Control Language="C#" Inherits="GaltaVia.ucPopupCalendar" %>
<asp:TextBox ID="TextBoxDate" runat="server" Columns="10" /><asp:Button ID="ButtonDateDropDown" runat="server" Text="..." OnClick="ButtonDateDropDown_Click" />
<asp:Panel ID="CalendarContent" runat="server" style="display:none">
  <asp:Calendar ID="Calendar" runat="server" OnSelectionChanged="Calendar_SelectionChanged" />
  <asp:Button ID="ButtonCloseDateDropDown" runat="server" Text="Close" OnClick="ButtonCloseDateDropDown_Click" />
</asp:Panel>
