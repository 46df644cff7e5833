/*
 * Shows log entries in a grid, filtered by a date range and by log type. On the first request the
 * date filter is reset to today and the grid is filled. Each later refresh comes from the date
 * filter's notification or from the checkbox. Either way, Filter builds the criteria and
 * BindHistory queries and binds the results.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MelsaRia.X9SQL.Query;
using UtilityWeb;

public class UserControls_ucDBLogDisplay : System.Web.UI.UserControl {
    protected ucDateRangeFilter ucDateRangeFilter1;
    protected CheckBox chkShowTechy;
    protected DJGridView gvwDBLog;

    protected new System.Web.Profile.DefaultProfile Profile => (System.Web.Profile.DefaultProfile) Context.Profile;

    protected new Global ApplicationInstance => (Global) Context.ApplicationInstance;


    protected void Page_Load(object sender, EventArgs e) {
        if (!Page.IsPostBack) {
            ucDateRangeFilter1.Reset(ucDateRangeFilter.DateRange.Today);
            Filter();
        }

        // This runs on every request, postbacks included, because event subscriptions are not kept
        // between requests; without it, date changes made on a postback would not refresh the
        // grid.
        ucDateRangeFilter1.NotifyParentHandler += ucDateRangeFilter1_NotifyParentHandler;
    }

    private void ucDateRangeFilter1_NotifyParentHandler(object sender, EventArgs e) {
        Filter();
    }

    private void BindHistory(List<LogEntryCriteria> LECList) {
        gvwDBLog.EmptyDataText = @"No matching records found.";

        X9Query query = GaltaVia.Globals.NewX9Query();
        QueryOptions opt = new QueryOptions {QueryRows = EQueryRows.All};

        List<LogEntry> RecList = query.GetLogEntries(opt, LECList);

        // The column is found by its exact header text, so renaming that header leaves its
        // visibility unchanged.
        foreach (DataControlField field in gvwDBLog.Columns) {
            if (field.HeaderText == "Techy Info") {
                field.Visible = chkShowTechy.Checked;
                break;
            }
        }

        gvwDBLog.DataSource = RecList;
        gvwDBLog.DataBind();
    }

    public void Filter() {
        // A blank filter field keeps its default, so leaving both blank covers midnight today up
        // to the current moment; non-empty text that Convert.ToDateTime cannot parse throws.
        DateTime fromDate = DateTime.Today;
        DateTime toDate = DateTime.Now;

        if (ucDateRangeFilter1.FromDate.Length > 0)
            fromDate = Convert.ToDateTime(ucDateRangeFilter1.FromDate);

        if (ucDateRangeFilter1.ToDate.Length > 0)
            toDate = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        List<LogEntryCriteria> LECList = new List<LogEntryCriteria>(1);
        LECList.Add(new LogEntryCriteria(ELogEntryField.LogDateTime, fromDate.ToString(), toDate.ToString(),
            EFieldOrder.Descending));

        List<string> LogTypeList = new List<string>();
        LogTypeList.Add(((int) GaltaVia.LogType.SITE).ToString());
        LogTypeList.Add(((int) GaltaVia.LogType.USER).ToString());
        LogTypeList.Add(((int) GaltaVia.LogType.ADMIN).ToString());

        // The checkbox both adds error entries here and shows the "Techy Info" column in
        // BindHistory.
        if (chkShowTechy.Checked)
            LogTypeList.Add(((int) GaltaVia.LogType.SITEERROR).ToString());

        LECList.Add(new LogEntryCriteria(ELogEntryField.LogType, LogTypeList, EFieldOrder.Ascending));

        BindHistory(LECList);
    }

    protected void chkShowTechy_CheckedChanged(object sender, EventArgs e) {
        Filter();
    }
}
