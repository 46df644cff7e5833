/*
 * Acts as one browser session against the host at Root. Every request shares one cookie jar and
 * follows redirects, and Send stores the final URL and body in Url and Html. Post rebuilds the
 * form from the last page's hidden inputs, lays the caller's fields over them, and submits to the
 * form's action resolved against Url. PostBack, Name, SignIn and CreateUser all build on Post and
 * the current Html, so each call depends on the page the previous call left behind.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

// The test classes share the app's host, its database and X9SQL's static settings: one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A browser session on the app's host: cookies, redirects, and Web Forms postbacks (hidden fields kept).
class Site
{
    public const string Root = "http://127.0.0.1:8090";
    /// <summary>The site's culture (its Web.config's globalization): dates and amounts as the pages show them.</summary>
    public static readonly System.Globalization.CultureInfo Culture = new System.Globalization.CultureInfo("en-US");
    /// <summary>
    /// Keeps the sign-in and session cookies, so later requests stay signed in.
    /// </summary>
    readonly CookieContainer jar = new CookieContainer();
    public string Html = "", Url = "";

    public string Get(string path) { return Send(WebRequest.CreateHttp(Root + path), null, null); }

    public string Post(Dictionary<string, string> fields, string file = null, string fileField = null)
    {
        var form = new Dictionary<string, string>();
        // Only hidden inputs written with the attributes in the order type, name, id, value are
        // picked up. Values are HTML-decoded back to the text the browser would send.
        foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
        // Caller fields override hidden ones, e.g. __EVENTTARGET for a postback.
        foreach (var f in fields) form[f.Key] = f.Value;
        // With no form on the page the action is empty, and resolving it against Url posts back to
        // the current page.
        string action = HttpUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
        var req = WebRequest.CreateHttp(new System.Uri(new System.Uri(Url), action));
        req.Method = "POST";
        byte[] body;
        if (file == null)
        {
            req.ContentType = "application/x-www-form-urlencoded";
            var sb = new StringBuilder();
            // Keys and values are URL-encoded as UTF-8 and joined with '&'.
            foreach (var f in form) sb.Append(HttpUtility.UrlEncode(f.Key)).Append('=').Append(HttpUtility.UrlEncode(f.Value)).Append('&');
            body = Encoding.UTF8.GetBytes(sb.ToString());
        }
        else
        {
            // A boundary built from a new GUID, so it does not occur in the form data.
            string b = "----gv" + System.Guid.NewGuid().ToString("N");
            req.ContentType = "multipart/form-data; boundary=" + b;
            var ms = new MemoryStream();
            void W(string s) { var x = Encoding.UTF8.GetBytes(s); ms.Write(x, 0, x.Length); }
            // Each field becomes its own part. Values are written as raw UTF-8, with no encoding.
            foreach (var f in form) W("--" + b + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
            W("--" + b + "\r\nContent-Disposition: form-data; name=\"" + fileField + "\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            var data = File.ReadAllBytes(file); ms.Write(data, 0, data.Length);
            // The closing boundary ends with "--" to mark the end of the body.
            W("\r\n--" + b + "--\r\n");
            body = ms.ToArray();
        }
        return Send(req, body, null);
    }

    /// <summary>A postback raised by a link (__doPostBack).</summary>
    public string PostBack(string target, string argument)
    {
        return Post(new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } });
    }

    /// <summary>The full name of the page's field whose name ends with the given control ID.</summary>
    public string Name(string id)
    {
        // Returns the first field name ending in "$" plus the ID, e.g. "btnApply" matching
        // "ctl00$Main$btnApply". Returns an empty string when no field matches.
        return Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"").Groups[1].Value;
    }

    public void SignIn(string user, string password)
    {
        // The GET loads the sign-in page, so Post has its hidden fields to send back.
        Get("/Default.aspx");
        Post(new Dictionary<string, string> { { "Login1$UserName", user }, { "Login1$Password", password }, { "Login1$LoginButton", "Log In" } });
    }

    // Signed in as an administrator: adds an active user with the User role (and SuperUser) on X9DefineUsers.
    public void CreateUser(string user, string password, bool superUser = false)
    {
        Get("/AMP_X9DefineUsers.aspx");
        Post(new Dictionary<string, string> { { Name("btnNewUser"), "New User" } });
        // The checkbox list name comes from the create button's name with the control ID swapped.
        // Index 2 is User and index 1 is SuperUser.
        string roles = Name("btnCreateNewUser").Replace("btnCreateNewUser", "cblRoles");
        var fields = new Dictionary<string, string> { { Name("txtNewUserName"), user }, { Name("txtNewUserEmail"), user + "@example.com" },
            { Name("txtNewPassword"), password }, { Name("chkNewActive"), "on" }, { roles + "$2", "User" }, { Name("btnCreateNewUser"), "Create" } };
        if (superUser) fields.Add(roles + "$1", "SuperUser");
        Post(fields);
    }

    string Send(HttpWebRequest req, byte[] body, string unused)
    {
        req.CookieContainer = jar;
        req.AllowAutoRedirect = true;
        // A body is written only for posts; Get passes null.
        if (body != null) using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
        HttpWebResponse resp;
        try { resp = (HttpWebResponse)req.GetResponse(); }
        catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
        using (resp)
        using (var r = new StreamReader(resp.GetResponseStream()))
        {
            // ResponseUri is the address after any redirects were followed.
            Url = resp.ResponseUri.ToString();
            return Html = r.ReadToEnd();
        }
    }
}
