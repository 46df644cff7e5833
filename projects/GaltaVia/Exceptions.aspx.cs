/*
 * Code-behind for an ASP.NET page that, on each load, passes the name and title "Exception" to its
 * master page.
 */
using System;

using System.Data.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class Exceptions : System.Web.UI.Page {
    
    protected void Page_Load(object sender, EventArgs e) {
        // There is no IsPostBack check, so these values are set on every request, postbacks
        // included.
        Master.PageName = "Exception";
        Master.PageTitle = "Exception";
    }
}
