public partial class ExportButton
{
    protected global::System.Web.UI.WebControls.ImageButton btnExport;
}
