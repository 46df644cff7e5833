// Added: the date range filter the pages use (from and to dates); it tells its page when a valid
// range is applied, and otherwise shows its own message and keeps the range in force. A range ends
// at the end of its last day.
using System;
using System.Globalization;

public partial class ucDateRangeFilter : System.Web.UI.UserControl
{
    public enum DateRange { Today, ThisWeek, ThisMonth }

    public event EventHandler NotifyParentHandler;

    public string ErrorMessage
    {
        get { return (string)ViewState["ErrorMessage"] ?? ""; }
        private set { ViewState["ErrorMessage"] = value; }
    }

    public string FromDate
    {
        get { return txtFromDate.Text.Trim(); }
        set { txtFromDate.Text = value; ViewState["FromDate"] = value; }
    }

    /// <summary>The to date; a date without a time means the end of that day.</summary>
    public string ToDate
    {
        get
        {
            DateTime d;
            string s = txtToDate.Text.Trim();
            if (DateTime.TryParse(s, out d) && d.TimeOfDay == TimeSpan.Zero)
                return d.AddDays(1).AddSeconds(-1).ToString(CultureInfo.CurrentCulture);
            return s;
        }
        set { txtToDate.Text = value; ViewState["ToDate"] = value; }
    }

    public DateTime? FromDateTime { get { return ParseDate(FromDate); } }
    public DateTime? ToDateTime { get { return ParseDate(ToDate); } }

    static DateTime? ParseDate(string s)
    {
        DateTime d;
        return DateTime.TryParse(s, out d) ? d : (DateTime?)null;
    }

    public void Reset()
    {
        FromDate = "";
        ToDate = "";
        ErrorMessage = "";
    }

    public void Reset(DateRange range)
    {
        DateTime from = DateTime.Today, to = DateTime.Today;
        if (range == DateRange.ThisWeek)
        {
            from = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
            to = from.AddDays(6);
        }
        else if (range == DateRange.ThisMonth)
        {
            from = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            to = from.AddMonths(1).AddDays(-1);
        }
        Reset();
        FromDate = from.ToShortDateString();
        ToDate = to.ToShortDateString();
    }

    protected void btnApply_Click(object sender, EventArgs e)
    {
        ErrorMessage = "";
        if (FromDateTime == null || ToDateTime == null)
            ErrorMessage = "Please enter valid from and to dates.";
        else if (FromDateTime > ToDateTime)
            ErrorMessage = "The from date must not be after the to date.";
        lblError.Text = ErrorMessage;
        if (ErrorMessage.Length > 0)
        {
            // the range in force stays
            txtFromDate.Text = (string)ViewState["FromDate"] ?? "";
            txtToDate.Text = (string)ViewState["ToDate"] ?? "";
            return;
        }
        ViewState["FromDate"] = txtFromDate.Text;
        ViewState["ToDate"] = txtToDate.Text;
        if (NotifyParentHandler != null)
            NotifyParentHandler(this, EventArgs.Empty);
    }
}
