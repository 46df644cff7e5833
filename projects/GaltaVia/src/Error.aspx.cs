/*
 * Shows a fixed error notice on the first request (not on postbacks), then echoes the M
 * query-string value, both through the master page's message area.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class AMP_X9Error : AuthorizedPageBase, System.Web.SessionState.IRequiresSessionState
{

    private X9MasterPage myMP;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            string s = Request.QueryString["M"];
            PostMessage("An error occurred. Please view the Activity Log for more information.");
            PostMessage(s);
        }
    }

    protected void PostMessage(string Msg)
    {
        if (myMP == null)
        {
            // The as-cast gives null for any other master type, and posting is then silently
            // skipped.
            myMP = this.Master as X9MasterPage;
        }
        if (myMP != null)
        {
            myMP.PostMessage(Msg);
        }
    }
}
