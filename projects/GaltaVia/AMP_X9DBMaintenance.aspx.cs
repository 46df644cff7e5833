using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using MelsaRia.X9SQL.Maintain;

public partial class AMP_X9DBMaintenance : AuthorizedPageBase
{
    /// <summary>
    /// Page_Load is empty; Purge runs the database purge.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnPurge_Click(object sender, EventArgs e)
    {
        // Purges the database as the service does on its schedule; the result goes to the log.
        X9Maintain.Purge(ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString(), new PurgeOptions());
        ((X9MasterPage)Master).PostMessage("Purge has run. See the Activity Log for the result.");
    }

}
