<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9ExportImages" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Button ID="btnShowExported" runat="server" Text="Refresh" OnClick="btnShowExported_Click" />
  <asp:GridView ID="gvFileList" runat="server" AutoGenerateColumns="false" EmptyDataText="No exported cash letters."
    OnRowDataBound="gvFileList_RowDataBound" OnRowCommand="gvFileList_RowCommand">
    <Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:Button ID="btnExport" runat="server" Text="Export Images" CommandName="Generate" CommandArgument='<%# Eval("CashLetterDate") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="CashLetterDate" HeaderText="Cash Letter Date" DataFormatString="{0:d}" />
      <asp:BoundField DataField="FileListing" HeaderText="Files" HtmlEncode="false" />
      <asp:BoundField DataField="IsProcessingListing" HeaderText="Status" HtmlEncode="false" />
    </Columns>
  </asp:GridView>
</asp:Content>
