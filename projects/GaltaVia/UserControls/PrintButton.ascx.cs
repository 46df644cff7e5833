using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using GaltaVia;

public partial class PrintButton : System.Web.UI.UserControl
{

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Launch Report with this button's report and parameters
    /// </summary>
    public void Print()
    {
        // Report and type go into the query string as they are, with no URL encoding; added
        // parameter values are URL encoded in AddParameter.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "LaunchReport", 
            string.Format("top.HideProgress();ShowModalIFrame('{0}?Title=Print&Modal=true&ReportType={1}&Export=true&Height=750&Width=900&Report={2}{3}', 900, 750);",
            this.Page.ResolveClientUrl("~/ReportViewer.aspx"),
                this.ReportType,
                this.Report,
                WebReportParameters),
            true);
    }

    /// <summary>
    /// button click for running reports
    /// </summary>
    public void btnPrint_Click(object sender, EventArgs e)
    {
        OnPrintButtonClicked();
    }
    // Add report parameter to be used when running report
    public void AddParameter(string ParameterName, string ParameterValue)
    {
        // Each call adds "&name=value". The first call starts from null, which string.Format
        // renders as empty, so the string always begins with "&" and can follow the Report value
        // directly.
        WebReportParameters = string.Format("{0}&{1}={2}",
            this.WebReportParameters,
            ParameterName,
            HttpUtility.UrlEncode(ParameterValue ?? string.Empty).Replace("'", "%27"));
    }
    string imageUrl = "~/images/Aluminum/btnPrint.png";
    string WebReportParameters;
    protected string _report, _reportPath;
    public string ReportType = null;
    public string Report
    {
        get { return _report; }
        set { _report = value; }
    }
    public string ReportPath
    {
        get { return _reportPath; }
        set { _reportPath = value; }
    }

    #region "Events"
    /// <summary>
    /// Raised when the print button is clicked.
    /// </summary>
    public event EventHandler PrintButtonClicked;
    protected void OnPrintButtonClicked()
    {
        if(this.PrintButtonClicked != null)
        {
            // Raised with null event args, so handlers must not read them.
            PrintButtonClicked(this, null);
        }
    }
    #endregion//"Events"

    public string ImageUrl
    {
        get { return this.imageUrl; }
        set { this.imageUrl = value; }
    }

}
