<%@ Control Language="C#" Inherits="UserControls_ucDBLogDisplay" %>
<%@ Register TagPrefix="uc" TagName="DateRangeFilter" Src="~/UserControls/ucDateRangeFilter.ascx" %>
<uc:DateRangeFilter ID="ucDateRangeFilter1" runat="server" />
<asp:CheckBox ID="chkShowTechy" runat="server" Text="Show technical details" AutoPostBack="true" OnCheckedChanged="chkShowTechy_CheckedChanged" />
<dj:DJGridView ID="gvwDBLog" runat="server" AutoGenerateColumns="false" ShowPageSize="false">
  <Columns>
    <asp:BoundField DataField="LogDateTime" HeaderText="Time" />
    <asp:BoundField DataField="LogType" HeaderText="Type" />
    <asp:BoundField DataField="Subject" HeaderText="Subject" />
    <asp:BoundField DataField="Message" HeaderText="Message" />
    <asp:BoundField DataField="UserName" HeaderText="User" />
    <asp:BoundField DataField="TechyInfo" HeaderText="Techy Info" />
  </Columns>
</dj:DJGridView>
