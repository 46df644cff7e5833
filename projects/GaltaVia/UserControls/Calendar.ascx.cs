/*
 * Wraps a Calendar control as a pop-up date picker whose date is exchanged as a short date string.
 * The parent shows it, optionally with a starting date, and receives NotifyParentHandler when the
 * user picks a date or closes it; both paths hide the control first.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using X9ToOracle;

public partial class ucCalendar : System.Web.UI.UserControl
{
    private string _SelectedDate;
    public string SelectedDate 
    { 
        // The field is only set during the current request, so on a postback the value comes from
        // ViewState, where both the setter and the selection handler store it.
        get { return _SelectedDate ?? (string)ViewState["SelectedDate"]; }

        set 
        { 
            // Null or empty input is ignored, which keeps the previous date.
            if(!string.IsNullOrEmpty(value))
            {
                try
                {
                    Calendar.SelectedDate = DateTime.Parse(value.ToString());
                    Calendar.VisibleDate = Calendar.SelectedDate;


                }
                catch
                {
                    // Any string DateTime.Parse rejects falls back to today; for example, "abc"
                    // selects today's date.
                    Calendar.SelectedDate = DateTime.Today;
                    Calendar.VisibleDate = Calendar.SelectedDate;
                }
                _SelectedDate = Calendar.SelectedDate.ToShortDateString();
                ViewState["SelectedDate"] = _SelectedDate;
            }
                }
    }


    public string DateName 
    { 
        get 
        {
            return txtDateName.Text; 
        }
        
        set
        {
            txtDateName.Text = value.ToString(); 
        }

    }

    public void Show()
    {
        this.Visible = true;
    }

    public void Show(string Date)
    {
        // Goes through the property so the calendar also pages to that date's month via
        // VisibleDate.
        SelectedDate = Date;
        this.Visible = true;

    }

    public void Hide()
    {
        this.Visible = false;
    }


    protected void Page_Load(object sender, EventArgs e)
    {
    }

    public event EventHandler NotifyParentHandler;
    private void NotifyParent()
    {
        if (NotifyParentHandler != null)
            NotifyParentHandler(this, new EventArgs());
    }



    protected void Calendar_SelectionChanged(object sender, EventArgs e)
    {
        // A selection is recorded only while the picker is shown.
        if (this.Visible == true)
        {
            _SelectedDate = Calendar.SelectedDate.ToShortDateString();
            ViewState["SelectedDate"] = _SelectedDate;
            this.Visible = false;
            NotifyParent();
        }
    
    }
    /// <summary>
    /// Closing raises the same notification as a selection but leaves the stored date unchanged.
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        this.Visible = false;
        NotifyParent();
    }
}
