using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class AMP_X9DBMaintenance : AuthorizedPageBase
{
    /// <summary>
    /// Both handlers are empty; the page does nothing on load or purge.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void btnPurge_Click(object sender, EventArgs e)
    {

    }

}
