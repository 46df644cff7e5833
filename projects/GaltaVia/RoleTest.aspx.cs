/*
 * Lets a user check whether the current request's user belongs to a role. On the first request it
 * shows the user name and lists three groups read from the UserGroup, SuperUserGroup and
 * AdminGroup app settings. Picking one copies its group name into a text box, which can be edited
 * before btnCheck tests it with User.IsInRole and writes TRUE, FALSE or the error details to a
 * label.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Security.Principal;
using System.Configuration;

public partial class AMP_RoleTest : System.Web.UI.Page
{
    private IPrincipal SystemUser;

    #region Event Handlers
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            // The field is only filled on the first request, and a new page instance handles each
            // postback, so later handlers can't rely on it.
            SystemUser = HttpContext.Current.User;
            // Shows both the HttpContext user and the page's User name, each HTML-encoded.
            lblCurrentUser.Text = string.Format("{0} ({1})", HttpUtility.HtmlEncode(SystemUser.Identity.Name), HttpUtility.HtmlEncode(User.Identity.Name));
            RadioButtonList1.Items.Clear();
            RadioButtonList1.Items.Add(new ListItem(string.Format("{0} ({1})", ConfigurationManager.AppSettings.Get("UserGroup").ToString(), "UserGroup"), ConfigurationManager.AppSettings.Get("UserGroup").ToString()));
            RadioButtonList1.Items.Add(new ListItem(string.Format("{0} ({1})", ConfigurationManager.AppSettings.Get("SuperUserGroup").ToString(), "SuperUserGroup"), ConfigurationManager.AppSettings.Get("SuperUserGroup").ToString()));
            RadioButtonList1.Items.Add(new ListItem(string.Format("{0} ({1})", ConfigurationManager.AppSettings.Get("AdminGroup").ToString(), "AdminGroup"), ConfigurationManager.AppSettings.Get("AdminGroup").ToString()));
            RadioButtonList1.Items[0].Selected = true;
            TextBox1.Text = RadioButtonList1.SelectedValue.ToString();
        }        
    }

    protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        TextBox1.Text = RadioButtonList1.SelectedValue.ToString();
    }
    protected void btnCheck_Click(object sender, EventArgs e)
    {
        string check = TextBox1.Text.Trim();
        string Results = "";
        try
        {
            Results = string.Format("Checking if user '{0}' is in role '{1}' :<br/>Result: ", HttpUtility.HtmlEncode(User.Identity.Name), HttpUtility.HtmlEncode(check));
            if (User.IsInRole(check))
            {
                Results += " TRUE!";
            }
            else
            {
                Results += " FALSE!";
            }

        }
        catch (Exception ex)
        {
            // The label text already holds markup, so the exception type and messages are
            // HTML-encoded before being appended; the inner exception adds only its message.
            Results += "<br />" + HttpUtility.HtmlEncode(ex.GetType().ToString()) + "<br/>" + HttpUtility.HtmlEncode(ex.Message);
            if (ex.InnerException != null)
            {
                Results += "<br />" + HttpUtility.HtmlEncode(ex.InnerException.Message);
            }
        }
        finally
        {
            lblResults.Text = Results;
        }
    }

    #endregion
    
}
