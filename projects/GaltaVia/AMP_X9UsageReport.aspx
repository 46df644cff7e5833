<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9UsageReport" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <rsweb:ReportViewer ID="ReportViewer1" runat="server">
    <LocalReport ReportPath="UsageReport.rdlc" DisplayName="Usage by Quarter">
      <DataSources><rsweb:ReportDataSource Name="UsageByQuarter" DataSourceId="ObjectDataSource1" /></DataSources>
    </LocalReport>
  </rsweb:ReportViewer>
  <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="X9Wrapper" SelectMethod="UsageByQuarter" OnSelecting="ObjectDataSource1_Selecting" />
</asp:Content>
