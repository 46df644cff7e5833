public partial class ucDateRangeFilter
{
    protected global::System.Web.UI.WebControls.TextBox txtFromDate;
    protected global::System.Web.UI.WebControls.TextBox txtToDate;
    protected global::System.Web.UI.WebControls.Button btnApply;
    protected global::System.Web.UI.WebControls.Label lblError;
}
