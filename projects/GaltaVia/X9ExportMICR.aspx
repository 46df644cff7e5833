<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="X9ExportMICR" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <asp:Button ID="btnShowExported" runat="server" Text="Show Exported Files" OnClick="btnShowExported_Click" />
  <asp:Button ID="btnHideExported" runat="server" Text="Hide Exported Files" OnClick="btnHideExported_Click" />
  <asp:GridView ID="gvFileList" runat="server" AutoGenerateColumns="false" EmptyDataText="No files to export."
    OnRowDataBound="gvFileList_RowDataBound" OnRowCommand="gvFileList_RowCommand" OnSelectedIndexChanged="gvFileList_SelectedIndexChanged">
    <Columns>
      <asp:TemplateField><ItemTemplate>
        <asp:Button ID="btnGenerate" runat="server" Text="Generate" CommandName="Generate" CommandArgument='<%# Eval("FileID") %>' /></ItemTemplate></asp:TemplateField>
      <asp:BoundField DataField="FileName" HeaderText="File" />
      <asp:BoundField DataField="RecordedDateTime" HeaderText="Received" />
      <asp:CheckBoxField DataField="FileExported" HeaderText="Exported" />
      <asp:CheckBoxField DataField="IsProcessing" HeaderText="Processing" />
      <asp:CheckBoxField DataField="FileLoadIsComplete" HeaderText="Loaded" />
      <asp:BoundField DataField="NumItems" HeaderText="Items" />
      <asp:BoundField DataField="TotalItemAmount" HeaderText="Amount" DataFormatString="{0:C}" />
    </Columns>
  </asp:GridView>
</asp:Content>
