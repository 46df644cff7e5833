public partial class X9BrowseDocument
{
    protected global::System.Web.UI.WebControls.Label lblFileReceivedDateRange;
    protected global::System.Web.UI.WebControls.Label lblNoFilesFound;
    protected global::System.Web.UI.WebControls.MultiView mviewRecordTypes;
    protected global::System.Web.UI.WebControls.Panel pnlBreadCrumb;
    protected global::System.Web.UI.WebControls.Panel pnlBrowseFiles;
    protected global::UserControls_ucBreadCrumb ucBreadCrumb1;
    protected global::ucBrowseBundles ucBrowseBundles1;
    protected global::ucBrowseCashLetters ucBrowseCashLetters1;
    protected global::ucBrowseDups ucBrowseDups1;
    protected global::GaltaVia.ucBrowseItems ucBrowseItems1;
    protected global::ucDateRangeFilter ucFileReceivedDateRange;
    protected global::ucItemDetail ucItemDetail1;
    public new global::X9MasterPage Master { get { return (global::X9MasterPage)base.Master; } }
}
