public partial class ucCalendar
{
    protected global::System.Web.UI.WebControls.Calendar Calendar;
    protected global::System.Web.UI.WebControls.TextBox txtDateName;
}
