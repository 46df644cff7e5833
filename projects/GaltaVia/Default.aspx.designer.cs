public partial class _Default
{
    protected global::System.Web.UI.WebControls.Login Login1;
    protected global::System.Web.UI.WebControls.Panel pnlLogin;
    protected global::System.Web.UI.WebControls.Panel pnlNotAuthorized;
}
