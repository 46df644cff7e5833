public partial class X9FindReturn
{
    protected global::ucItemDetail ItemDetail1;
    protected global::System.Web.UI.WebControls.CheckBox cbxFRBDINDateSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFRBDINSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindAccountNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindAmountSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindCheckNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindDateSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindPayorEndorseDateSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindPayorSeqNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindRoutingNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindSeqNumSortBy;
    protected global::GaltaVia.ucCriteriaSummary criteriaSummary;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindFile;
    protected global::System.Web.UI.WebControls.DropDownList ddlLimitSearch;
    protected global::System.Web.UI.WebControls.Panel pnlMatches;
    protected global::System.Web.UI.WebControls.Panel pnlSearch;
    protected global::System.Web.UI.WebControls.Panel pnlSelectedItem;
    protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    protected global::System.Web.UI.WebControls.TextBox txtFindAccountNumHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindAccountNumLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindAmountHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindAmountLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindCheckNumHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindCheckNumLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindDateHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindDateLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINDateHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINDateLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindPayorEndorseDateHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindPayorEndorseDateLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindPayorSeqNumHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindPayorSeqNumLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindRoutingNumHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindRoutingNumLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindSeqNumHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindSeqNumLow;
    protected global::GaltaVia.ucBrowseItems ucBrowseItems1;
    public new global::X9MasterPage Master { get { return (global::X9MasterPage)base.Master; } }
}
