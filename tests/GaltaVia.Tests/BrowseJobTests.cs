using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Query;
using Xunit;

// The browse, research, returns and item detail pages, each a request through the running host with an
// X9 file loaded into the database the site uses (the library's parse and save, behind the licence check).
public class BrowseJobTests
{
    static readonly string SiteDir = Environment.GetEnvironmentVariable("GALTAVIA_SITE") ?? "/tmp/galtavia";

    /// <summary>The site's own AX9SQLConnect.</summary>
    static string Conn
    {
        get { return Regex.Match(File.ReadAllText(Path.Combine(SiteDir, "Web.config")), "name=\"AX9SQLConnect\" connectionString=\"([^\"]+)\"").Groups[1].Value; }
    }

    /// <summary>A black and white w x h TIFF image (w a multiple of 8) with stripes, uncompressed, one strip.</summary>
    static byte[] Tiff(int w, int h)
    {
        var ms = new MemoryStream();
        var bw = new BinaryWriter(ms);
        bw.Write(new byte[] { 0x49, 0x49, 42, 0 });
        bw.Write(8);
        bw.Write((short)8);
        foreach (int[] e in new[] { new[] { 256, 3, w }, new[] { 257, 3, h }, new[] { 258, 3, 1 }, new[] { 259, 3, 1 }, new[] { 262, 3, 0 },
                                    new[] { 273, 4, 110 }, new[] { 278, 3, h }, new[] { 279, 4, w * h / 8 } })
        {
            bw.Write((short)e[0]); bw.Write((short)e[1]); bw.Write(1);
            if (e[1] == 3) { bw.Write((short)e[2]); bw.Write((short)0); } else bw.Write(e[2]);
        }
        bw.Write(0);
        for (int i = 0; i < w * h / 8; i++) bw.Write((byte)(i / (w / 8) % 4 == 0 ? 0xFF : 0x81));
        return ms.ToArray();
    }

    /// <summary>
    /// Writes and loads an X9 file: one cash letter, one bundle, two items with a front and a rear image;
    /// onUs1 gives the first item's on-us field and checks for duplicate items. Returns the file ID.
    /// </summary>
    internal static int Seed(string name, string onUs1 = null)
    {
        var enc = Encoding.GetEncoding(37);
        var recs = new List<byte[]>();
        Func<long, int, string> N = (v, l) => v.ToString().PadLeft(l, '0');
        Func<string, int, string> A = (s, l) => s.PadRight(l).Substring(0, l);
        Action<string> add = s => recs.Add(enc.GetBytes(s));
        string d = DateTime.Today.ToString("yyyyMMdd");
        add("0103T123456780987654320" + d + "1200N" + A("DEST BANK", 18) + A("ORIGIN BANK", 18) + "AUS     ");
        add("1001123456780987654320" + d + d + "1200IG" + A("CL" + name, 8) + A("CONTACT", 14) + "5555550100C   ");
        add("2001123456780987654320" + d + d + A("B" + name, 10) + "000101987654320" + A("", 17));
        string[] onUs = { onUs1 ?? "1" + name + "/1001", "4444/2002" };
        long[] cents = { 12345, 700 };
        for (int i = 0; i < 2; i++)
        {
            string seq = N(i + 1, 15);
            add("25" + A("", 15) + " " + (i == 0 ? "12345678" : "11122233") + (i == 0 ? "0" : "3") + A(onUs[i], 20) + N(cents[i], 10) + A(seq, 15) + "G01Y020B");
            add("261987654320" + d + A(seq, 15) + A("55501", 18) + A("", 5) + A("ACME", 15) + "N00    ");
            foreach (string side in new[] { "0", "1" })
            {
                byte[] img = Tiff(side == "0" ? 64 : 48, 32);
                add("501987654320" + d + "0000" + N(img.Length, 7) + side + "0000000000000000000000000" + A("", 8) + A("", 15));
                recs.Add(enc.GetBytes("52987654320" + d + "01" + A(seq, 15) + A("", 48) + "0" + new string('0', 16) + "000000000" + N(img.Length, 7)).Concat(img).ToArray());
            }
        }
        add("700002" + N(13045, 12) + N(13045, 12) + "00002" + A("", 45));
        add("90000001" + N(2, 8) + N(13045, 14) + "000000002" + A("ECE BANK", 18) + d + A("", 15));
        add("99000001" + N(18, 8) + N(2, 8) + N(13045, 16) + A("CONTACT", 14) + "5555550100" + A("", 16));

        string dir = Path.Combine(Path.GetTempPath(), "galtavia-tests");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name + ".x937");
        using (FileStream fs = File.Create(path))
            foreach (byte[] r in recs)
            {
                byte[] len = BitConverter.GetBytes(r.Length);
                if (BitConverter.IsLittleEndian) Array.Reverse(len);
                fs.Write(len, 0, 4);
                fs.Write(r, 0, r.Length);
            }

