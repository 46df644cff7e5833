/*
 * Shows a vendor summary report for a date range chosen in a filter control, which starts at the
 * current month on the first request. The report viewer's StartDate and EndDate parameters come
 * from GrabDates. Each object data source's Selecting handler reads the same filter dates as
 * DateTime values, and two of them also pass query options that request all rows. When the filter
 * signals a change, the date parameters are replaced and the local report is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;
using MelsaRia.X9SQL.Query;
using GaltaVia;

public partial class AMP_X9VendorReport : AuthorizedPageBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // Resetting the filter before GrabDates runs makes the first report cover this month.
            ucDateRangeFilter1.Reset(ucDateRangeFilter.DateRange.ThisMonth);
            // let's set up the report parameters
            X9MasterPage myMP = (X9MasterPage)Master;
            myMP.PageTitle = "Vendor Summary Report";
            String CompanyName = System.Configuration.ConfigurationManager.AppSettings["CompanyName"].ToString();

            List<ReportParameter> paramList = GrabDates();
            paramList.Add(new ReportParameter("BankName", CompanyName));

            //set the parameters    
            ReportViewer1.LocalReport.SetParameters(paramList);    
        }
        // Subscribed on every request, postbacks included, because event wiring is not kept
        // between requests; without it, filter changes would not reach the report.
        ucDateRangeFilter1.NotifyParentHandler += new EventHandler(ucDateRangeFilter1_NotifyParentHandler);    
    }

    /// <summary>
    /// Sets only StartDate and EndDate, then refreshes so the report is rendered again with the new
    /// range.
    /// </summary>
    void ucDateRangeFilter1_NotifyParentHandler(object sender, EventArgs e)
    {
        // update the parameter list...
        List<ReportParameter> paramList = GrabDates();

        //set the parameters    
        ReportViewer1.LocalReport.SetParameters(paramList);

        // refresh the report
        ReportViewer1.LocalReport.Refresh();
    }

    private List<ReportParameter> GrabDates()
    {
        List<ReportParameter> paramList = new List<ReportParameter>();
        // Both ends are converted from the filter's values and reduced to short date strings, so
        // any time of day is dropped from the report parameters.
        DateTime start = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime end = Convert.ToDateTime(ucDateRangeFilter1.ToDate);
        string startDate = start.ToShortDateString();
        string endDate = end.ToShortDateString();

        paramList.Add(new ReportParameter("StartDate", startDate));
        paramList.Add(new ReportParameter("EndDate", endDate));

        return paramList;
    }
    protected void ObjectDataSource2_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // just set the values to the filter
        DateTime start = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime end = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        // Unlike the report parameters, these stay DateTime values, so the data query gets the
        // filter's full values.
        e.InputParameters["StartDate"] = start;
        e.InputParameters["EndDate"] = end;
    }

    protected void ObjectDataSource3_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // provide the startdate / enddate params.
        QueryOptions Options = new QueryOptions();
        // The "o" parameter carries options set to return all rows; ObjectDataSource4 does the
        // same.
        Options.QueryRows = MelsaRia.X9SQL.Query.EQueryRows.All;
        DateTime start = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime end = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        e.InputParameters["o"] = Options;
        e.InputParameters["StartDate"] = start;
        e.InputParameters["EndDate"] = end;
    }

    protected void ObjectDataSource4_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // provide the startdate / enddate params.
        QueryOptions Options = new QueryOptions();
        Options.QueryRows = MelsaRia.X9SQL.Query.EQueryRows.All;
        DateTime start = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime end = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        e.InputParameters["o"] = Options;
        e.InputParameters["StartDate"] = start;
        e.InputParameters["EndDate"] = end;
    }

    protected void ObjectDataSource5_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // just set the values to the filter
        DateTime start = Convert.ToDateTime(ucDateRangeFilter1.FromDate);
        DateTime end = Convert.ToDateTime(ucDateRangeFilter1.ToDate);

        e.InputParameters["StartDate"] = start;
        e.InputParameters["EndDate"] = end;
    }

}
