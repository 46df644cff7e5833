public partial class AMP_X9ImportICL
{
    protected global::System.Web.UI.WebControls.FileUpload fupImport;
    protected global::System.Web.UI.WebControls.Panel pnlDisplayLog;
    protected global::System.Web.UI.WebControls.Panel pnlSelectFile;
}
