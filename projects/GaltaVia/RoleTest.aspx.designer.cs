public partial class AMP_RoleTest
{
    protected global::System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.Label lblCurrentUser;
    protected global::System.Web.UI.WebControls.Label lblResults;
}
