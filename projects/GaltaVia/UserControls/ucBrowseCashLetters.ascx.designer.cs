public partial class ucBrowseCashLetters
{
    protected global::System.Web.UI.WebControls.Label lblNoneFound;
    protected global::System.Web.UI.WebControls.Repeater rptCashLetters;
}
