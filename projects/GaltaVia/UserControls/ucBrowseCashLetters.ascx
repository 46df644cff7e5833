<%@ Control Language="C#" Inherits="ucBrowseCashLetters" %>
<asp:ObjectDataSource ID="odsCashLetters" runat="server" TypeName="X9Wrapper" SelectMethod="SummaryByCashLetter" OnSelecting="odsCashLetters_Selecting" OnSelected="odsCashLetters_Selected" />
<asp:Repeater ID="rptCashLetters" runat="server" DataSourceID="odsCashLetters" OnItemDataBound="rptCashLetters_ItemDataBound" OnItemCommand="rptCashLetters_ItemCommand">
<HeaderTemplate><table border="1" cellspacing="0" cellpadding="3"><tr><th>CashLetter</th><th>Items</th><th>Amount</th><th>Duplicates</th><th>Dups Returned</th><th>Marked for Return</th><th>Returned</th></tr></HeaderTemplate>
<ItemTemplate><tr><td><asp:LinkButton ID="hylCashLetter" runat="server" CommandName="Select" CommandArgument='<%# Eval("CLID") %>' Text='<%# Eval("X9CashLetterID") %>' /></td>
<td><asp:Label ID="lblNumItems" runat="server" Text='<%# Eval("NumItems") %>' /></td>
<td><%# Eval("TotalItemAmount", "{0:N2}") %></td>
<td><asp:LinkButton ID="hylDuplicates" runat="server" CommandName="ShowDuplicates" CommandArgument='<%# Eval("CLID") %>' Text='<%# Eval("NumDuplicateItemsDetected") %>' /><asp:Label ID="lblDuplicates" runat="server" Text='<%# Eval("NumDuplicateItemsDetected") %>' /></td>
<td><asp:LinkButton ID="hylDupsReturned" runat="server" CommandName="ShowDupsReturned" CommandArgument='<%# Eval("CLID") %>' Text='<%# Eval("NumDuplicateItemsReturned") %>' /><asp:Label ID="lblDupsReturned" runat="server" Text='<%# Eval("NumDuplicateItemsReturned") %>' /></td>
<td><asp:LinkButton ID="hylMarkedReturn" runat="server" CommandName="ShowMarkedReturn" CommandArgument='<%# Eval("CLID") %>' Text='<%# Eval("NumItemsMarkedForReturn") %>' /><asp:Label ID="lblMarkedReturn" runat="server" Text='<%# Eval("NumItemsMarkedForReturn") %>' /></td>
<td><asp:LinkButton ID="hylReturned" runat="server" CommandName="ShowReturned" CommandArgument='<%# Eval("CLID") %>' Text='<%# Eval("NumItemsReturned") %>' /><asp:Label ID="lblReturned" runat="server" Text='<%# Eval("NumItemsReturned") %>' /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<asp:Label ID="lblNoneFound" runat="server" Text="None found." Visible="false" />
