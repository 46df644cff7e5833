namespace GaltaVia
{
    public partial class ucPopupCalendar
    {
        protected global::System.Web.UI.WebControls.Calendar Calendar;
        protected global::System.Web.UI.WebControls.Panel CalendarContent;
        protected global::System.Web.UI.WebControls.TextBox TextBoxDate;
    }
}
