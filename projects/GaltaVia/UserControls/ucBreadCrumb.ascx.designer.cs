public partial class UserControls_ucBreadCrumb
{
    protected global::System.Web.UI.WebControls.LinkButton hylBCBundle;
    protected global::System.Web.UI.WebControls.LinkButton hylBCCashLetter;
    protected global::System.Web.UI.WebControls.LinkButton hylBCFile;
    protected global::System.Web.UI.WebControls.LinkButton hylBCItem;
    protected global::System.Web.UI.WebControls.Panel pnlBundle;
    protected global::System.Web.UI.WebControls.Panel pnlCashLetter;
    protected global::System.Web.UI.WebControls.Panel pnlFile;
    protected global::System.Web.UI.WebControls.Panel pnlItem;
}
