/*
 * An image button that raises ExportButtonClicked when clicked, plus an Export method that builds
 * a report-viewer URL and opens it in a new browser window through a startup script. Callers set
 * Report and ReportType, add query parameters with AddParameter, then call Export. The click
 * itself only raises the event.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class ExportButton : System.Web.UI.UserControl
{
    #region Declarations
        
        private string WebReportURL = "http://reports.example/WebReports/WebReportViewer.aspx";
        /// <summary>
        /// Holds the "&amp;name=value" pairs accumulated by AddParameter; it starts null and only
        /// grows for the life of the instance.
        /// </summary>
        private string WebReportParameters;
        private string _report;
        private string _reportPath;
	public string ReportType;
	private string imageUrl = "~/images/btnExport.png";
        
        
        public String Report
        {
            get
            {
                return _report;
            }
            set
            {
                _report = value;
            }
        }
        
        public String ReportPath
        {
            get
            {
                return _reportPath;
            }
            set
            {
                _reportPath = value;
            }
        }
        #endregion
       
        #region Custom Events
        public event System.EventHandler ExportButtonClicked;
        protected void OnExportButtonClicked()
        {
            if (ExportButtonClicked != null)
            {
                ExportButtonClicked(this, null);
            }
        }
        #endregion
	
	#region Properties
	
	public string ImageUrl
	{
		get
		{
			return imageUrl;
		}
		set
		{
			imageUrl = value;
		}
	}

	#endregion
       
    #region Events
        /// <summary>
        /// Copies ImageUrl to the button on each load, so a value set after Page_Load does not
        /// reach the button in that request.
        /// </summary>
        protected void Page_Load(System.Object sender, System.EventArgs e)
        {
            btnExport.ImageUrl = ImageUrl;
        }
        #endregion
        
    #region Methods
         public void Export()
         {
             // The URL is the base viewer address, then ReportType, Export=true and Report, then
             // any added parameters in the order they were added.
             string reportUrl = WebReportURL + "?ReportType=" + ReportType + "&Export=true&Report=" + Report + WebReportParameters;
             // JavaScriptStringEncode stops quotes or backslashes in the URL from breaking the
             // window.open string literal.
             System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "LaunchReport", "window.open('" + HttpUtility.JavaScriptStringEncode(reportUrl) + "','','location=no,status=no,height=630');", true);
         
         }
         
         public void btnExport_Click(Object sender, EventArgs e)
         {
                    OnExportButtonClicked();
         }

         public void AddParameter(String ParameterName, String ParameterValue)
         {
             // string.Format renders a null first argument as empty, so AddParameter("id", "a b")
             // as the first call yields "&id=a+b". A null value becomes an empty one, and a
             // repeated name is appended again.
             WebReportParameters = string.Format("{0}&{1}={2}", WebReportParameters, ParameterName, HttpUtility.UrlEncode(ParameterValue ?? string.Empty));
         }
         
         #endregion
    
}
