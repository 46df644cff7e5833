public partial class AMP_X9FindDocument
{
    protected global::ucItemDetail ItemDetail1;
    protected global::System.Web.UI.WebControls.CheckBox cbxFRBDINDateSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFRBDINSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindAccountNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindAmountSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindCheckNumSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindDateSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindDepositAccountSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindItemNumberSortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindRouting1SortBy;
    protected global::System.Web.UI.WebControls.CheckBox cbxFindRouting2SortBy;
    protected global::GaltaVia.ucCriteriaSummary criteriaSummary;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindAmount;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindDate;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindFile;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindItemNumber;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindRouting1;
    protected global::System.Web.UI.WebControls.DropDownList ddlFindRouting2;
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
    protected global::System.Web.UI.WebControls.TextBox txtFindDepositAccountHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindDepositAccountLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINDateHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINDateLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindFRBDINLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindItemNumberHigh;
    protected global::System.Web.UI.WebControls.TextBox txtFindItemNumberLow;
    protected global::System.Web.UI.WebControls.TextBox txtFindRouting1High;
    protected global::System.Web.UI.WebControls.TextBox txtFindRouting1Low;
    protected global::System.Web.UI.WebControls.TextBox txtFindRouting2High;
    protected global::System.Web.UI.WebControls.TextBox txtFindRouting2Low;
    protected global::GaltaVia.ucBrowseItems ucBrowseItems1;
    public new global::X9MasterPage Master { get { return (global::X9MasterPage)base.Master; } }
}
