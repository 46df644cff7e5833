public partial class X9ExportMICR
{
    protected global::System.Web.UI.WebControls.Button btnHideExported;
    protected global::System.Web.UI.WebControls.Button btnShowExported;
    protected global::System.Web.UI.WebControls.GridView gvFileList;
}
