public partial class ucBrowseFiles
{
    protected global::System.Web.UI.WebControls.Label lblNoneFound;
    protected global::System.Web.UI.WebControls.ObjectDataSource odsFiles;
    protected global::System.Web.UI.WebControls.Repeater rptFiles;
}
