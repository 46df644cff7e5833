namespace GaltaVia
{
    public partial class ucCriteriaSummary
    {
        protected global::System.Web.UI.WebControls.Label lblSummary;
    }
}
