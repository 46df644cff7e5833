public partial class AMP_X9VendorReport
{
    protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
    protected global::ucDateRangeFilter ucDateRangeFilter1;
}
