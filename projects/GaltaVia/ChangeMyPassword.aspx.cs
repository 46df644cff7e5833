/*
 * Sets the master page's name and title during load, then lets the base page load. The typed
 * properties cast the base master page, the profile and the application instance to this site's
 * own types.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class ChangeMyPassword : System.Web.UI.Page, IRequiresSessionState
{
	protected override void OnLoad (EventArgs e)
	{
	    Trace.Write("Loading Change Password Page");
	    Master.PageName = "Change Password";
	    Master.PageTitle = "Change Password";

		base.OnLoad(e);
	}

	/// <summary>
	/// Hides the base Master property; the cast throws InvalidCastException if the page uses a
	/// master of another type.
	/// </summary>
	public X9MasterPage Master
	{
		get
		{
			return (X9MasterPage) base.Master;
		}
	}
	
	protected DefaultProfile Profile
	{
		get
		{
			return (DefaultProfile)Context.Profile;
		}
	}

	protected Global ApplicationInstance
	{
		get
		{
			return (Global)Context.ApplicationInstance;
		}
	}
    protected System.Web.UI.WebControls.ChangePassword ChangePassword1;
}
