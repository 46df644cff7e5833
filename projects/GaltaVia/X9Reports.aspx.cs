/*
 * Drives a local ReportViewer report over a date range chosen in a filter control. The first
 * request defaults the range to this week and sets StartDate, EndDate and BankName, the last read
 * from the "CompanyName" app setting. Later filter changes reset only the two dates and refresh
 * the report. The data source select call gets the same range, with all rows, excludeReturnFiles
 * and ascending order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Microsoft.Reporting.WebForms;

using MelsaRia.X9SQL.Query;


public partial class AMP_X9Reports : AuthorizedPageBase
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            ucDateRangeFilter1.Reset(ucDateRangeFilter.DateRange.ThisWeek);

            X9MasterPage theMaster = (X9MasterPage)this.Master;
            theMaster.PageTitle = "Reports";

            string firmName = ConfigurationManager.AppSettings["CompanyName"].ToString();

            List<ReportParameter> repParams = GrabDates();
            repParams.Add(new ReportParameter("BankName", firmName));
            ReportViewer1.LocalReport.SetParameters(repParams );

        }
        ucDateRangeFilter1.NotifyParentHandler += ucDateRangeFilter1_NotifyParentHandler;
    }

    /// <summary>
    /// Runs when the date filter changes. BankName is not resent, as it was already set on the
    /// first request.
    /// </summary>
    private void ucDateRangeFilter1_NotifyParentHandler(object sender, EventArgs e)
    {
        List<ReportParameter> repParams = GrabDates();
        ReportViewer1.LocalReport.SetParameters(repParams);
        ReportViewer1.LocalReport.Refresh();
    }

    /// <summary>
    /// Dates are passed as short date strings, which follow the current culture's format.
    /// </summary>
    private List<ReportParameter> GrabDates()
    {
        List<ReportParameter> repParams = new List<ReportParameter>();
        var fromDate = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        var toDate = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        repParams.Add(new ReportParameter("StartDate", fromDate.ToShortDateString()));
        repParams.Add(new ReportParameter("EndDate", toDate.ToShortDateString()));

        return repParams;
    }

    /// <summary>
    /// Fills the select method's parameters from the filter's current dates rather than from the
    /// report parameters.
    /// </summary>
    protected void ObjectDataSource1_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        QueryOptions myOptions = new QueryOptions();
        myOptions.QueryRows = EQueryRows.All;

        DateTime fromDate = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime toDate = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        e.InputParameters["o"] = myOptions;
        e.InputParameters["StartDate"] = fromDate;
        e.InputParameters["EndDate"] = toDate;
        e.InputParameters["excludeReturnFiles"] = true;
        e.InputParameters["ascending"] = true;
    }

}
