public partial class ucBrowseBundles
{
    protected global::System.Web.UI.WebControls.Label lblNoneFound;
    protected global::System.Web.UI.WebControls.Repeater rptBundles;
}
