public partial class ucBrowseDups
{
    protected global::System.Web.UI.WebControls.Button btnMark;
    protected global::System.Web.UI.WebControls.Button btnUnMark;
    protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
    protected global::System.Web.UI.WebControls.DropDownList ddlReturnReasonAll;
    protected global::GaltaVia.PagedGridView grdMatches;
    protected global::System.Web.UI.WebControls.Label lblHeader;
    protected global::System.Web.UI.WebControls.Panel pnlMarkAll;
}
