/*
 * Base page that sends users holding none of the login roles to Default.aspx after load, and adds
 * a wait-on-click handler to its buttons before rendering.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GaltaVia;

public class AuthorizedPageBase : System.Web.UI.Page
{
	protected override void OnLoad(EventArgs e) 
	{
        base.OnLoad(e); 
        if (!Globals.IsLoginUser())
        {
            Response.Redirect("~/Default.aspx");
        }
    }
    
    protected override void OnPreRenderComplete( System.EventArgs e )
    {
        base.OnPreRenderComplete(e); 

        Globals.SubmitOnlyOnce(this); 
    }
}
