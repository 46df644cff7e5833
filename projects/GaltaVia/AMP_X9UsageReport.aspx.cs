/*
 * Shows a usage report covering January 1 of the previous year up to today. On the first request
 * only, it fills the report viewer's StartDate, EndDate and BankName parameters, and the object
 * data source receives the same start date as a DateTime.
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

public partial class AMP_X9UsageReport : AuthorizedPageBase
{
    #region Event handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (!Page.IsPostBack)
            {
                X9MasterPage myMP = (X9MasterPage)Master;
                myMP.PageTitle = "Reports";
                String CompanyName = System.Configuration.ConfigurationManager.AppSettings["CompanyName"].ToString();

                List<ReportParameter> paramList = GrabDates();
                paramList.Add(new ReportParameter("BankName", CompanyName));

                //set the parameters    
                ReportViewer1.LocalReport.SetParameters(paramList);  
            }
        }
        catch (Exception ex)
        {
            // Any failure while setting up the report is rethrown wrapped, with the original
            // exception kept as the inner exception.
            throw new Exception("Error loading page for usage report", ex);
        }   
    }

    private DateTime GetStartDate()
    {
        // Always January 1 of last year: a request made in March 2024 gives 1/1/2023.
        return new DateTime(DateTime.Now.Year - 1, 1, 1);
    }

    private List<ReportParameter> GrabDates()
    {
        List<ReportParameter> paramList = new List<ReportParameter>();
        DateTime start;
        string startDate;
        string endDate;

        start = GetStartDate();

        // Report parameters are passed as short date strings formatted by the current culture.
        startDate = start.ToShortDateString();
        endDate = DateTime.Now.ToShortDateString();

        paramList.Add(new ReportParameter("StartDate", startDate));
        paramList.Add(new ReportParameter("EndDate", endDate));

        return paramList;
    }

    protected void ObjectDataSource1_Selecting(object sender, ObjectDataSourceSelectingEventArgs e)
    {
        // provide the startdate param.
        e.InputParameters["StartDate"] = GetStartDate();
    }




    #endregion
}
