namespace GaltaVia
{
    public partial class ucBrowseItems
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::System.Web.UI.WebControls.GridView grdMatches;
        protected global::System.Web.UI.WebControls.Panel pnlPageSizeSelector;
        protected global::System.Web.UI.WebControls.Panel pnlStatusFilter;
        protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    }
}
