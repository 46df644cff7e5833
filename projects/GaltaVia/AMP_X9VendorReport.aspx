<%@ Page Language="C#" MasterPageFile="~/X9MasterPage.master" Inherits="AMP_X9VendorReport" %>
<%@ Register TagPrefix="uc" TagName="DateRangeFilter" Src="~/UserControls/ucDateRangeFilter.ascx" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
  <uc:DateRangeFilter ID="ucDateRangeFilter1" runat="server" />
  <rsweb:ReportViewer ID="ReportViewer1" runat="server">
    <LocalReport ReportPath="VendorSummary.rdlc" DisplayName="Vendor Summary">
      <DataSources>
        <rsweb:ReportDataSource Name="SummaryByVendor" DataSourceId="ObjectDataSource3" />
        <rsweb:ReportDataSource Name="GrandItemSummary" DataSourceId="ObjectDataSource4" />
        <rsweb:ReportDataSource Name="SummaryByReturnReason" DataSourceId="ObjectDataSource2" />
      </DataSources>
    </LocalReport>
  </rsweb:ReportViewer>
  <asp:ObjectDataSource ID="ObjectDataSource2" runat="server" TypeName="X9Wrapper" SelectMethod="SummaryByReturnReason" OnSelecting="ObjectDataSource2_Selecting" />
  <asp:ObjectDataSource ID="ObjectDataSource3" runat="server" TypeName="X9Wrapper" SelectMethod="SummaryByVendor" OnSelecting="ObjectDataSource3_Selecting" />
  <asp:ObjectDataSource ID="ObjectDataSource4" runat="server" TypeName="X9Wrapper" SelectMethod="GetGrandItemSummary" OnSelecting="ObjectDataSource4_Selecting" />
</asp:Content>
