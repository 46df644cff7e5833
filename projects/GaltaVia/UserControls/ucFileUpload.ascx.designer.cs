public partial class ucFileUpload
{
    protected global::System.Web.UI.WebControls.FileUpload FileUploadMain;
}
