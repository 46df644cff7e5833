/*
 * Runs an ASP.NET Web Forms page that manages membership users and their roles, and edits a set of
 * appSettings values. On first load the authentication mode decides the path: under Active
 * Directory every admin control is hidden, while native authentication fills the user grid and the
 * role checklist. The user and new-user editors share one role checklist, so each flow first
 * clears or reloads its ticks. No user object survives a postback; each handler re-reads it from
 * the grid's selected value. Settings are written through util.SaveSetting and shown again through
 * SetupAdmin, which re-reads appSettings into the labels and inputs.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using GaltaVia;

public partial class AMP_X9DefineUsers : AuthorizedPageBase
{
    /// <summary>
    /// Helper that persists appSettings values; each settings save handler calls its SaveSetting
    /// and checks the bool result.
    /// </summary>
    UtilityWeb.Functions util = new UtilityWeb.Functions();
    /// <summary>
    /// Set per request by whichever handler loads the selected user; BindRoles reads it, so it must
    /// be assigned before BindRoles runs.
    /// </summary>
    private MembershipUser user;

    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup runs only on the first GET; on postbacks the controls keep their state through
        // view state.
        if (!this.Page.IsPostBack)
        {
            // The Active Directory branch hides every admin control and returns early, so the
            // keypress wiring and the site-settings view below never run in that mode.
            if (Globals.AuthType() == Globals.AuthTypeSetting.AD) // Windows
            {
                // Active Directory
                lblErrorMessage.Text = "Administration is not available with active directory.";
                lblErrorMessage.Visible = true;
                btnRefresh.Visible = false;
                btnNewUser.Visible = false;
                pnlAdministration.Visible = false;
                pnlUserManagement.Visible = false;
                btnManageUsers.Visible = false;
                btnAdministration.Visible = false;
                return;
            }
            else if (Globals.AuthType() == Globals.AuthTypeSetting.Native) // ASPX
            {
                // ASPX Authentication
                BindgvUsers();

                // The checklist lists every defined role once; the user editor and the new-user
                // form both tick items in this same list.
                cblRoles.DataSource = Roles.GetAllRoles();
                cblRoles.DataBind();

                // User management is the view shown by default, so its own switch button starts
                // disabled.
                btnManageUsers.Enabled = false;
                // Adds a browser confirm dialog; returning false from it cancels the delete
                // postback.
                btnDeleteUser.Attributes.Add("onclick", "return confirm('Are you sure you want to delete this user?');");
            }

            // Pressing a key in each settings box calls the client function clickButton with the
            // client ID of that box's save button.
            txtUploadPath.Attributes.Add("onkeypress", "return clickButton(event,'" + this.btnSaveUploadChange.ClientID + "')");
            txtCompanyName.Attributes.Add("onkeypress", "return clickButton(event,'" + this.btnSaveCompanyName.ClientID + "')");
            txtCompanyLogo.Attributes.Add("onkeypress", "return clickButton(event,'" + this.btnSaveCompanyLogo.ClientID + "')");
            txtLogoffTimer.Attributes.Add("onkeypress", "return clickButton(event,'" + this.btnSaveLogoffTimer.ClientID + "')");

            // A query string of m=site opens the page on the site settings view instead of user
            // management.
            if (Request.QueryString["m"] == "site") // Administration is called
            {
                SetupAdmin();
            }
        }
    }

    protected void BindgvUsers()
    {
        // Rebinds the grid from the full membership user list; called after any create, edit or
        // delete so the grid shows stored data.
        gvUsers.DataSource = Membership.GetAllUsers();
        gvUsers.DataBind();
    }

    protected void gvUsers_SelectedIndexChanged(object sender, EventArgs e)
    {
        pnlUser.Visible = true;
        pnlRoles.Visible = true;

        // The grid's selected value is used as the user name for the lookup.
        user = Membership.GetUser(gvUsers.SelectedValue.ToString());

        txtUserName.Text = user.UserName;
        txtEmail.Text = user.Email;
        chkActive.Checked = user.IsApproved;

        BindRoles();
    }

    /// <summary>
    /// Makes the checklist show exactly the selected user's stored roles: it clears every tick,
    /// then ticks the item whose text equals each role name.
    /// </summary>
    protected void BindRoles()
    {
        //clear selections
        foreach (ListItem item in cblRoles.Items)
        {
            item.Selected = false;
        }

        //get roles for user
        string[] userroles = Roles.GetRolesForUser(user.UserName);
        if (userroles.Length > 0)
        {
            foreach (string userrole in userroles)
            {
                foreach (ListItem item in cblRoles.Items)
                {
                    if (item.Text == userrole)
                    {
                        item.Selected = true;
                        // Role names are unique in the list, so the inner search stops at the
                        // first match.
                        break;
                    }
                }
            }
        }
    }

    protected void btnChangePassword_Click(object sender, EventArgs e)
    {
        pnlPassword.Visible = true;
    }

    protected void btnSavePassword_Click(object sender, EventArgs e)
    {
        // Both password boxes must match before any length check.
        if (txtPassword.Text != txtPasswordConfirm.Text)
        {
            lblErrorMessage.Text = "Passwords do not match.";
            lblErrorMessage.Visible = true;
            return;
        }

        // Rejects passwords shorter than 5 characters; a password of exactly 5 passes.
        if (txtPassword.Text.Length < 5)
        {
            lblErrorMessage.Text = "Password must be longer than 5 characters.";
            lblErrorMessage.Visible = true;
            return;
        }

        user = Membership.GetUser(gvUsers.SelectedValue.ToString());

        // Reads the current password so ChangePassword can be called with it; this relies on the
        // provider allowing password retrieval.
        string password = user.GetPassword();
        user.ChangePassword(password, txtPassword.Text);
        pnlPassword.Visible = false;
    }

    protected void btnCancelPasswordChange_Click(object sender, EventArgs e)
    {
        txtPassword.Text = string.Empty;
        txtPasswordConfirm.Text = string.Empty;
        pnlPassword.Visible = false;
    }

    protected void btnSaveChanges_Click(object sender, EventArgs e)
    {
        user = Membership.GetUser(gvUsers.SelectedValue.ToString());
        // Blocks the email only when it belongs to some account and differs from this user's
        // current email, so saving an unchanged email is allowed.
        if (!string.IsNullOrEmpty(Membership.GetUserNameByEmail(txtEmail.Text.ToString())) && txtEmail.Text.ToString() != user.Email)
        {
            lblErrorMessage.Text = "That Email Address is already in use.";
            lblErrorMessage.Visible = true;
            // Puts the stored email back in the box so the form shows what is actually saved.
            txtEmail.Text = user.Email;
            return;
        }
        user.Email = txtEmail.Text;
        user.IsApproved = chkActive.Checked;

        // delete roles
        string[] userroles = Roles.GetRolesForUser(user.UserName);
        // Roles are replaced, not merged: every current role is removed and the ticked ones are
        // added, so saving with nothing ticked leaves the user in no roles.
        if (userroles.Length > 0)
        {
            Roles.RemoveUserFromRoles(user.UserName, userroles);
        }

        AddRolesToUser(user);

        //save changes
        Membership.UpdateUser(user);
        BindgvUsers();
        // Re-ticks the checklist from stored roles, then the editor panels are hidden.
        BindRoles();
        pnlUser.Visible = false;
        pnlRoles.Visible = false;
    }

    protected void btnCancelEditUser_Click(object sender, EventArgs e)
    {
        pnlUser.Visible = false;
        pnlRoles.Visible = false;
    }

    /// <summary>
    /// Takes the user out of each role listed in the checklist that they hold, then deletes the
    /// account.
    /// </summary>
    protected void btnDeleteUser_Click(object sender, EventArgs e)
    {
        user = Membership.GetUser(gvUsers.SelectedValue.ToString());
        //remove user from roles

        foreach (ListItem item in cblRoles.Items)
        {
            if (Roles.IsUserInRole(user.UserName, item.Text))
            {
                Roles.RemoveUserFromRole(user.UserName, item.Text);
            }
        }
        //delete user

        Membership.DeleteUser(user.UserName, true);
        pnlUser.Visible = false;
        pnlRoles.Visible = false;
        BindgvUsers();
    }

    /// <summary>
    /// Builds a string array of the ticked role names and adds the user to all of them in one call.
    /// Example: with roles A and C ticked, newroles grows to length 1 holding A, then length 2
    /// holding A and C.
    /// </summary>
    protected void AddRolesToUser(MembershipUser user)
    {
        // The array grows by one slot per ticked role, so i always equals newroles.Length after
        // each add; with nothing ticked no roles are added.
        string[] newroles = new string[0];
        int i = 0;

        foreach (ListItem item in cblRoles.Items)
        {
            if (item.Selected)
            {
                newroles = (string[])ResizeArray(newroles, newroles.Length + 1);
                newroles[i] = item.Text;
                i++;
            }
        }
        if (newroles.Length > 0)
            Roles.AddUserToRoles(user.UserName, newroles);
    }

    /// <summary>
    /// Returns a new array of the same element type and the requested length, copying the first
    /// min(old, new) elements. Example: a length-2 string array resized to 3 keeps both entries and
    /// leaves the third null; resizing to 1 keeps only the first.
    /// </summary>
    public static Array ResizeArray(Array oldArray, int newSize)
    {
        int oldSize = oldArray.Length;
        Type elementType = oldArray.GetType().GetElementType();
        Array newArray = Array.CreateInstance(elementType, newSize);
        // Guards against copying when either length is zero.
        int preserveLength = Math.Min(oldSize, newSize);
        if (preserveLength > 0)
            Array.Copy(oldArray, newArray, preserveLength);
        return newArray;
    }

    protected void btnNewUser_Click(object sender, EventArgs e)
    {
        // Clears the form first, and so the shared role ticks left from editing another user; the
        // form panels are then shown again.
        ClearNewUser();

        pnlNewUser.Visible = true;
        pnlRoles.Visible = true;
        pnlUser.Visible = false;
    }

    protected void btnCreateNewUser_Click(object sender, EventArgs e)
    {
        // At least one role must be ticked before any account is created, so a new user never
        // starts with zero roles.
        int i = 0; //a conter for the selected roles for the user.
        foreach (ListItem item in cblRoles.Items)
        {
            if (item.Selected)
            {
                i++;
            }
        }

        if (i == 0)
        {
            lblErrorMessage.Text = "You must Select at least one role for the user.";
            lblErrorMessage.Visible = true;
            return;
        }

        if (txtNewPassword.Text.Length < 5)
        {
            lblErrorMessage.Text = "Password must be longer than 5 characters.";
            lblErrorMessage.Visible = true;
            return;
        }

        // Name and email uniqueness are checked here before CreateUser so the user sees a specific
        // message; the status from CreateUser is checked afterwards for any other refusal.
        if (Membership.GetUser(txtNewUserName.Text.ToString()) != null)
        {
            lblErrorMessage.Text = "User Name Already Exists.";
            lblErrorMessage.Visible = true;
            return;
        }

        if (!string.IsNullOrEmpty(Membership.GetUserNameByEmail(txtNewUserEmail.Text.ToString())))
        {
            lblErrorMessage.Text = "That Email Address is already in use.";
            lblErrorMessage.Visible = true;
            return;
        }
        //if this is reached the user name passes. Create user.
        string userName = txtNewUserName.Text.ToString();
        string email = txtNewUserEmail.Text.ToString();
        string password = txtNewPassword.Text.ToString();
        // CreateUser reports refusals such as an invalid password or email through this out status
        // instead of throwing.
        MembershipCreateStatus newUserStatus = MembershipCreateStatus.Success;
        // Supplies a fixed question and answer for the password question fields, with approval
        // taken from the Active checkbox.
        Membership.CreateUser(userName, password, email, "2+2?", "4", chkNewActive.Checked, out newUserStatus);
        if (newUserStatus != MembershipCreateStatus.Success)
        {
            lblErrorMessage.Text = "The user could not be created: " + newUserStatus.ToString();
            lblErrorMessage.Visible = true;
            return;
        }
        //all done add roles.

        MembershipUser newUser = Membership.GetUser(userName);
        AddRolesToUser(newUser);

        // Clearing also hides the new-user and role panels once creation succeeds.
        ClearNewUser();

        BindgvUsers();


    }

    protected void btnCancelNewUser_Click(object sender, EventArgs e)
    {
        ClearNewUser();
    }

    /// <summary>
    /// Resets the new-user inputs and unticks every role, then hides the new-user and role panels.
    /// </summary>
    protected void ClearNewUser()
    {
        txtNewUserName.Text = "";
        txtNewUserEmail.Text = "";
        txtNewPassword.Text = "";
        chkNewActive.Checked = false;

        foreach (ListItem item in cblRoles.Items)
        {
            item.Selected = false;
        }

        pnlNewUser.Visible = false;
        pnlRoles.Visible = false;
    }

    /// <summary>
    /// Shows user management and hides the settings panel and its refresh button; the two switch
    /// buttons are enabled so only the view not showing can be chosen.
    /// </summary>
    protected void btnManageUsers_Click(object sender, EventArgs e)
    {
        btnRefresh.Visible = false;
        pnlAdministration.Visible = false;
        pnlUserManagement.Visible = true;
        btnManageUsers.Enabled = false;
        btnAdministration.Enabled = true;
    }

    protected void btnAdministration_Click(object sender, EventArgs e)
    {
        SetupAdmin();
    }

    /// <summary>
    /// Shows the settings view and loads each appSettings value into both its display label and its
    /// edit input, so a later edit starts from the stored value.
    /// </summary>
    protected void SetupAdmin()
    {
        btnRefresh.Visible = true;
        pnlAdministration.Visible = true;
        pnlUserManagement.Visible = false;
        btnManageUsers.Enabled = true;
        btnAdministration.Enabled = false;

        #region pnlAdministration

        #region Image Folder Configuration

        // Forces appSettings to be re-read from the config file, so values just written by
        // SaveSetting appear instead of cached ones.
        ConfigurationManager.RefreshSection("appSettings");
        string uploadPath = ConfigurationManager.AppSettings["DropImportFolder"];
        lblUploadPath.Text = uploadPath;
        txtUploadPath.Text = uploadPath;

        #endregion Image Folder Configuration
        #region Company Name
        string companyName = ConfigurationManager.AppSettings["CompanyName"];
        lblCompanyName.Text = companyName;
        txtCompanyName.Text = companyName;
        #endregion Company Name
        #region Company Logo
        string companyLogo = ConfigurationManager.AppSettings["WebsiteLogo"];
        lblCompanyLogo.Text = companyLogo;
        txtCompanyLogo.Text = companyLogo;
        #endregion Company Logo
        #region Created By
        string createdBy = ConfigurationManager.AppSettings["CreatedBy"];
        lblCreatedBy.Text = createdBy;
        txtCreatedBy.Text = createdBy;
        #endregion Created By
        #region Logoff Timer
        string logoffTimer = ConfigurationManager.AppSettings["LogoffTimer"];
        lblLogoffTimer.Text = logoffTimer;
        txtLogoffTimer.Text = logoffTimer;
        #endregion Logoff Timer
        #region Menu Direction
        string menuDirection = ConfigurationManager.AppSettings["MenuDirection"];
        lblMenuDirection.Text = menuDirection;
        // The stored direction chooses the drop-down item, so it needs to match one of the list's
        // values.
        ddlMenuDirection.SelectedValue = menuDirection;
        #endregion Menu Direction

        #endregion pnlAdministration
    }

    #region pnlAdministration

    #region Image Folder Configuration
    /// <summary>
    /// Each setting has a display panel and an edit panel; Change swaps to the edit panel and
    /// focuses its input.
    /// </summary>
    protected void btnChangeUploadPath_Click(object sender, EventArgs e)
    {
        pnlDisplayUploadPath.Visible = false;
        pnlEditUploadPath.Visible = true;
        txtUploadPath.Focus();
    }

    protected void btnCancelUploadChange_Click(object sender, EventArgs e)
    {
        pnlEditUploadPath.Visible = false;
        pnlDisplayUploadPath.Visible = true;
    }

    /// <summary>
    /// On failure the edit panel stays open with the typed value; on success the display panel
    /// returns and SetupAdmin reloads the saved value.
    /// </summary>
    protected void btnSaveUploadChange_Click(object sender, EventArgs e)
    {
        if (!util.SaveSetting("DropImportFolder", txtUploadPath.Text.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }

        pnlDisplayUploadPath.Visible = true;
        pnlEditUploadPath.Visible = false;
        SetupAdmin();
    }
    #endregion Image Folder Configuration

    #region Company Name

    protected void btnChangeCompanyName_Click(object sender, EventArgs e)
    {
        pnlDisplayCompanyName.Visible = false;
        pnlEditCompanyName.Visible = true;
        txtCompanyName.Focus();
    }

    /// <summary>
    /// Same save flow as the upload path, for the CompanyName key.
    /// </summary>
    protected void btnSaveCompanyName_Click(object sender, EventArgs e)
    {
        if (!util.SaveSetting("CompanyName", txtCompanyName.Text.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }

        pnlDisplayCompanyName.Visible = true;
        pnlEditCompanyName.Visible = false;
        SetupAdmin();
    }

    protected void btnCancelCompanyName_Click(object sender, EventArgs e)
    {
        pnlDisplayCompanyName.Visible = true;
        pnlEditCompanyName.Visible = false;
    }
    #endregion Company Name

    #region Company Logo

    protected void btnChangeCompanyLogo_Click(object sender, EventArgs e)
    {
        pnlDisplayCompanyLogo.Visible = false;
        pnlEditCompanyLogo.Visible = true;
        txtCompanyLogo.Focus();
    }

    /// <summary>
    /// Same save flow, for the WebsiteLogo key.
    /// </summary>
    protected void btnSaveCompanyLogo_Click(object sender, EventArgs e)
    {
        if (!util.SaveSetting("WebsiteLogo", txtCompanyLogo.Text.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }

        pnlDisplayCompanyLogo.Visible = true;
        pnlEditCompanyLogo.Visible = false;
        SetupAdmin();
    }

    protected void btnCancelCompanyLogo_Click(object sender, EventArgs e)
    {
        pnlDisplayCompanyLogo.Visible = true;
        pnlEditCompanyLogo.Visible = false;
    }

    #endregion Company Logo

    #region Created By

    protected void btnChangeCreatedBy_Click(object sender, EventArgs e)
    {
        pnlDisplayCreatedBy.Visible = false;
        pnlEditCreatedBy.Visible = true;
        txtCreatedBy.Focus();
    }

    /// <summary>
    /// Same save flow, for the CreatedBy key; its text box has no keypress wiring in Page_Load.
    /// </summary>
    protected void btnSaveCreatedBy_Click(object sender, EventArgs e)
    {
        if (!util.SaveSetting("CreatedBy", txtCreatedBy.Text.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }

        pnlDisplayCreatedBy.Visible = true;
        pnlEditCreatedBy.Visible = false;
        SetupAdmin();
    }

    protected void btnCancelCreatedBy_Click(object sender, EventArgs e)
    {
        pnlDisplayCreatedBy.Visible = true;
        pnlEditCreatedBy.Visible = false;
    }

    #endregion Created By

    #region Logoff Timer

    protected void btnChangeLogoffTimer_Click(object sender, EventArgs e)
    {
        pnlDisplayLogoffTimer.Visible = false;
        pnlEditLogoffTimer.Visible = true;
        txtLogoffTimer.Focus();
    }

    /// <summary>
    /// Same save flow, for the LogoffTimer key; the text is saved as typed, without checking that
    /// it is a number.
    /// </summary>
    protected void btnSaveLogoffTimer_Click(object sender, EventArgs e)
    {
        if (!util.SaveSetting("LogoffTimer", txtLogoffTimer.Text.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }


        pnlDisplayLogoffTimer.Visible = true;
        pnlEditLogoffTimer.Visible = false;
        SetupAdmin();
    }

    protected void btnCancelLogoffTimer_Click(object sender, EventArgs e)
    {
        pnlDisplayLogoffTimer.Visible = true;
        pnlEditLogoffTimer.Visible = false;
    }

    #endregion Logoff Timer

    #region Menu Direction

    protected void btnChangeMenuDirection_Click(object sender, EventArgs e)
    {
        pnlDisplayMenuDirection.Visible = false;
        pnlEditMenuDirection.Visible = true;
        ddlMenuDirection.Focus();
    }

    protected void btnSaveMenuDirection_Click(object sender, EventArgs e)
    {
        // Saves the drop-down's selected value rather than free text.
        if (!util.SaveSetting("MenuDirection", ddlMenuDirection.SelectedValue.ToString()))
        {
            lblErrorMessage.Text = "Something went wrong...";
            lblErrorMessage.Visible = true;
            return; // stop here
        }

        pnlDisplayMenuDirection.Visible = true;
        pnlEditMenuDirection.Visible = false;
        SetupAdmin();
        // Of all the settings saves, only this one also hides any earlier error message on
        // success.
        lblErrorMessage.Visible = false;
    }

    protected void btnCancelMenuDirection_Click(object sender, EventArgs e)
    {
        pnlDisplayMenuDirection.Visible = true;
        pnlEditMenuDirection.Visible = false;
    }

    #endregion Menu Direction

    #endregion pnlAdministration

    /// <summary>
    /// Re-reads appSettings and redisplays every setting, picking up changes made to the config
    /// file outside this page.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        ConfigurationManager.RefreshSection("appSettings");
        SetupAdmin();
    }
}
