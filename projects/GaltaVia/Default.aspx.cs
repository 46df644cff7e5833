/*
 * Serves as the entry page. Each load clears the log, then branches on the configured
 * authentication type. Under native authentication it prunes old files from the temp directory,
 * shows the login panel, makes sure the roles and an Admin account exist, and focuses the login
 * control. Otherwise, non-users see the not-authorized panel, and users get the same temp cleanup
 * before being sent to the document browse page.
 */
using System;
using System.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class _Default : System.Web.UI.Page
{
   public string WebSiteLogo
   {
      get
      {
         // A missing setting yields an empty string. Otherwise the first three characters are
         // dropped, so "abcdef" reads as "def".
         string r = ConfigurationManager.AppSettings["WebSiteLogo"];
         if (r != null)
            r = r.Substring(3);
         return r ?? String.Empty;
      }
      set
      {
         // The setter also drops three characters before storing, so setting "abcdefghi" and then
         // reading it back gives "ghi".
         string v = value.Substring(3);
         ConfigurationManager.AppSettings["WebSiteLogo"] = v;
      }
   }

   public string OrganizationName
   {
      get
      {
         string r = ConfigurationManager.AppSettings["CompanyName"];
         // This literal is the fallback used when CompanyName is absent from app settings.
         if (r == null)
            r = "X9 Returns";
         return r;
      }
   }

   protected void VerifyAdminExists()
   {
      Roles.GetAllRoles();
      // The application name scopes membership and role data, so it is set before any role or user
      // lookup.
      Membership.ApplicationName = "X9Returns";
      Roles.ApplicationName = "X9Returns";
      // Each role is created only when absent, so running this on every load does not duplicate
      // roles.
      if (!Roles.RoleExists("Administrator"))
      {
         Roles.CreateRole("Administrator");
      }

      if (!Roles.RoleExists("SuperUser"))
      {
         Roles.CreateRole("SuperUser");
      }

      if (!Roles.RoleExists("User"))
      {
         Roles.CreateRole("User");
      }

      MembershipUser usr;
      // The Admin account is created and given the Administrator and User roles only when the
      // lookup finds no such user.
      usr = Membership.GetUser("Admin");
      if (usr == null)
      {
         usr = Membership.CreateUser("Admin", "Admin");
         string[] usrs = { "Admin" };
         string[] roles = { "Administrator", "User" };

         Roles.AddUsersToRoles(usrs, roles);
      }
   }

   protected void Page_Load(object sender, EventArgs e)
   {
      GaltaVia.Globals.LogClear();
      if (GaltaVia.Globals.AuthType() == GaltaVia.Globals.AuthTypeSetting.Native)
      {
         // Clear temporary directory
         ClearTempDir();

         pnlLogin.Visible = true;
         pnlNotAuthorized.Visible = false;
         // This runs on postbacks too, because Page_Load has no IsPostBack check.
         VerifyAdminExists();
         Login1.Focus();
      }
      else
      {
         if (!GaltaVia.Globals.IsUser())
         {
            pnlLogin.Visible = false;
            pnlNotAuthorized.Visible = true;
         }
         else
         {
            // Clear temporary directory
            ClearTempDir();

            // Redirect(url) ends the current response, so nothing after this line runs for users.
            Response.Redirect("~/AMP/X9BrowseDocument.aspx?M=Home");
         }
      }

   }
   /// <summary>
   /// Deletes temp entries last accessed more than 30 minutes ago. For example, an entry accessed
   /// at 10:00 passes the check at 10:31 because 10:30 &lt; 10:31. The method returns an empty
   /// string on success.
   /// </summary>
   protected string ClearTempDir()
   {
      try
      {
         string l = ConfigurationManager.AppSettings["TempDirLogical"];
         string s = Server.MapPath(l);
         string[] fileList = System.IO.Directory.GetFileSystemEntries(s);
         DateTime ddt = DateTime.Now;
         foreach (string filePath in fileList)
         {
            if (System.IO.File.GetLastAccessTime(filePath).AddMinutes(30) < ddt)
            {
               System.IO.File.Delete(filePath);
            }
         }
      }
      catch (Exception ex)
      {
         // The first exception stops the loop, leaving later entries in place, and its message is
         // returned instead of thrown.
         return ex.Message;
      }
      return String.Empty;
   }

}
