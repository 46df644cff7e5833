using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using GaltaVia;
using MelsaRia.X9SQL;

/// <summary>
/// Application-wide event handlers. Only start-up and error handling do any work.
/// </summary>
public class Global : System.Web.HttpApplication
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public Global()
    {
        InitializeComponent();
    }	

    /// <summary>
    /// Runs once per application domain, before requests are handled. If the AX9SQLConnect entry is
    /// missing, the indexer returns null, ToString throws, and start-up fails.
    /// </summary>
    protected void Application_Start(Object sender, EventArgs e)
    {
        // We need to set the connection for the component in the
        // global.asax file of our web app.
        GlobalSettings.Connection = System.Configuration.ConfigurationManager.ConnectionStrings["AX9SQLConnect"].ToString();

    }

    protected void Session_Start(Object sender, EventArgs e)
    {
    }

    protected void Application_BeginRequest(Object sender, EventArgs e)
    {
    }

    protected void Application_EndRequest(Object sender, EventArgs e)
    {
    }

    protected void Application_AuthenticateRequest(Object sender, EventArgs e)
    {
    }

    protected void Session_End(Object sender, EventArgs e)
    {
    }

    protected void Application_End(Object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Executes when any exception is thrown at the application level.  If the exception
    /// is handled by a local try-catch block, it won't come here.
    /// Uncaught exceptions are logged and, when an event code is returned,
    /// redirected to the error page.
    /// </summary>
    protected void Application_Error(object sender, EventArgs e)
    {
        // Failures while logging or redirecting are swallowed, so this handler does not raise a
        // second error.
        try
        {
            WebExceptionHandler exHandler = new WebExceptionHandler();
            string eventCode = exHandler.LogException();

            // With no event code there is no redirect, and normal ASP.NET error handling goes on.
            if (!string.IsNullOrEmpty(eventCode))
            {
                // Pass the logged event code as "M".
                string redirectUrl = string.Format("{0}/AMP/X9Error.aspx", HttpRuntime.AppDomainAppVirtualPath);
                Response.Redirect(string.Format("{0}?M={1}", redirectUrl, eventCode));
            }
        }
        catch
        {
            // Give up.
        }
    }

    #region Web Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {    
        this.components = new System.ComponentModel.Container();
    }
	#endregion
}
