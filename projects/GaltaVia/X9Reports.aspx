<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9Reports" %>
<%@ Register TagPrefix="uc" TagName="DateRangeFilter" Src="~/UserControls/ucDateRangeFilter.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <uc:DateRangeFilter ID="ucDateRangeFilter1" runat="server" />
  <rsweb:ReportViewer ID="ReportViewer1" runat="server">
    <LocalReport ReportPath="FileSummary.rdlc" DisplayName="File Summary">
      <DataSources><rsweb:ReportDataSource Name="SummaryByFile" DataSourceId="ObjectDataSource1" /></DataSources>
    </LocalReport>
  </rsweb:ReportViewer>
  <asp:ObjectDataSource ID="ObjectDataSource1" runat="server" TypeName="X9Wrapper" SelectMethod="SummaryByFile" OnSelecting="ObjectDataSource1_Selecting" />
</asp:Content>
