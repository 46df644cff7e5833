public partial class X9MasterPage
{
    protected global::System.Web.UI.WebControls.LoginStatus LoginStatus1;
    protected global::System.Web.UI.HtmlControls.HtmlTableCell Td1;
    protected global::System.Web.UI.WebControls.Label lblPageTitle;
    protected global::System.Web.UI.WebControls.Panel pnlHorizontalMenu;
    protected global::System.Web.UI.WebControls.Panel pnlLogoutInfo;
    protected global::System.Web.UI.WebControls.Panel pnlVerticalMenu;
    protected global::System.Web.UI.WebControls.Table tblMessage;
}
