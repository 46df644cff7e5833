/*
 * Date input made of a text box and a calendar panel, shown or hidden by setting its CSS display.
 * The text box is the single store for the date: SelectedDate parses it, the calendar writes into
 * it, and DateChanged fires only when a date is picked on the calendar.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using GaltaVia;

namespace GaltaVia
{
    public partial class ucPopupCalendar : System.Web.UI.UserControl
    {
        /// <summary>
        /// Stored in ViewState so it survives postbacks. It defaults to 0 and is copied to the text
        /// box on every load.
        /// </summary>
        public short TabIndex
        {
            get { return (short)(ViewState["TabIndex"] ?? (short)0); }
            set { ViewState["TabIndex"] = value; }
        }

        /// <summary>
        /// Defaults to true. The getter writes that default into ViewState the first time it is
        /// read.
        /// </summary>
        public bool DefaultPresentDate
        {
            get
            {
                if (ViewState["DefaultPresentDate"] == null)
                {
                    ViewState["DefaultPresentDate"] = true;
                }
                return (bool)ViewState["DefaultPresentDate"];
            }

            set
            {
                ViewState["DefaultPresentDate"] = value;
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            TextBoxDate.TabIndex = TabIndex;
            // An empty box gets today's short date only when DefaultPresentDate is true. Clearing
            // SelectedDate before this runs therefore still ends with today's date, while clearing
            // it afterward leaves the box empty.
            if (TextBoxDate.Text == "" && DefaultPresentDate)
            {
                TextBoxDate.Text = string.Format("{0:d}", System.DateTime.Now);
            }
        }

        /// <summary>
        /// Reads the text with the current culture's parsing and returns null when it does not
        /// parse. Setting null empties the box; any other value is written as a short date.
        /// </summary>
        public DateTime? SelectedDate
        {
            get
            {
                DateTime result;
                if (DateTime.TryParse(TextBoxDate.Text, out result))
                {
                    return result;
                }
                return null;
            }
            set
            {
                TextBoxDate.Text = String.Empty;
                if (value.HasValue)
                {
                    TextBoxDate.Text = value.Value.ToString("d");
                }
            }
        }

        public event EventHandler DateChanged;

        /// <summary>
        /// Passes null as the event arguments, so handlers must not rely on them.
        /// </summary>
        protected void OnDateChanged()
        {
            if (DateChanged != null)
            {
                DateChanged(this, null);
            }
        }

        /// <summary>
        /// Writes the picked date and closes the calendar before raising DateChanged, so handlers
        /// see the new text.
        /// </summary>
        protected void Calendar_SelectionChanged(object sender, System.EventArgs e)
        {
            TextBoxDate.Text = Calendar.SelectedDate.ToString("d");
            MakeCalendarVisible(false);
            OnDateChanged();
        }

        /// <summary>
        /// Opens the calendar on the date currently in the text box, both showing and selecting it.
        /// </summary>
        protected void ButtonDateDropDown_Click(object sender, System.EventArgs e)
        {
            MakeCalendarVisible(true);
            DateTime dt = DateTime.Now;
            DateTime.TryParse(TextBoxDate.Text, out dt);
            Calendar.VisibleDate = dt;
            Calendar.SelectedDate = dt;
        }

        protected void ButtonCloseDateDropDown_Click(object sender, System.EventArgs e)
        {
            MakeCalendarVisible(false);
        }

        /// <summary>
        /// An empty display value removes the inline hiding, so the panel uses its normal display.
        /// </summary>
        protected void MakeCalendarVisible(bool visible)
        {
            if (visible)
            {
                CalendarContent.Style.Add(HtmlTextWriterStyle.Display, "");
            }
            else
            {
                CalendarContent.Style.Add(HtmlTextWriterStyle.Display, "none");
            }
        }
    }
}
