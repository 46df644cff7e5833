public partial class AMP_X9ExportImages
{
    protected global::System.Web.UI.WebControls.GridView gvFileList;
}
