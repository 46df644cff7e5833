<%@ Control Language="C#" Inherits="ucBrowseFiles" %>
<asp:ObjectDataSource ID="odsFiles" runat="server" TypeName="X9Wrapper" SelectMethod="SummaryByFile" OnSelecting="odsFiles_Selecting" />
<asp:Repeater ID="rptFiles" runat="server" OnItemDataBound="rptFiles_ItemDataBound" OnItemCommand="rptFiles_ItemCommand">
<HeaderTemplate><asp:Label ID="lblDate" runat="server" Font-Bold="true" />
<table border="1" cellspacing="0" cellpadding="3"><tr><th>File</th><th>Items</th><th>Amount</th><th>Duplicates</th><th>Dups Returned</th><th>Waiting Review</th><th>Marked for Return</th><th>Returned</th><th>Returned Amount</th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><asp:LinkButton ID="hylFile" runat="server" CommandName="Select" CommandArgument='<%# Eval("FileID") %>' /><asp:Label ID="lblFile" runat="server" /></td>
<td><asp:Label ID="lblNumItems" runat="server" Text='<%# Eval("NumItems") %>' /></td>
<td><asp:Label ID="lblAmount" runat="server" Text='<%# Eval("TotalItemAmount", "{0:N2}") %>' /></td>
<td><asp:LinkButton ID="hylFileDuplicates" runat="server" CommandName="ShowDuplicates" CommandArgument='<%# Eval("FileID") %>' Text='<%# Eval("NumDuplicateItemsDetected") %>' /><asp:Label ID="lblFileDuplicates" runat="server" Text='<%# Eval("NumDuplicateItemsDetected") %>' /></td>
<td><asp:LinkButton ID="hylFileDupsReturned" runat="server" CommandName="ShowDupsReturned" CommandArgument='<%# Eval("FileID") %>' Text='<%# Eval("NumDuplicateItemsReturned") %>' /><asp:Label ID="lblFileDupsReturned" runat="server" Text='<%# Eval("NumDuplicateItemsReturned") %>' /></td>
<td><asp:LinkButton ID="hylFileWaitingReview" runat="server" CommandName="ShowWaitingReview" CommandArgument='<%# Eval("FileID") %>' Text='<%# Eval("NumItemsWaitingReview") %>' /><asp:Label ID="lblFileWaitingReview" runat="server" Text='<%# Eval("NumItemsWaitingReview") %>' /></td>
<td><asp:LinkButton ID="hylFileMarkedReturn" runat="server" CommandName="ShowMarkedReturn" CommandArgument='<%# Eval("FileID") %>' Text='<%# Eval("NumItemsMarkedForReturn") %>' /><asp:Label ID="lblFileMarkedReturn" runat="server" Text='<%# Eval("NumItemsMarkedForReturn") %>' /></td>
<td><asp:LinkButton ID="hylFileReturned" runat="server" CommandName="ShowReturned" CommandArgument='<%# Eval("FileID") %>' Text='<%# Eval("NumItemsReturned") %>' /><asp:Label ID="lblFileReturned" runat="server" Text='<%# Eval("NumItemsReturned") %>' /></td>
<td><asp:Label ID="lblTotalReturnedItemAmount" runat="server" Text='<%# Eval("TotalReturnedWithMarkedItemAmount", "{0:N2}") %>' /></td>
<td><asp:LinkButton ID="hylFileRemove" runat="server" CommandName="RemoveFile" CommandArgument='<%# Eval("FileID") %>' Text="Delete" OnClientClick="return confirm('Delete this file?');" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<asp:Label ID="lblNoneFound" runat="server" Text="No files found." Visible="false" />
