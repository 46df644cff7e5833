/*
 * Sets the master page title and page name for the activity log page; the page itself holds no
 * other logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using MelsaRia.X9SQL.Query;

public partial class X9ShowDBLog : AuthorizedPageBase
{
    private X9MasterPage myMP;

    protected void Page_Load(object sender, EventArgs e)
    {
        myMP = Master as X9MasterPage;
        if (myMP != null) //sanity check
        {
            myMP.PageTitle = "Show Activity Log";
            myMP.PageName = "X9ShowDBLog";
        }

    }

}
