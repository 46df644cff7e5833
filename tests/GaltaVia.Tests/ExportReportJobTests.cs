/*
 * Drives the export, report, log, status and maintenance pages end to end. Each test seeds rows
 * straight into the database with stored procedures or plain SQL, signs in through a Site session,
 * works the page by GET and form posts, then checks the returned HTML and rows read back with
 * Scalar. The connection string comes from the site's own Web.config, so the tests and the pages
 * use the same database. File names, user names and log subjects carry a tick-based suffix from
 * Unique, so a test can pick out its own rows among those left by earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.Export;
using Xunit;

// One test per job of the export, report, log, status and maintenance pages, each a request through the
// running host against the SQL Server stand-in; the data is seeded with the schema's own insert procedures.
public class ExportReportJobTests
{
    /// <summary>
    /// The folder whose Web.config holds the connection string. GALTAVIA_SITE overrides the default
    /// folder.
    /// </summary>
    static readonly string SiteDir = Environment.GetEnvironmentVariable("GALTAVIA_SITE") ?? "/tmp/galtavia";
    /// <summary>
    /// Takes the first add element named AX9SQLConnect anywhere in the config. If none exists,
    /// First throws inside the static initializer and every test in the class fails with a type
    /// initialization error.
    /// </summary>
    static readonly string Conn = XDocument.Load(Path.Combine(SiteDir, "Web.config")).Descendants("add")
        .First(e => (string)e.Attribute("name") == "AX9SQLConnect").Attribute("connectionString").Value;

    /// <summary>
    /// Returns a new session signed in as Admin. SignIn does not check the outcome, so a refused
    /// sign-in only shows up later in a page assertion.
    /// </summary>
    static Site Admin()
    {
        var s = new Site();
        s.SignIn("Admin", "Admin");
        return s;
    }

    static int Insert(string proc, params object[] nameValues)
    {
        using (var con = new SqlConnection(Conn))
        using (var cmd = new SqlCommand(proc, con) { CommandType = CommandType.StoredProcedure })
        {
            // Walks the pairs two at a time. For example, ("@FileID", 5, "@BusinessDt", d) adds
            // @FileID at i = 0 and @BusinessDt at i = 2.
            for (int i = 0; i < nameValues.Length; i += 2)
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            // The output parameter is added after the inputs, so every procedure called through
            // Insert must declare @nNewID.
            var id = cmd.Parameters.Add("@nNewID", SqlDbType.Int);
            id.Direction = ParameterDirection.Output;
            con.Open();
            cmd.ExecuteNonQuery();
            return (int)id.Value;
        }
    }

    /// <summary>
    /// Runs SQL text with the same name/value pair convention and returns the first column of the
    /// first row. It returns null when there are no rows. It is also used for INSERT and UPDATE
    /// statements, whose result is ignored.
    /// </summary>
    static object Scalar(string sql, params object[] nameValues)
    {
        using (var con = new SqlConnection(Conn))
        using (var cmd = new SqlCommand(sql, con))
        {
            for (int i = 0; i < nameValues.Length; i += 2)
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            con.Open();
            return cmd.ExecuteScalar();
        }
    }

    /// <summary>A loaded incoming file (file control record written) with one cash letter, one bundle and its items.</summary>
    static int SeedFile(string name, DateTime businessDate, params decimal[] amounts)
    {
        // Builds the record chain of one incoming file: file, cash letter, bundle, items and file
        // control. Each insert passes the ID returned for its parent. The file name doubles as the
        // hash.
        int fileId = Insert("_X937_01_File_INSERT", "@FileName", name, "@VendorIdentifier", "V01", "@IsIncoming", true,
            "@FileHash", name, "@OriginRoutingNum", "123456780", "@OriginName", "ORIGIN BANK");
        int clid = Insert("_X937_10_CashLetter_INSERT", "@FileID", fileId, "@BusinessDt", businessDate, "@CashLetterID", "CL1");
        int bundleId = Insert("_X937_20_Bundle_INSERT", "@CLID", clid, "@BusinessDt", businessDate, "@X937BundleID", "B1");
        // Item keys come from the file ID and the item's position. With fileId 42, the second item
        // gets OnUs "42/1" and sequence "4201".
        for (int i = 0; i < amounts.Length; i++)
            Insert("_X937_25_Item_INSERT", "@BundleID", bundleId, "@ItemAmt", amounts[i], "@RoutingNum", "12345678",
                "@OnUs", fileId + "/" + i, "@SequenceNum", (fileId * 100 + i).ToString(), "@IsCreditItem", false);
        // The control totals match the items. In the first test, two items give a count of 2 and a
        // total of 10.00 + 20.50 = 30.50.
        Insert("_X937_99_FileControl_INSERT", "@FileID", fileId, "@CashLetterCount", 1, "@TotalItemCount", amounts.Length,
            "@FileTotalAmt", amounts.Sum());
        // received a minute ago: a smalldatetime of now may round up past the pages' "up to now"
        Scalar("UPDATE _X937_01_File SET RecdDttm = @d WHERE FileID = @id", "@d", DateTime.Now.AddMinutes(-1), "@id", fileId);
        return fileId;
    }

    /// <summary>
    /// Appends the last eight digits of the current tick count, a value from 0 to 99,999,999, e.g.
    /// "micr" followed by up to eight digits.
    /// </summary>
    static string Unique(string prefix) { return prefix + DateTime.Now.Ticks % 100000000; }

    /// <summary>
    /// Returns text when the page holds it as a list item, and the whole page otherwise. That way a
    /// failing Assert.Equal prints the page rather than a bare false.
    /// </summary>
    static string Message(string html, string text) { return Regex.IsMatch(html, "<li>" + Regex.Escape(text) + "</li>") ? text : html; }

    [Fact]
    public void ExportMICR_QueuesTheFilesReExportWithoutDuplicateReturnedOrMarkedItems()
    {
        string name = Unique("micr") + ".x9";
        int fileId = SeedFile(name, DateTime.Today, 10.00m, 20.50m);
        var s = Admin();
        s.Get("/X9ExportMICR.aspx");
        // Captures the form field name of the Generate button in the row whose next cell is this
        // file's name. The result is an empty string if the file is not listed.
        string button = Regex.Match(s.Html, "name=\"([^\"]+)\" value=\"Generate\"[^>]*/></td><td>" + Regex.Escape(name) + "<").Groups[1].Value;
        Assert.NotEqual("", button);
        // The amount cell shows the item total, 10.00 + 20.50 formatted as $30.50. Any number of
        // cells may sit between the name and the amount.
        Assert.Matches(Regex.Escape(name) + "</td>(<td>[^<]*</td>)*<td>\\$30\\.50</td>", s.Html);
        // Posting the button's own field name and value tells Web Forms which row's button was
        // clicked.
        s.Post(new Dictionary<string, string> { { button, "Generate" } });

        Assert.Equal("File Export process has been started.", Message(s.Html, "File Export process has been started."));
        // Finds the queued task by the FileID attribute in its message XML and parses it into an
        // ExportICLTask. ExecuteScalar takes the first matching row.
        var task = new ExportICLTask { Task = XElement.Parse((string)Scalar("SELECT MessageXML FROM _TaskQueue WHERE MessageXML LIKE @p", "@p", "%FileID=\"" + fileId + "\"%")) };
        // The queued export must drop duplicate items, returned items and items marked for return.
        Assert.True(task.RemoveDuplicateItems && task.RemoveReturnedItems && task.RemoveMarkedForReturnItems);
        // Queueing the export flags the file as processing.
        Assert.Equal(true, Scalar("SELECT IsProcessing FROM _X937_01_File WHERE FileID = @id", "@id", fileId));
    }

    [Fact]
    public void ExportMICR_ShowsAndHidesExportedFilesForASuperUser()
    {
        string user = Unique("su"), name = Unique("exp") + ".x9";
        int fileId = SeedFile(name, DateTime.Today, 5.00m);
        // Marks the file as already exported, which the page is expected to hide until asked to
        // show it.
        Scalar("UPDATE _X937_01_File SET FileExported = 1, ExportDttm = GETDATE() WHERE FileID = @id", "@id", fileId);
        var a = Admin();
        // The admin session creates the user with the SuperUser role as well as User.
        a.CreateUser(user, "secret1", true);

        var s = new Site();
        s.SignIn(user, "secret1");
        s.Get("/X9ExportMICR.aspx");
        Assert.DoesNotContain(name, s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnShowExported"), "Show Exported Files" } });
        // Once exported files are shown, this file's row carries an Exported status cell after one
        // other cell.
        Assert.Matches(Regex.Escape(name) + "</td><td>[^<]*</td><td>Exported</td>", s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnHideExported"), "Hide Exported Files" } });
        Assert.DoesNotContain(name, s.Html);
    }

    [Fact]
    public void ExportImages_QueuesTheExtractionAndStartsTheOracleArchive()
    {
        string name = Unique("img") + ".x9";
        // The business date is 2001-01-01 plus 0 to 4999 days, taken from the current second. An
        // offset of 1234 gives 2004-05-19. The date then tells this run's task apart when
        // searching the queue by date text.
        DateTime date = new DateTime(2001, 1, 1).AddDays(DateTime.Now.Ticks / TimeSpan.TicksPerSecond % 5000);
        int fileId = SeedFile(name, date, 7.25m);
        // The images page is expected to list this file by cash letter date and name once it is
        // marked exported.
        Scalar("UPDATE _X937_01_File SET FileExported = 1, ExportDttm = GETDATE() WHERE FileID = @id", "@id", fileId);
        var s = Admin();
        s.Get("/X9ExportImages.aspx");
        // Picks the Export Images button from the row whose cells are the date in the site's
        // culture followed by the file name.
        string button = Regex.Match(s.Html, "name=\"([^\"]+)\" value=\"Export Images\"[^>]*/></td><td>" + Regex.Escape(date.ToString("d", Site.Culture)) + "</td><td>" + Regex.Escape(name) + "<").Groups[1].Value;
        Assert.NotEqual("", button);
        s.Post(new Dictionary<string, string> { { button, "Export Images" } });

        Assert.Equal("Image Export process has been started.", Message(s.Html, "Image Export process has been started."));
        // One post is expected to start both the image export and the export to Oracle.
        Assert.Equal("Export to Oracle process has been started.", Message(s.Html, "Export to Oracle process has been started."));
        // Exactly one Oracle request row must hold this file's ID, as text, as its whole
        // FileIDList.
        Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM _X9ToOracleRequest WHERE FileIDList = @l", "@l", fileId.ToString())));
        // Finds the image task by the quoted date text in its XML. Parsing it back must give the
        // seeded date.
        var task = new ExportImagesTask { Task = XElement.Parse((string)Scalar("SELECT MessageXML FROM _TaskQueue WHERE MessageXML LIKE @p", "@p", "%\"" + date.ToString("d", Site.Culture) + "\"%")) };
        Assert.Equal(date, task.CashLetterDate);
    }

    [Fact]
    public void Reports_FileSummaryShowsTheFilesOfTheRange()
    {
        string name = Unique("rep") + ".x9";
        SeedFile(name, DateTime.Today, 1.00m, 2.00m, 3.00m);
        var s = Admin();
        s.Get("/X9Reports.aspx");
        Assert.Contains("<h3>File Summary</h3>", s.Html);
        // The default range starts on Sunday of the current week, because DayOfWeek counts Sunday
        // as 0. On a Wednesday the 10th, 3 days are subtracted, giving Sunday the 7th.
        Assert.Contains("StartDate: " + DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek).ToString("d", Site.Culture), s.Html);
        Assert.Contains("BankName: X9 Returns", s.Html);
        Assert.Matches("<td>" + Regex.Escape(name) + "</td>", s.Html);

        // A range in January 2000 leaves out a file received a minute ago.
        s.Post(new Dictionary<string, string> { { s.Name("txtFromDate"), "1/1/2000" }, { s.Name("txtToDate"), "1/2/2000" }, { s.Name("btnApply"), "Apply" } });
        Assert.Contains("StartDate: " + new DateTime(2000, 1, 1).ToString("d", Site.Culture), s.Html);
        Assert.DoesNotContain(name, s.Html);
    }

    [Fact]
    public void Reports_ABadDateShowsTheFiltersMessage()
    {
        var s = Admin();
        s.Get("/X9Reports.aspx");
        // 13/45/2000 is no valid month and day in en-US.
        s.Post(new Dictionary<string, string> { { s.Name("txtFromDate"), "13/45/2000" }, { s.Name("btnApply"), "Apply" } });
        // The page stays where it is, with no redirect, and shows the filter message.
        Assert.EndsWith("/X9Reports.aspx", s.Url);
        Assert.Contains("Please enter valid from and to dates.", s.Html);
    }

    [Fact]
    public void VendorReport_ShowsTheVendorGrandAndReturnReasonSummaries()
    {
        SeedFile(Unique("ven") + ".x9", DateTime.Today, 4.00m);
        var s = Admin();
        s.Get("/AMP_X9VendorReport.aspx");
        Assert.Contains("<h3>Vendor Summary</h3>", s.Html);
        Assert.Contains("BankName: X9 Returns", s.Html);
        foreach (string table in new[] { "SummaryByVendor", "GrandItemSummary", "SummaryByReturnReason" })
            Assert.Contains("<h4>" + table + "</h4>", s.Html);
        // V01 is the vendor identifier SeedFile writes.
        Assert.Matches("<td>V01</td>", s.Html);
        // The return-reason summary is expected to list code A with NSF.
        Assert.Contains("<td>A</td><td>NSF</td>", s.Html);
    }

    [Fact]
    public void UsageReport_ShowsTheFilesOfThisQuarter()
    {
        SeedFile(Unique("use") + ".x9", DateTime.Today, 9.00m);
        // Counts every file row after seeding. This count is the lower bound for the current
        // quarter's cell.
        int files = Convert.ToInt32(Scalar("SELECT COUNT(*) FROM _X937_01_File"));
        var s = Admin();
        s.Get("/AMP_X9UsageReport.aspx");
        // The usage report's default range starts on January 1 of the previous year.
        Assert.Contains("StartDate: " + new DateTime(DateTime.Now.Year - 1, 1, 1).ToString("d", Site.Culture), s.Html);
        // Quarter number is (month + 2) / 3 in integer math: May gives 7 / 3 = 2, December gives
        // 14 / 3 = 4. The group captures that quarter's file count.
        Match row = Regex.Match(s.Html, "<td>" + DateTime.Now.Year + "</td><td>" + ((DateTime.Now.Month + 2) / 3) + "</td><td>(\\d+)</td>");
        // The page HTML is the failure message, so a missing row shows what was rendered.
        Assert.True(row.Success && int.Parse(row.Groups[1].Value) >= files, s.Html);
    }

    [Fact]
    public void ShowDBLog_ListsTodaysEntriesAndTechyOnesOnRequest()
    {
        string info = Unique("info"), techy = Unique("techy");
        // DBLogger takes the connection string and the entry's subject. The unique subject lets
        // the test find the entry on the page.
        new DBLogger(Conn, info).LogInformationMessage("seen by the activity log");
        // A Techy entry, which the log page is expected to hide until technical entries are
        // requested.
        new DBLogger(Conn, techy).LogMessage(ELogType.Techy, "only with technical details", "");
        var s = Admin();
        s.Get("/X9ShowDBLog.aspx");
        Assert.Contains(info, s.Html);
        Assert.DoesNotContain(techy, s.Html);
        // Imitates the checkbox's auto-postback: __EVENTTARGET names the checkbox, and its value
        // "on" marks it checked.
        s.Post(new Dictionary<string, string> { { "__EVENTTARGET", s.Name("chkShowTechy") }, { s.Name("chkShowTechy"), "on" } });
        Assert.Contains(techy, s.Html);
    }

    [Fact]
    public void SystemUsage_SummarisesTheLogByUserAndShowsAPersonsDetail()
    {
        string subject = Unique("usage");
        new DBLogger(Conn, subject).LogInformationMessage("usage entry");
        var s = Admin();
        s.Get("/SystemUsage.aspx");
        // Matches today's summary row for the account running the tests. It captures a leading
        // count, the Details link's postback target (quotes encoded as &#39;), and a trailing
        // count.
        Match row = Regex.Match(s.Html, "<td>(\\d+)</td><td><a href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Details</a></td><td>" +
            Regex.Escape(DateTime.Today.ToString("d", Site.Culture)) + "</td><td>" + Regex.Escape(Environment.UserName) + "</td><td>(\\d+)</td>");
        Assert.True(row.Success, s.Html);
        // Raises the Details link's postback with an empty argument, as the link's own
        // __doPostBack call does.
        s.PostBack(row.Groups[2].Value, "");
        Assert.Contains("Activity of <span", s.Html);
        Assert.Contains(subject, s.Html);
        s.Post(new Dictionary<string, string> { { s.Name("btnClose"), "Close" } });
        // Closing the detail view removes this subject's entries from the page.
        Assert.DoesNotContain(subject, s.Html);
        // A range with no log entries, applied on a postback, empties the summary.
        s.Post(new Dictionary<string, string> { { s.Name("txtFromDate"), "1/1/2000" }, { s.Name("txtToDate"), "1/2/2000" }, { s.Name("btnApply"), "Apply" } });
        // No Details link remains, so no summary row is left.
        Assert.DoesNotContain(">Details</a>", s.Html);
    }

    [Fact]
    public void SystemStatus_ShowsTheVersions()
    {
        var s = Admin();
        s.Get("/SystemStatus.aspx");
        // The status page is expected to report the service as running and the database version
        // 1.0.0.
        Assert.Contains("System status: running", s.Html);
        Assert.Contains("Database:1.0.0", s.Html);
    }

    [Fact]
    public void Exceptions_ShowsItsNotice()
    {
        var s = Admin();
        s.Get("/Exceptions.aspx");
        Assert.Contains("An exception occurred. Please view the Activity Log for more information.", s.Html);
    }

    [Fact]
    public void DBMaintenance_PurgesTheLogOlderThanItKeeps()
    {
        string old = Unique("old"), recent = Unique("recent");
        // Two log rows are written at 101 and 99 days old, one on each side of the window the
        // purge keeps.
        Scalar("INSERT INTO _DBLog (LogType, LogDateTime, Subject) VALUES (0, @d, @s)", "@d", DateTime.Now.AddDays(-101), "@s", old);
        Scalar("INSERT INTO _DBLog (LogType, LogDateTime, Subject) VALUES (0, @d, @s)", "@d", DateTime.Now.AddDays(-99), "@s", recent);
        var s = Admin();
        s.Get("/AMP_X9DBMaintenance.aspx");
        // The purge runs on a postback of the Purge button, after the page has supplied its hidden
        // fields.
        s.Post(new Dictionary<string, string> { { s.Name("btnPurge"), "Purge" } });
        Assert.Equal("Purge has run. See the Activity Log for the result.", Message(s.Html, "Purge has run. See the Activity Log for the result."));
        // The 101-day row must be gone and the 99-day row kept, so the cutoff lies between those
        // ages.
        Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM _DBLog WHERE Subject = @s", "@s", old)));
        Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM _DBLog WHERE Subject = @s", "@s", recent)));
    }
}
