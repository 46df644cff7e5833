/*
 * Shows how many logged actions each user made per day, week or month within a date range, and
 * lets a row be opened to list that user's entries for the period. Every filter change, sort, page
 * change or close of the detail view rebuilds the summary with LoadData from a fresh log query.
 * LoadData also stores the user names in view state, in the order they were first met. The row ID
 * is an index into that list, so the detail view can map it back to a name on a later postback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Profile;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MelsaRia.X9SQL.Query;

public class SystemUsage : System.Web.UI.Page, IRequiresSessionState
{
	/// <summary>
	/// Handlers are attached here on every request, before postback events are raised.
	/// </summary>
	protected override void OnInit(EventArgs e)
	{
		InitializeComponent();
		base.OnInit(e);
	}
	
	/// <summary>
	///		Wires up the control event handlers.
	/// </summary>
	private void InitializeComponent()
	{
		btnClose.Click += new EventHandler(this.btnClose_Click);
		cbxPaging.CheckedChanged += new EventHandler(this.cbxPaging_CheckedChanged);
		rblRange.SelectedIndexChanged += new EventHandler(this.rblRange_SelectedIndexChanged);
		grdUsage.PageIndexChanged += new DataGridPageChangedEventHandler(this.grdUsage_PageIndexChanged);
		grdUsage.EditCommand += new DataGridCommandEventHandler(this.grdUsage_EditCommand);
		grdUsage.SortCommand += new DataGridSortCommandEventHandler(this.grdUsage_SortCommand);
	}

	//
	// !!!IMPORTANT!!!
	// 
	// Events must be made in the init event as ASP.NET seems
	// to have forgotten the define delegates during a postback
	//
	//
	protected override void OnLoad (EventArgs e)
	{
	    Master.PageName = "System Usage";
	    Master.PageTitle = "System Usage";
		// The filter's notification handler is attached on each load, because handlers do not
		// survive a postback.
		ucDateRangeFilter1.NotifyParentHandler += new EventHandler(this.CalendarNotification);

		if (! IsPostBack)
		{
			DateTime dtNow = DateTime.Today;
			DateTime dt30daysago = dtNow.AddDays(-30);

			// While InSetup is still true, any notification raised by resetting or setting dates
			// is ignored, so only the LoadData call below runs.
			ucDateRangeFilter1.Reset();
			ucDateRangeFilter1.ToDate = dtNow.ToShortDateString();
			ucDateRangeFilter1.FromDate = dt30daysago.ToShortDateString();

			InSetup = false;
			LoadData();
		}
		
		// On a postback, control events come after load, so from here on filter notifications do
		// reload the data.
		InSetup = false;
		base.OnLoad(e);
	}
	
	private void CalendarNotification(Object sender, EventArgs e)
	{
		if (ucDateRangeFilter1.ErrorMessage.Length > 0)
			return; // Error display handled from the control
		
		if (! InSetup)
			LoadData();
	}

	private void grdUsage_EditCommand(Object source, DataGridCommandEventArgs e)
	{
		// Cells 0, 2 and 3 are read as the ID, the period text and the user name.
		int id = int.Parse(e.Item.Cells[0].Text.ToString()); 
		string strdt = e.Item.Cells[2].Text.ToString();
		lblUser.Text = e.Item.Cells[3].Text.ToString();
		LoadPersonUsageForPeriod(id, strdt);
	}

	private void grdUsage_SortCommand(Object source, DataGridSortCommandEventArgs e)
	{
		txtOrderBy.Text = e.SortExpression;
		// Clicking the same column again flips ASC and DESC; a new column starts at ASC.
		if (txtPrevOrderBy.Text.Equals(txtOrderBy.Text))
			txtUpDown.Text = txtUpDown.Text.Equals("ASC") ? "DESC" : "ASC" ;
		else
		{
			txtPrevOrderBy.Text = txtOrderBy.Text;
			txtUpDown.Text = "ASC";
		}

		LoadData();
	}

	private void btnClose_Click(object sender, System.EventArgs e)
	{
		pnlDetail.Visible = false;
		pnlSummary.Visible = true;
		LoadData();
	}

	private void cbxPaging_CheckedChanged(object sender, System.EventArgs e)
	{
		// LoadData reads the checkbox directly, so checked means no paging.
		PagingRequest = !cbxPaging.Checked;
		LoadData();
	}

	private void grdUsage_PageIndexChanged(Object source, DataGridPageChangedEventArgs e)
	{
        LoadData(e.NewPageIndex);
	}	
	
	private void rblRange_SelectedIndexChanged(object sender, System.EventArgs e)
	{
		LoadData();
	}

	private void LoadData()
	{
		// Any reload other than a page change goes back to the first page.
		LoadData(0);
	}

	private void LoadData(int Page)
	{
		// One row per user and period (day, week or month) of the activity log in the filter's
		// range; the ID is the user's place in the list kept for the detail view.
		DateTime dtFrom = ucDateRangeFilter1.FromDateTime ?? DateTime.Today.AddDays(-30);
		DateTime dtTo = ucDateRangeFilter1.ToDateTime ?? DateTime.Now;

		List<string> users = new List<string>();
		DataTable dt = new DataTable();
		dt.Columns.Add("ID", typeof(int));
		dt.Columns.Add("PeriodStart", typeof(DateTime));
		dt.Columns.Add("Period", typeof(string));
		dt.Columns.Add("UserName", typeof(string));
		dt.Columns.Add("Actions", typeof(int));
		Dictionary<string, DataRow> rows = new Dictionary<string, DataRow>();
		foreach (LogEntry le in GetLogEntries(dtFrom, dtTo, null))
		{
			string user = le.UserName ?? "";
			// Users are numbered 0, 1, 2 in the order they first appear, and entries come newest
			// first.
			int id = users.IndexOf(user);
			if (id < 0)
			{
				users.Add(user);
				id = users.Count - 1;
			}
			DateTime start = PeriodStart(le.LogDateTime);
			DataRow row;
			// The key pairs a user with a period start, so user 2 on two days of one week shares
			// one row in Week mode.
			if (!rows.TryGetValue(id + "|" + start.Ticks, out row))
			{
				row = dt.Rows.Add(id, start, start.ToShortDateString(), user, 0);
				rows[id + "|" + start.Ticks] = row;
			}
			row["Actions"] = (int)row["Actions"] + 1;
		}
		// The detail view needs this list to turn a row ID back into a user name.
		ViewState["Users"] = users.ToArray();

		DataView dv = new DataView(dt);
		if (txtOrderBy.Text.Length > 0)
			dv.Sort = txtOrderBy.Text + " " + txtUpDown.Text;
		grdUsage.AllowPaging = !cbxPaging.Checked;
		grdUsage.CurrentPageIndex = Page;
		grdUsage.DataSource = dv;
		grdUsage.DataBind();
	}
	
	private void LoadPersonUsageForPeriod(int UserID, string Date)
	{
		// The user's log entries in the period the row stands for.
		string[] users = (string[])ViewState["Users"];
		// The period text was made by ToShortDateString, so it parses back under the same culture.
		DateTime start = Convert.ToDateTime(Date);
		// A week starting Sunday the 5th ends on the 12th; one second is taken off below so the
		// range stops just before the next period.
		DateTime end = rblRange.SelectedValue == "Month" ? start.AddMonths(1) : start.AddDays(rblRange.SelectedValue == "Week" ? 7 : 1);
		txtPersonID.Text = UserID.ToString();

		tblUsage.Rows.Clear();
		tblUsage.Rows.Add(UsageRow("Time", "Subject", "Message"));
		foreach (LogEntry le in GetLogEntries(start, end.AddSeconds(-1), users[UserID]))
			tblUsage.Rows.Add(UsageRow(le.LogDateTime.ToString(), le.Subject, le.Message));

		pnlSummary.Visible = false;
		pnlDetail.Visible = true;
	}

	private List<LogEntry> GetLogEntries(DateTime dtFrom, DateTime dtTo, string UserName)
	{
		List<LogEntryCriteria> LECList = new List<LogEntryCriteria>();
		LECList.Add(new LogEntryCriteria(ELogEntryField.LogDateTime, dtFrom.ToString(), dtTo.ToString(), EFieldOrder.Descending));
		// Without a user name, the query returns every user's entries in the range.
		if (UserName != null)
			LECList.Add(new LogEntryCriteria(ELogEntryField.UserName, UserName, EFieldOrder.Ascending));
		// All matching rows are requested, so counting happens here rather than in the query.
		return GaltaVia.Globals.NewX9Query().GetLogEntries(new QueryOptions { QueryRows = EQueryRows.All }, LECList);
	}

	private DateTime PeriodStart(DateTime dt)
	{
		if (rblRange.SelectedValue == "Month")
			return new DateTime(dt.Year, dt.Month, 1);
		if (rblRange.SelectedValue == "Week")
			return dt.Date.AddDays(-(int)dt.DayOfWeek);
		// Any value other than Month or Week counts per day.
		return dt.Date;
	}

	private static TableRow UsageRow(params string[] cells)
	{
		TableRow tr = new TableRow();
		foreach (string s in cells)
			tr.Cells.Add(new TableCell { Text = HttpUtility.HtmlEncode(s) });
		return tr;
	}

	/// <summary>
	/// True until OnLoad ends, so filter notifications raised during setup do not start a reload.
	/// </summary>
	private bool InSetup = true;

	private bool PagingRequest;
    protected System.Web.UI.WebControls.TextBox txtOrderBy;
    protected System.Web.UI.WebControls.TextBox txtPrevOrderBy;
    protected System.Web.UI.WebControls.TextBox txtUpDown;
    protected System.Web.UI.WebControls.TextBox txtPersonID;
    protected ucDateRangeFilter ucDateRangeFilter1;
    protected System.Web.UI.WebControls.CheckBox cbxPaging;
    protected System.Web.UI.WebControls.RadioButtonList rblRange;
    protected System.Web.UI.WebControls.DataGrid grdUsage;
    protected System.Web.UI.WebControls.Panel pnlSummary;
    protected System.Web.UI.WebControls.Label lblUser;
    protected System.Web.UI.WebControls.Button btnClose;
    protected System.Web.UI.WebControls.Table tblUsage;
    protected System.Web.UI.WebControls.Panel pnlDetail;

	public X9MasterPage Master
	{
		get
		{
			return (X9MasterPage) base.Master;
		}
	}
	
	protected DefaultProfile Profile
	{
		get
		{
			return (DefaultProfile)Context.Profile;
		}
	}

	protected Global ApplicationInstance
	{
		get
		{
			return (Global)Context.ApplicationInstance;
		}
	}
}
