public partial class AMP_X9UsageReport
{
    protected global::Microsoft.Reporting.WebForms.ReportViewer ReportViewer1;
}
