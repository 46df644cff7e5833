namespace GaltaVia
{
    public partial class ucBrowseItems
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;
        protected global::GaltaVia.PagedGridView grdMatches;
        protected global::System.Web.UI.WebControls.Panel pnlPageSizeSelector;
        protected global::System.Web.UI.WebControls.Panel pnlStatusFilter;
        protected global::System.Web.UI.WebControls.RadioButtonList rblStatus;
    }
}
