public partial class X9GenReturnICL
{
    protected global::System.Web.UI.WebControls.Button btnShowList;
    protected global::System.Web.UI.WebControls.Button btnTest;
    protected global::System.Web.UI.WebControls.Panel pnlDisplayLog;
    protected global::System.Web.UI.WebControls.Panel pnlItemDetail;
    protected global::System.Web.UI.WebControls.Panel pnlItemList;
    protected global::GaltaVia.ucBrowseItems ucBrowseItems1;
    protected global::UserControls_ucDBLogDisplay ucDBLogDisplay1;
    protected global::ucItemDetail ucItemDetail1;
}
