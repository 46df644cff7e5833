public partial class ucFolderNav
{
    protected global::System.Web.UI.WebControls.Table TableMain;
}
