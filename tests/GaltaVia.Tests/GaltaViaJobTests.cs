/*
 * Drives the sign-in, user administration, site settings, role check, password, error and import
 * pages through Site sessions. Tests check the returned HTML and the final URL after redirects.
 * The settings and import tests also check files on disk: the site's Web.config and the folder
 * named in the service's App.config. Each test opens its own sessions, and new user names get a
 * tick-based suffix so reruns add fresh accounts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// One test per job of the web app's sign-in, users and settings, import and error pages, each a request
// through the running host (projects/GaltaVia/host.sh start).
public class GaltaViaJobTests
{
    /// <summary>
    /// The folder whose Web.config the settings test reads back after saving.
    /// </summary>
    static readonly string SiteDir = Environment.GetEnvironmentVariable("GALTAVIA_SITE") ?? "/tmp/galtavia";

    static Site Admin()
    {
        var s = new Site();
        s.SignIn("Admin", "Admin");
        return s;
    }

    [Fact]
    public void SignIn_AdminIsLetIn_WrongPasswordIsRefused()
    {
        var s = new Site();
        // A refused password leaves the session anonymous.
        s.SignIn("Admin", "wrong");
        Assert.Contains("Your login attempt was not successful", s.Html);
        s.Get("/AMP_X9DefineUsers.aspx");
        // An anonymous request for the users page ends on the sign-in page after redirects.
        Assert.EndsWith("/Default.aspx", s.Url);

        s.SignIn("Admin", "Admin");
        s.Get("/RoleTest.aspx");
        // RoleTest.aspx shows the signed-in user's name, then the same name in parentheses.
        Assert.Contains("Current user: <span id=\"", s.Html);
        Assert.Contains(">Admin (Admin)</span>", s.Html);
    }

    [Fact]
    public void MasterPage_ShowsTheMenuAndPostsMessages()
    {
        var s = Admin();
        // The master page lists the M query value as a message; "+" decodes to a space.
        s.Get("/AMP/X9Error.aspx?M=first+message");
        foreach (string page in new[] { "X9FindDocument.aspx", "ImportICL.aspx", "AMP_X9DefineUsers.aspx", "ChangeMyPassword.aspx", "RoleTest.aspx" })
            Assert.Contains(page, s.Html);
        Assert.Contains("Messages:", s.Html);
        Assert.Contains("<li>first message</li>", s.Html);
    }

    [Fact]
    public void X9Error_ShowsItsMessage()
    {
        var s = Admin();
        s.Get("/AMP/X9Error.aspx?M=disk+full");
        // The error page adds its fixed notice ahead of the message from the query string.
        Assert.Contains("<li>An error occurred. Please view the Activity Log for more information.</li>", s.Html);
        Assert.Contains("<li>disk full</li>", s.Html);
    }

    [Fact]
    public void ErrorHandler_SendsAnUnhandledErrorToX9Error()
    {
        var s = Admin();
        s.Get("/NoSuchPage.aspx");
        // An unknown page is expected to redirect to X9Error with a number only as M.
        Match m = Regex.Match(s.Url, "/AMP/X9Error\\.aspx\\?M=(\\d+)$");
        Assert.True(m.Success, s.Url);
        // That number is shown as a message of its own.
        Assert.Contains("<li>" + m.Groups[1].Value + "</li>", s.Html);
    }

    [Fact]
    public void RoleTest_ChecksTheSignedInUsersRole()
    {
        var s = Admin();
        s.Get("/RoleTest.aspx");
        // Admin is expected to hold the User role but not SuperUser.
        s.Post(new Dictionary<string, string> { { s.Name("TextBox1"), "User" }, { s.Name("btnCheck"), "Check" } });
        Assert.Contains("Result:  TRUE!", s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("TextBox1"), "SuperUser" }, { s.Name("btnCheck"), "Check" } });
        Assert.Contains("Result:  FALSE!", s.Html);
    }

    [Fact]
    public void DefineUsers_AddsEditsAndDeletesAUser()
    {
        string user = "u" + DateTime.Now.Ticks % 1000000;
        var s = Admin();
        s.CreateUser(user, "secret1");
        Assert.Contains(">" + user + "@example.com<", s.Html);
        // The role checkbox list shares the button's naming-container prefix, so its name comes
        // from swapping the control ID. Items are addressed as name$index: 1 is SuperUser and 2 is
        // User.
        string roles = s.Name("btnNewUser").Replace("btnNewUser", "cblRoles");

        // First takes the Edit link just before this user's name cell. The second match pulls the
        // postback target and its Select$n argument from that piece.
        string row = Regex.Match(s.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;(Select\\$\\d+)&#39;\\)\">Edit</a></td><td>" + user + "<").Value;
        Match edit = Regex.Match(row, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;(Select\\$\\d+)&#39;\\)");
        s.PostBack(edit.Groups[1].Value, edit.Groups[2].Value);
        // Saves a new email with the account active and both roles checked.
        s.Post(new Dictionary<string, string> { { s.Name("txtEmail"), user + "@example.org" }, { s.Name("chkActive"), "on" },
            { roles + "$1", "SuperUser" }, { roles + "$2", "User" }, { s.Name("btnSaveChanges"), "Save" } });
        Assert.Contains(">" + user + "@example.org<", s.Html);

        // Selects the same row again, so the edit form shows this user before Delete is posted.
        s.PostBack(edit.Groups[1].Value, edit.Groups[2].Value);
        Assert.Contains("value=\"" + user + "\"", s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnDeleteUser"), "Delete" } });
        Assert.DoesNotContain(user, s.Html);
    }

    [Fact]
    public void DefineUsers_SiteSettingsAreSavedToTheSitesWebConfig()
    {
        // A value from 30 to 49 taken from the current second, so a save usually changes the
        // stored timer.
        string timer = (30 + DateTime.Now.Second % 20).ToString();
        var s = Admin();
        s.Get("/AMP_X9DefineUsers.aspx?m=site");
        // The site settings view is expected to show the configured import folder.
        Assert.Contains("/tmp/GaltaVia/Import/", s.Html);
        // Change opens the timer for editing, then Save posts the new value.
        s.Post(new Dictionary<string, string> { { s.Name("btnChangeLogoffTimer"), "Change" } });
        s.Post(new Dictionary<string, string> { { s.Name("txtLogoffTimer"), timer }, { s.Name("btnSaveLogoffTimer"), "Save" } });
        // The save must write the exact add element, in this attribute order and spacing, into the
        // site's Web.config.
        Assert.Contains("<add key=\"LogoffTimer\" value=\"" + timer + "\" />", File.ReadAllText(Path.Combine(SiteDir, "Web.config")));
        s.Get("/AMP_X9DefineUsers.aspx?m=site");
        // A fresh GET shows the saved value in the timer label.
        Assert.Matches("lblLogoffTimer\"[^>]*>" + timer + "<", s.Html);
    }

    [Fact]
    public void ChangeMyPassword_ChangesTheSignedInUsersPassword()
    {
        string user = "p" + DateTime.Now.Ticks % 1000000;
        var a = Admin();
        a.CreateUser(user, "before1");

        var s = new Site();
        s.SignIn(user, "before1");
        s.Get("/ChangeMyPassword.aspx");
        // The form needs the current password, and the new password entered twice.
        s.Post(new Dictionary<string, string> { { s.Name("CurrentPassword"), "before1" }, { s.Name("NewPassword"), "after12" },
            { s.Name("ConfirmNewPassword"), "after12" }, { s.Name("ChangePasswordPushButton"), "Change Password" } });
        Assert.Contains("Your password has been changed!", s.Html);

        // A new session, so the sign-ins below start without the cookies of the session that
        // changed the password.
        var t = new Site();
        t.SignIn(user, "before1");
        Assert.Contains("Your login attempt was not successful", t.Html);
        t.SignIn(user, "after12");
        t.Get("/RoleTest.aspx");
        Assert.Contains(">" + user + " (" + user + ")</span>", t.Html);
    }

    [Fact]
    public void ImportICL_PutsTheUploadedFileIntoTheFolderTheServiceWatches()
    {
        // A name from the full tick count, so each run uploads a new file into the watched folder.
        string name = "gv" + DateTime.Now.Ticks + ".x9";
        string file = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllBytes(file, new byte[] { 0xF0, 0xF1, 1, 2, 3 });
        var s = Admin();
        s.Get("/ImportICL.aspx");
        // Sends a multipart post with the temporary file under the upload control's field name.
        s.Post(new Dictionary<string, string> { { s.Name("btnUpload"), "Import" } }, file, s.Name("fupImport"));
        Assert.Contains("Import process has been initiated.", s.Html);
        // The watch folder is read from the service's App.config, found five levels above the test
        // output folder.
        string watch = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../projects/X9SQLService/App.config"))
            .Descendants("add").First(e => (string)e.Attribute("key") == "InboundX937WatchDir").Attribute("value").Value;
        // The uploaded bytes must arrive unchanged under the same file name.
        Assert.Equal(new byte[] { 0xF0, 0xF1, 1, 2, 3 }, File.ReadAllBytes(Path.Combine(watch, name)));
    }
}
