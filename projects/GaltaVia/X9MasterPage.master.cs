/*
 * Master page shared by the content pages. It keeps the title, name and user ID in view state,
 * reads and writes site metadata in app settings, and holds a session-backed menu flag. Content
 * pages post messages into a table that gains a bold header on first use. Under native
 * authentication, every load adds an idle-logoff Refresh header and redirects non-users. On first
 * load it chooses the horizontal or vertical menu layout and sets both titles.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using GaltaVia;

public partial class X9MasterPage : System.Web.UI.MasterPage
{
    private UtilityWeb.Functions util = new UtilityWeb.Functions();

    public string PageTitle
    {
        get
        {
            // View state lasts only across postbacks of the same page, so an unset title reads as
            // empty.
            return (string)(ViewState["PageTitle"]) ?? String.Empty;
        }
        set
        {
            ViewState["PageTitle"] = value;
            lblPageTitle.Text = value;
            // On first load, Page_Load later replaces this browser title with the prefixed "X9
            // Returns: " form.
            Page.Title = value;
        }
    }

    public string PageName
    {
        get
        {
            return (string)(ViewState["PageName"]) ?? String.Empty;
        }
        set
        {
            ViewState["PageName"] = value;
        }
    }

    public string WebSiteLogo
    {
        get
        {
            return ConfigurationManager.AppSettings["WebSiteLogo"] ?? String.Empty;
        }
        set
        {
            ConfigurationManager.AppSettings["WebSiteLogo"] = value;
        }
    }

    public string CreatedBy
    {
        get
        {
            return ConfigurationManager.AppSettings["CreatedBy"] ?? String.Empty;
        }
        set
        {
            ConfigurationManager.AppSettings["CreatedBy"] = value;
        }
    }

    public string Creator
    {
        get
        {
            return ConfigurationManager.AppSettings["Creator"] ?? String.Empty;
        }
        set
        {
            ConfigurationManager.AppSettings["Creator"] = value;
        }
    }

    public string CreatorURL
    {
        get
        {
            return ConfigurationManager.AppSettings["CreatorURL"] ?? String.Empty;
        }
        set
        {
            ConfigurationManager.AppSettings["CreatorURL"] = value;
        }
    }

    public int LoggedInUserID
    {
        get
        {
            // An unset ID reads as 0.
            return (int)(ViewState["LoggedInUserID"] ?? 0);
        }
        set
        {
            ViewState["LoggedInUserID"] = value;
        }
    }

    public bool ShowMenu
    {
        get 
        {
            try
            {
                // If the session value is missing or not a bool, the cast throws, and the catch
                // branch rebuilds the value from config.
                return((bool)(Session["ShowPublicMenu"]));
            }
            catch
            {
                // The comparison ignores case, so "Yes" gives true. The result is cached in the
                // session so later reads skip config.
                bool st = ConfigurationManager.AppSettings["ShowPublicMenu"].ToLower().Equals("yes");
                Session.Remove("ShowPublicMenu");
                Session.Add("ShowPublicMenu", st);
                return st;
            }
        }
        set 
        {
            Session["ShowPublicMenu"] = value;
        }

    }

    public void PostMessageList(string[] MessageList)
    {
        // Messages are posted in array order, and each one becomes its own row.
        foreach (string msg in MessageList)
        {
            PostMessage(msg);
        }
    }

    public void PostMessage(string Message)
    {
        TableRow tr = new TableRow();
        TableCell tc = new TableCell();
        // Only the first message in a request adds the bold header row, because later calls find
        // rows already present.
        if (tblMessage.Rows.Count == 0)
        {
            tc.Text = "Messages:";
            tc.Font.Bold = true;
            tr.Cells.Add(tc);
            tblMessage.Rows.Add(tr);
            tr = new TableRow();
            tc = new TableCell();
        }
        tc.Text = String.Format("<li>{0}</li>", Message);
        tr.Cells.Add(tc);

        tblMessage.Rows.Add(tr);
        // The table becomes visible only once at least one message has been posted.
        tblMessage.Visible = true;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Session Inactivity Handler
        if (Globals.AuthType() == Globals.AuthTypeSetting.Native)
        {
            // LogoffTimer is in minutes. For example, 20 gives "1200;URL=../Default.aspx", and
            // this header is added on postbacks too.
            int TimeOut = int.Parse(ConfigurationManager.AppSettings["LogoffTimer"].ToString());
            Response.AppendHeader("Refresh", Convert.ToString((TimeOut * 60)) + ";URL=../Default.aspx");
            pnlLogoutInfo.Visible = true;
            // Check if user has been deleted or disabled
            if (!Globals.IsUser())
            {
                // Redirect ends the response, so a deleted or disabled user never reaches the menu
                // setup below.
                Response.Redirect(LoginStatus1.LogoutPageUrl);
            }
        }
        else
        {
            pnlLogoutInfo.Visible = false;
        }

        if (!Page.IsPostBack)
        {
            string MenuDir = ConfigurationManager.AppSettings["MenuDirection"];
            // Any value other than exactly "Vertical", including a missing setting, selects the
            // horizontal menu, and Td1 then spans two columns.
            if (MenuDir == "Vertical")
            {
                pnlHorizontalMenu.Visible = false;
                pnlVerticalMenu.Visible = true;
                Td1.ColSpan = 1;
            }
            else
            {
                pnlHorizontalMenu.Visible = true;
                pnlVerticalMenu.Visible = false;
                Td1.ColSpan = 2;
            }

            // Title Bar
            lblPageTitle.Text = PageTitle;
            // Browser Title Bar
            Page.Title = "X9 Returns: " + PageTitle;
        }
    }

    /// <summary>
    /// A popup link resolves the URL to an app-rooted path and opens it through window.open. A
    /// plain link uses Prefix plus PageURL as given, so "~/" stays unresolved.
    /// </summary>
    private string MenuLink(string Prefix, string PageName, string PageURL, bool Popup)
    {
        if (Popup)
        {
            PageURL = Page.ResolveUrl(PageURL);
        }
        return Popup ?
        String.Format("<a href=\"javascript:window.open('{0}{1}','','')\">{2}</a>", Prefix, PageURL, PageName) :
        String.Format("<a href='{0}{1}'>{2}</a>", Prefix, PageURL, PageName);
    }

}