        GlobalSettings.Connection = Conn;
        var f = new X9File(Conn) { FileName = path };
        var rc = (ResultCode)typeof(X9File).GetMethod("ParseX937File", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { true });
        Assert.Equal(ResultCode.Success, rc);
        rc = (ResultCode)typeof(X9File).GetMethod("SaveX937File", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(LoadOptions) }, null)
            .Invoke(f, new object[] { new LoadOptions { CheckForDuplicateItems = onUs1 != null, IfAuxIsNullUseRTandOnUsOnly = true } });
        Assert.True(rc == ResultCode.Success, rc + ": " + f.ErrorMessage);
        return f.FileID;
    }

    static string Unique() { return (DateTime.Now.Ticks / 10000 % 1000000).ToString("D6"); }

    static Site Admin()
    {
        var s = new Site();
        s.SignIn("Admin", "Admin");
        return s;
    }

    /// <summary>The postback a link of the page raises: its target and argument.</summary>
    static string[] Link(Site s, string idEnding, string text = null)
    {
        Match m = Regex.Match(s.Html, "id=\"[^\"]*" + idEnding + "(?:_\\d+)?\"[^>]*href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;,&#39;([^&]*)&#39;\\)\"[^>]*>" + (text == null ? "" : Regex.Escape(text) + "<"));
        Assert.True(m.Success, "no link " + idEnding + " " + text);
        return new[] { m.Groups[1].Value, m.Groups[2].Value };
    }

    static void Click(Site s, string idEnding, string text = null)
    {
        string[] l = Link(s, idEnding, text);
        s.PostBack(l[0], l[1]);
    }

    /// <summary>Views the given row of the page's item grid.</summary>
    static void SelectRow(Site s, int row)
    {
        Match m = Regex.Match(s.Html, "__doPostBack\\(&#39;([^&]*grdMatches)&#39;,&#39;Select\\$" + row + "&#39;\\)");
        Assert.True(m.Success, "no row " + row);
        s.PostBack(m.Groups[1].Value, "Select$" + row);
    }

    /// <summary>Drills from the home page to the first item of the seeded file.</summary>
    static Site OpenFirstItem(string name)
    {
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        Click(s, "hylFile", name + ".x937");
        Click(s, "hylCashLetter", "CL" + name);
        Click(s, "hylBundle", "B" + name);
        SelectRow(s, 0);
        return s;
    }

    static Site Search(string page, string button, params string[] fields)
    {
        var s = Admin();
        s.Get(page);
        var form = new Dictionary<string, string> { { s.Name(button), "Find" } };
        for (int i = 0; i < fields.Length; i += 2) form[s.Name(fields[i])] = fields[i + 1];
        s.Post(form);
        return s;
    }

    [Fact]
    public void Home_DrillsFromFileToItemDetail()
    {
        string name = Unique();
        Seed(name);
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        Assert.Contains("Files Loaded:  Today, ", s.Html);
        Click(s, "hylFile", name + ".x937");
        Click(s, "hylCashLetter", "CL" + name);
        Click(s, "hylBundle", "B" + name);
        Assert.Contains("<td>1" + name + "/1001</td><td>123.45</td>", s.Html);
        Assert.Contains("<td>4444/2002</td><td>7.00</td>", s.Html);
        SelectRow(s, 0);
        Assert.Contains("<tr><td>On-Us:</td><td>1" + name + "/1001</td></tr>", s.Html);
        Assert.Matches("<img id=\"[^\"]*imgMatchFront\" [^>]*src=\"../Temp/[0-9a-f-]+\\.gif\"", s.Html);
        Assert.Matches("<img id=\"[^\"]*imgMatchRear\" [^>]*onload=\"resizeImage\\(\\);\"", s.Html);
        Assert.Contains("<td>26</td><td>987654320</td>", s.Html);
    }

    [Fact]
    public void ItemDetail_NextAndBackToTheList()
    {
        string name = Unique();
        Seed(name);
        var s = OpenFirstItem(name);
        s.Post(new Dictionary<string, string> { { s.Name("btnCancelAndNext"), "Cancel and Next" } });
        Assert.Contains("<tr><td>On-Us:</td><td>4444/2002</td></tr>", s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnBack"), "Return to List" } });
        Assert.Contains("<td>1" + name + "/1001</td><td>123.45</td>", s.Html);
    }

    [Fact]
    public void ImagePrint_ShowsTheItemsImagesFromTheDetailsLink()
    {
        string name = Unique();
        Seed(name);
        var s = OpenFirstItem(name);
        Match link = Regex.Match(s.Html, "window.open\\(&#39;http://[^/]+/+(ImagePrint.aspx\\?.*?)&#39;,");
        Assert.True(link.Success);
        s.Get("/" + System.Web.HttpUtility.HtmlDecode(link.Groups[1].Value));
        Assert.Contains("File: " + name + ".x937<br/>", s.Html);
        Match front = Regex.Match(s.Html, "id=\"ImageFront\" src=\"/?Temp/([0-9a-f-]+\\.gif)\"");
        Assert.True(front.Success, s.Html);
        Assert.Equal("GIF8", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(SiteDir, "Temp", front.Groups[1].Value)), 0, 4));
    }

    [Fact]
    public void Browse_DateRangeListsTodaysFiles_BreadCrumbGoesBack()
    {
        string name = Unique();
        Seed(name);
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx");
        Click(s, "hylFile", name + ".x937");
        Click(s, "hylCashLetter", "CL" + name);
        Assert.Contains(">B" + name + "</a>", s.Html);
        Click(s, "hylBCFile", name + ".x937");
        Assert.Contains(">CL" + name + "</a>", s.Html);
        Assert.DoesNotContain(">B" + name + "</a>", s.Html);
    }

    [Fact]
    public void ItemResearch_FindsItemsByAmountAndShowsOne()
    {
        string name = Unique();
        Seed(name);
        var s = Search("/X9FindDocument.aspx", "btnFindItemNumber", "txtFindItemNumberLow", "000000000000002", "txtFindAmountLow", "7.00");
        Assert.Contains("SequenceNum equals 000000000000002", s.Html);
        Assert.Contains("<td>4444/2002</td>", s.Html);
        Assert.DoesNotContain("<td>1" + name + "/1001</td>", s.Html);
        SelectRow(s, 0);
        Assert.Contains("<tr><td>On-Us:</td><td>4444/2002</td></tr>", s.Html);
    }

    [Fact]
    public void ItemResearch_AccountAndCheckButtonsSearch()
    {
        var s = Search("/X9FindDocument.aspx", "btnFindCheckNum", "txtFindCheckNumLow", "1001");
        Assert.Contains("CheckNum equals 1001", s.Html);
        s = Search("/X9FindDocument.aspx", "btnFindAccountNum", "txtFindAccountNumLow", "55501");
        Assert.Contains("Payor DIN equals 55501", s.Html);
    }

    [Fact]
    public void ReturnsResearch_FiltersOnTheChosenStatus()
    {
        string marked = Unique();
        MarkForReturn(FirstItemID(Seed(marked)));
        string other = "P" + Unique().Substring(1);
        Seed(other);
        var s = Admin();
        s.Get("/x9Find_Return.aspx");
        s.Post(new Dictionary<string, string> { { s.Name("txtFindAmountLow"), "123.45" }, { s.Name("rblStatus"), "1 1" }, { s.Name("btnFindAmount"), "Find" } });
        Assert.Contains("where status is Marked for Return<br/> ItemAmount equals 123.45", s.Html);
        Assert.Contains("<td>1" + marked + "/1001</td>", s.Html);
        Assert.DoesNotContain("<td>1" + other + "/1001</td>", s.Html);
    }

    static int FirstItemID(int fileID)
    {
        var crit = new List<ItemDetailCriteria> { new ItemDetailCriteria(EItemDetailField.FileID, fileID.ToString(), EFieldOrder.NoOrder) };
        return new X9Query(Conn).GetItemDetail(new QueryOptions(), crit, EItemType.ForwardItem).Min(i => i.ItemID.Value);
    }

    static string MarkForReturn(int itemID)
    {
        var req = System.Net.WebRequest.CreateHttp(Site.Root + "/ItemUpdate.asmx/UpdateItemAll");
        req.Method = "POST";
        req.ContentType = "application/json; charset=utf-8";
        byte[] body = Encoding.UTF8.GetBytes("{\"itemID\":" + itemID + ",\"status\":\"Marked For Return\",\"sReason\":\"A\",\"routingNum\":\"123456780\"}");
        using (var st = req.GetRequestStream()) st.Write(body, 0, body.Length);
        using (var r = new StreamReader(req.GetResponse().GetResponseStream())) return r.ReadToEnd();
    }

    [Fact]
    public void ItemUpdate_MarksAnItemForReturn_TheFileListsIt()
    {
        string name = Unique();
        int fileID = Seed(name);
        Assert.Equal("{\"d\":true}", MarkForReturn(FirstItemID(fileID)));
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        string row = Regex.Match(s.Html, ">" + name + ".x937</a>.*?</tr>", RegexOptions.Singleline).Value;
        Assert.Matches("hylFileMarkedReturn(_\\d+)?\"[^>]*>1</a>", row);
        Click(s, "hylFileMarkedReturn", "1");
        Assert.Contains("<td>1" + name + "/1001</td>", s.Html);
        Assert.DoesNotContain("<td>4444/2002</td>", s.Html);
    }

    [Fact]
    public void GenReturnICL_ListsMarkedItems_QueuesTheReturnFile()
    {
        string name = Unique();
        MarkForReturn(FirstItemID(Seed(name)));
        var s = Admin();
        s.Get("/X9GenReturnICL.aspx");
        Assert.Contains("<td>1" + name + "/1001</td>", s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnTest"), "Test and Generate Return File" } });
        Assert.Contains("<li>Return File generation has been initiated. View the activity log for status information.</li>", s.Html);
        Assert.Contains("gvwDBLog", s.Html);
    }

    [Fact]
    public void SuperUser_DeletesAFile()
    {
        string name = Unique(), user = "s" + name;
        Seed(name);
        var a = Admin();
        a.Get("/AMP_X9DefineUsers.aspx");
        a.Post(new Dictionary<string, string> { { a.Name("btnNewUser"), "New User" } });
        string roles = a.Name("btnCreateNewUser").Replace("btnCreateNewUser", "cblRoles");
        a.Post(new Dictionary<string, string> { { a.Name("txtNewUserName"), user }, { a.Name("txtNewUserEmail"), user + "@example.com" },
            { a.Name("txtNewPassword"), "secret1" }, { a.Name("chkNewActive"), "on" }, { roles + "$1", "SuperUser" }, { roles + "$2", "User" }, { a.Name("btnCreateNewUser"), "Create" } });
        Assert.DoesNotContain("hylFileRemove", OpenHome(a).Html);

        var s = new Site();
        s.SignIn(user, "secret1");
        OpenHome(s);
        string row = Regex.Match(s.Html, ">" + name + ".x937</a>.*?</tr>", RegexOptions.Singleline).Value;
        s.PostBack(Regex.Match(row, "__doPostBack\\(&#39;([^&]*hylFileRemove)&#39;").Groups[1].Value, "");
        Assert.Contains("<li>File has been removed.</li>", s.Html);
        Assert.DoesNotContain(">" + name + ".x937</a>", s.Html);
    }

    static Site OpenHome(Site s)
    {
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        return s;
    }

    [Fact]
    public void Duplicates_ListsTheDuplicateWithItsOriginal()
    {
        string first = Unique(), name = "D" + first.Substring(1);
        Seed(first, "9" + first + "/3003");
        Seed(name, "9" + first + "/3003");
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        string row = Regex.Match(s.Html, ">" + name + ".x937</a>.*?</tr>", RegexOptions.Singleline).Value;
        string target = Regex.Match(row, "__doPostBack\\(&#39;([^&]*hylFileDuplicates)&#39;").Groups[1].Value;
        Assert.NotEqual("", target);
        s.PostBack(target, "");
        Assert.Contains("Duplicates", s.Html);
        Assert.Matches(">Original</span>[\\s\\S]*" + first + ".x937", s.Html);
        Assert.Contains(">Duplicate</span>", s.Html);
    }
}
