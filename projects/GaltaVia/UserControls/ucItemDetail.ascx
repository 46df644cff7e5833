<%@ Control Language="C#" Inherits="ucItemDetail" %>
<script type="text/javascript" src="<%= ResolveUrl("~/Scripts/ItemUpdate.js") %>"></script>
<table><tr><td valign="top">
<asp:Image ID="imgMatchFront" runat="server" AlternateText="Front" /><asp:Label ID="lblNoFrontImage" runat="server" Text="No front image" Visible="false" /><br />
<asp:Image ID="imgMatchRear" runat="server" AlternateText="Rear" style="display:none" /><asp:Label ID="lblNoRearImage" runat="server" Text="No rear image" Visible="false" /><br />
<asp:Button ID="ButtonPrint" runat="server" Text="Print Images" />
</td><td valign="top">
<asp:Panel ID="pnlReturnInfo" runat="server">
  <input type="button" id="btnStatus" runat="server" /><input type="hidden" id="hdnStatus" runat="server" /><br />
  <asp:Literal ID="lblReturnReason" runat="server" Text="Return reason: " /><asp:DropDownList ID="ddlReturnReason" runat="server" /><asp:Image ID="imgReasonError" runat="server" ImageUrl="~/Images/Clear.gif" /><br />
  <asp:Literal ID="lblRouting" runat="server" Text="Return routing: " /><input type="text" id="txtRouting" runat="server" maxlength="9" /><asp:Image ID="imgRoutingError" runat="server" ImageUrl="~/Images/Clear.gif" /><br />
  <asp:Literal ID="lblVendor" runat="server" /> <ajax:ComboBox ID="cmbVendor" runat="server" />
</asp:Panel>
<asp:Panel ID="pnlDetailView" runat="server">
<asp:FormView ID="frmDetailView" runat="server"><ItemTemplate><table>
  <tr><td>File:</td><td><%# Eval("FileName") %></td></tr>
  <tr><td>Cash letter / bundle:</td><td><%# Eval("X9CashLetterID") %> / <%# Eval("X9BundleID") %></td></tr>
  <tr><td>Sequence #:</td><td><%# Eval("SequenceNum") %></td></tr>
  <tr><td>Routing:</td><td><%# Eval("RoutingNum") %></td></tr>
  <tr><td>On-Us:</td><td><%# Eval("OnUs") %></td></tr>
  <tr><td>Aux On-Us:</td><td><%# Eval("AuxOnUs") %></td></tr>
  <tr><td>Amount:</td><td><%# Eval("ItemAmount", "{0:N2}") %></td></tr>
  <tr><td>Business date:</td><td><%# Eval("BusinessDate", "{0:d}") %></td></tr>
  <tr><td>Status:</td><td><%# Eval("ItemStatusText") %></td></tr>
</table></ItemTemplate></asp:FormView>
</asp:Panel>
</td></tr></table>
<asp:Panel ID="pnlEndorsements" runat="server">
  <b><asp:Label ID="lblAddendumA" runat="server" /></b><asp:GridView ID="gvwRecordA" runat="server" CellPadding="2" AutoGenerateColumns="false"><Columns><asp:BoundField DataField="X9RecordType" HeaderText="Record" /><asp:BoundField DataField="RoutingNum" HeaderText="Routing" /><asp:BoundField DataField="BusinessDate" HeaderText="Business Date" DataFormatString="{0:d}" /><asp:BoundField DataField="SequenceNum" HeaderText="Sequence #" /><asp:BoundField DataField="TruncatorIndicator" HeaderText="Truncator" /></Columns></asp:GridView>
  <b><asp:Label ID="lblAddendumCD" runat="server" /></b><asp:GridView ID="gvwRecordCD" runat="server" CellPadding="2" AutoGenerateColumns="false"><Columns><asp:BoundField DataField="X9RecordType" HeaderText="Record" /><asp:BoundField DataField="RoutingNum" HeaderText="Routing" /><asp:BoundField DataField="BusinessDate" HeaderText="Business Date" DataFormatString="{0:d}" /><asp:BoundField DataField="SequenceNum" HeaderText="Sequence #" /><asp:BoundField DataField="TruncatorIndicator" HeaderText="Truncator" /></Columns></asp:GridView>
</asp:Panel>
