<%@ Control Language="C#" Inherits="ucDateRangeFilter" %>
From <asp:TextBox ID="txtFromDate" runat="server" Columns="10" />
to <asp:TextBox ID="txtToDate" runat="server" Columns="10" />
<asp:Button ID="btnApply" runat="server" Text="Apply" OnClick="btnApply_Click" />
<asp:Label ID="lblError" runat="server" ForeColor="Red" EnableViewState="false" />
