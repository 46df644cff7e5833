/*
 * Runs end-to-end tests of the web site. Each test writes a small X9.37 file, parses and saves it
 * into the site's database through non-public X9File methods called by reflection, then signs in
 * through Site and moves between pages with GETs, form posts and __doPostBack targets scraped from
 * the returned HTML. All tests share the site's database and its Temp folder, found through
 * GALTAVIA_SITE. Names come from Unique, so each test can pick out its own file, cash letter,
 * bundle and on-us rows among data left by earlier runs. Assertions match raw HTML fragments, so
 * markup changes on the pages break them.
 */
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
    /// <summary>
    /// Web.config and the Temp folder with rendered images are read from here; when the variable is
    /// unset, /tmp/galtavia is used.
    /// </summary>
    static readonly string SiteDir = Environment.GetEnvironmentVariable("GALTAVIA_SITE") ?? "/tmp/galtavia";

    /// <summary>The site's own AX9SQLConnect.</summary>
    static string Conn
    {
        // Reads Web.config again on every access. A failed match yields an empty string, not an
        // exception.
        get { return Regex.Match(File.ReadAllText(Path.Combine(SiteDir, "Web.config")), "name=\"AX9SQLConnect\" connectionString=\"([^\"]+)\"").Groups[1].Value; }
    }

    /// <summary>A check's image as X9 files carry it: bitonal 1200 x 540 TIFF, CCITT Group 4, 200 dpi (made with ImageMagick).</summary>
    static readonly byte[] CheckImage = Convert.FromBase64String("SUkqAMwOAAD/mgHYGj1sw5VlOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFQVBUFQVBUFOVZUFOVZUFX4iIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIi3Wra6frt9X6/tdP/a6f9e67fX/rTe1/2un//+10/+ntrX/rt6V3r9NbT/67el3Oy4p2TFMgIZCD+UowgZOZrM+GgIGTs6s+C5OGCdlDNbCIJUDWnhO7VP00H2oTCDe0miNyh3pOERuU7fYbD26RJyh2iK5Q7/oEIb+ayhyoKgKCENry3Kcp8uCnKH7pIIQbQIQ39Og93YiIq79CINpCIN9rQeg2nuWPSvSSptdN233pJtBO1qvfmHbfvtWl7aXpN/VtLgiPelWvbu32qX9/8PWtN2PpLfvW9NpbrSG+rS390kttKhXfSt9X08Nd0nb71//+6+w/X0t0v/dffVpmaOJkJV21TXv909K31fsRsgiPn0Emj6CW6XVtf6t1pQw/QjiPYrX6pd/VuDb7CS/bq77fTfSLCmvTC2tK0tx/rthv0WDJl/vvpPKeu6tINvttbWa0R+0v7rX1kTVfX3x/+WjfbrboNte0+m/06aXpd1S1+k1/tpNWtu+n7bvb3Xu0r/ruvrVXWlv7q6V7q26uKvdbVO+m6tUtb2Fp6TLo4jasK2lSWYVwwrDCR83/sGR0Erq2IiDYMjoJMMjojoK28SF9MMjoJMGXQSf6VsRVerEUxEUl7sRTEV/3DVvTQYTCdbsNBhKnsRDIxwhERDBBghERDBAwQtaERER/fS2+v/9rSe/06bVr/129K71+mtp/9dvr/12+v+/S96909ta/9ab2r9b9L3/12+v/Xb6//2tJ7/TptWv/Xb0rvX6a2n/09ta/fS2+v+09Nfrd0tvr/06bVr97S0//9PbWv30tvr/129Lv9ab2v/9rSe/06bVr/12+r9f2un/tdP+vddvr/1pva/7LSEtdGRQKdpYzIuKd4PflVDBqMzZrZDBQCDJcFBdnVnw0AgZDBgkBg6BoPgwCDIYZwRBxhPQsggo8nQusuywyasgunJ6F6l8XoTLAyIzUM6DIlfhra4Qf+EHDQawwg1T/VtL779IEGoQYQamgY+g7brRFcod/qiK5Q7Tbe0RXKHbhEUcp2n9/pw079JB6aaX7ZblZ3SleUOYcrAkCENynKwmOU5Xdl2U5VgkCENsn5Q7mgqCh3LcqCnKcEiblOVbQIQ2idlOVYSBCG/nspyxz4v/lzfvpImOYdqidtEraeukhBtO1FxGEGxGhF+hEUEG4Qg6YiDaQiItCIPCDbQiNBtPEcRTbS08HTtdJBU6pB4TdSxynKHKHCI6ftvLHvWk7rp092022naTppPLH/LH/yx+8sffpVbYLTdOnQiIj9K620nVtfaVunV0mnVtqv9626/3/9JKnCpa6Wnt2lbtVrf+u9u3+tUm0m/VvXSb7SeZ36V//tzDtWtJ371pNr6aTaWk63pNvtfr///3bfpVYspyh+3VJV/frbS/32vb3d6/TSFL+tv6+q6/S6EX6hEda3/SVW//ddfrVVTr2vb3VvS1vVbtv0FeoqIrXS7evbV6dfbptNJ3d1p1/1//fXer9W7fVKsuN6SrXdKnb5dGEbWkR0YRhHEnTQSW7LoujaI6oJJ22YRtEdde9bddeYQSrt/WHSpAih0txDu7DPIJLbFbWsREbERG1cV6EREOKa0IiHR0RdEdK3pq3rq3EQlb2/TYh6hCFWnXQj3adf9dJvel3sEIg/2v/+/r4wwelaVMnj6bCr1bp9W9utbbrq69a2667rtt5HDbcJWtpB1tIJW2urVm1sw2ql4VbWmZQW5TlW6tFlTpW91b1pW5aA1b21qwbUJEQaVMJt+yy4/utfe8Q3/QiG7pvIxx6xv3Hh46+nnh6Cbqx/pK16v6dpU7p9vql0u63Wu2tt9N23hBOvrt7t/X2v36TSf/70717+6b+6d0E8SKnb0llopL+/3pqntN37t3LR6lov8tH5aN/uStW6pGpL13bS29tLXV0nba1qm0k9JL3S7rS/S9v20HXpBN+/pbdP7+39UqTad+1ft67evt/t/9vq9akmzzpabf2raS/TaSe6pNU2lun/rv6+q9Me33rT9Or2kkrrtX9bVpNUnu7VWGkle9XFdX1V2+91Trfd/33TdhhJfswi6Loui6YYS3bNouKphF0XRdF1Wwwl2u+YRhLv++YQLvX32q5HRhEdGER1aR59pfv2lYMjoJfsRERsGXQS9CKYiIiHewZdBJthkdAiQ7S4iRf+/8RC+322HSXEREbZHQW9swgku0krt2Ip/TYirtpLtiKSYimu60rrSvSun3YjfYinpiN9PvShpX3DCp0CbrDCcML31363hb37bCVWElbC+IiIgyPZkEIiIiDCEMEIiIiIiIiIiIiGEIhhCIYXxERBghFd2+q/+x9L3r3T21r/1pvav1v0vf/Xb6/9dvr/129Lv9ab2v/9rSe/06bVr/12+r9f2un/tdP+vddvr/06bVr97S0//9PbWv30tvr/09tUu99Km9r/09tUu99Km9r//a6f/T21r/tdP7rV/a6f/Wm9r/tdP//9rp/9PbWv/Xb0rvX6a2n/129Lv9ab2v/9rp/9PbWv+10/utX9rp/9Om1a/e0tP//T21r99Lb6/9PbVLvfSpva/9PbVLvfSpva/9dvr/12WgLFfRMiIQiXFITJcZEES5EuRLjKjKgiUxEDIgZMIgoyCjIwYIGRbJciXIq/9hBgg0wmEGEGEGCBrdAgYIMJkgCAgzQFAIMIGEGmEGEGn7UINOkGEGg0GnapphNcJ6aadBBhB/rtOwnaaaf6d+noNNEXnd3S+0SyiXNZPqJY0SxollEva2qJe0S5rol3RLqJc0CBtUSyiWU3qqCboNqraCdBOgm6dVWnQTay8KwKmyHmjoNpPTqgm0m17yY/bScJU+++2k2Fkx4VJun8RScdLptJsEtumwknurr8zD1dXVpfmYWrJgL+6pVaW9PWCddZoHa0ur0+k6ur709r3TrrrpVrq+rq//ev/uuutfp//RY/oUvq0r66uv1fa2UIu+u1vt7DKutyoKet17/3dvsER0ysXfTKgodrTXV+htW/fXWha8Ra6B9L9LqlxEbX2xF3tU3qO76ur7jp7aY4qktHMj67rvTu66V9fdVX/2tWktpa3iIdHojpK0rvSXrut/XtV11p+n6eFS07BCHTDWkluu9/VN+knf9/pdN6R1CJcPQasQr3e/0l696XXfXWk67pQlWR9pNJptNUq67f/WEvv7vwkv4SunhNxLx6dpd/3/pu7VrquqvXptVhpe3CDpINsJ73fTS7X6CCT/vurCCddoJEINcXpvRL3FaVVem+vrCXfdXV0El9MIIPSv6oJwyHe7d3X/i70F1111oJqLdBNpPdPVNtarVXtfWsIJq+++8JJqoS0uu9XBmHC3JdtX1prvbVJPXX3VBe0gniRAb9LxFbVN1tXfSIg5Y73QW7u7rugnRFHJjtNBFOvp66t/1d3S/J6dUvXX1VBJQQnD0kD+10ulfp11v/9V/109d+1T7JjznT391e317rum70qur770tJtNLxMzT+vo8+0lvuknpL6037q660/9Wr2tqt+r9aut9/elptK/pulXtpf3p/dbStK266/pN2unrpWuu6Tp7aXa2lUNL2wr62rS0/bSkG+ttJtJtW1kG+q/kG/MJLDCTDCSthWGEmDCStpNpJvapthgtuwwVhgrBhJgwl3W9sbsUx8UxTFNMMFYYL/XiqVimKimK9W1praaw001bFMU1/wwldhMINMJX/VhKGmFTCaDCVhNJ+xENCIYQYQYIMIREREGEIYIMIQwgwQMEIYQYIVpCIiIiIiIi9/p02rX/rt9X6/tdP/a6f9e67fX/rTe1/2un//+10/+ntrXi9eQ0XRmi6NoujNF0ZoujaLozRdGaLo2i6M0XRmi6NoujNF0ZoujaLozRdGaLo2i6M0XRmi6NoujNF0ZoujaLozRdGaLo2i6M0XRmi6NoujNF0ZoujaLozRdGaLo2i6M0XRmi6NoujNF0ZoujaLozRdGaLo2i6M0XRmi6PIujaOIujNF0ZoujyLo2i6PIuiQi6J0XRtHEXRmi6M0XR5F0bRdHkXRIRdE6Lo2jiLozRdGaLo8i6NoujyLokIuidF0bRxF0ZoujNF0eRdG0XR5F0SEXROi6No4i6M0XRmi6PIujaLo8i6JCLonRdG0cRdGaLozRdHkXRtGiLokIuidF0bRxF0ZoujNF0eRdG0XR5F0SEXROoiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiIiP+ACACAAQAAABAwABAAAAsAQAAAEBAwABAAAAHAIAAAIBAwABAAAAAQAAAAMBAwABAAAABAAAAAYBAwABAAAAAAAAAAoBAwABAAAAAQAAABEBBAABAAAACAAAABIBAwABAAAAAQAAABUBAwABAAAAAQAAABYBAwABAAAAHAIAABcBBAABAAAAww4AABoBBQABAAAAkg8AABsBBQABAAAAmg8AABwBAwABAAAAAQAAACgBAwABAAAAAQAAACkBAwACAAAAAAABAAAAAADIAAAAAQAAAMgAAAABAAAA");

    /// <summary>
    /// Writes and loads an X9 file: one cash letter, one bundle, two items with a front and a rear image;
    /// onUs1 gives the first item's on-us field and checks for duplicate items; n gives n cash letters of
    /// n bundles each (n 1 or 2). Returns the file ID.
    /// </summary>
    internal static int Seed(string name, string onUs1 = null, int n = 1)
    {
        // Code page 37 is EBCDIC, the character set X9.37 text fields are written in.
        var enc = Encoding.GetEncoding(37);
        var recs = new List<byte[]>();
        // N left-pads a number with zeros and A right-pads with spaces and truncates to l. For
        // example, N(700, 10) gives "0000000700", and A("CL" + name, 8) keeps all eight characters
        // of a six-digit name.
        Func<long, int, string> N = (v, l) => v.ToString().PadLeft(l, '0');
        Func<string, int, string> A = (s, l) => s.PadRight(l).Substring(0, l);
        Action<string> add = s => recs.Add(enc.GetBytes(s));
        string d = DateTime.Today.ToString("yyyyMMdd");
        // File header (type 01), then the cash letter header (10) and bundle header (20); the 01
        // record has no date on the lines that follow.
        add("0103T123456780987654320" + d + "1200N" + A("DEST BANK", 18) + A("ORIGIN BANK", 18) + "AUS     ");
        add("1001123456780987654320" + d + d + "1200IG" + A("CL" + name, 8) + A("CONTACT", 14) + "5555550100C   ");
        add("2001123456780987654320" + d + d + A("B" + name, 10) + "000101987654320" + A("", 17));
        // The default first on-us embeds the name, so it is unique to this file. The second on-us
        // is the same in every seeded file.
        string[] onUs = { onUs1 ?? "1" + name + "/1001", "4444/2002" };
        // The two amounts total 12345 + 700 = 13045 cents, the figure the bundle, cash letter and
        // file controls carry.
        long[] cents = { 12345, 700 };
        for (int i = 0; i < 2; i++)
        {
            // Sequence numbers run 000000000000001 and 000000000000002; the item research test
            // searches for the second.
            string seq = N(i + 1, 15);
            // Check detail (25), then its addendum (26).
            add("25" + A("", 15) + " " + (i == 0 ? "12345678" : "11122233") + (i == 0 ? "0" : "3") + A(onUs[i], 20) + N(cents[i], 10) + A(seq, 15) + "G01Y020B");
            add("261987654320" + d + A(seq, 15) + A("55501", 18) + A("", 5) + A("ACME", 15) + "N00    ");
            foreach (string side in new[] { "0", "1" })
            {
                byte[] img = CheckImage;
                add("501987654320" + d + "0000" + N(img.Length, 7) + side + "0000000000000000000000000" + A("", 8) + A("", 15));
                // Image view data (52). The image bytes are appended after the encoded text, so
                // the binary TIFF does not pass through the EBCDIC encoding.
                recs.Add(enc.GetBytes("52987654320" + d + "01" + A(seq, 15) + A("", 48) + "0" + new string('0', 16) + "000000000" + N(img.Length, 7)).Concat(img).ToArray());
            }
        }
        // Bundle control (70) with 2 items and a 13045-cent total.
        add("700002" + N(13045, 12) + N(13045, 12) + "00002" + A("", 45));
        // Cash letter control (90): n bundles, 2n items, 13045n cents.
        add("90" + N(n, 6) + N(2 * n, 8) + N(13045 * n, 14) + N(2 * n, 9) + A("ECE BANK", 18) + d + A("", 15));
        // File control (99). For n = 1 the record count 2 + 1 * (2 + 14) = 18 matches 01, 10, 20,
        // six records per item for two items, then 70, 90 and 99. For n = 2 it gives 62, with 2 *
        // n * n = 8 items.
        add("99" + N(n, 6) + N(2 + n * (2 + 14 * n), 8) + N(2 * n * n, 8) + N(13045 * n * n, 16) + A("CONTACT", 14) + "5555550100" + A("", 16));
        if (n == 2) // a second bundle into the cash letter, then a second cash letter into the file
        {
            // Indexes 2 to 15 (20 header, 12 item records, 70 control) form the bundle; the copy
            // goes in before the 90 record. Next, indexes 1 through the 90 record (30 records) are
            // copied in before the 99 record, giving 62. Both cash letters carry the same name.
            recs.InsertRange(recs.Count - 2, recs.GetRange(2, 14));
            recs.InsertRange(recs.Count - 1, recs.GetRange(1, recs.Count - 2));
        }

        string dir = Path.Combine(Path.GetTempPath(), "galtavia-tests");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name + ".x937");
        using (FileStream fs = File.Create(path))
            foreach (byte[] r in recs)
            {
                // Each record is preceded by its length as a 4-byte big-endian integer, so the
                // bytes are reversed on little-endian hosts.
                byte[] len = BitConverter.GetBytes(r.Length);
                if (BitConverter.IsLittleEndian) Array.Reverse(len);
                fs.Write(len, 0, 4);
                fs.Write(r, 0, r.Length);
            }

        GlobalSettings.Connection = Conn;
        var f = new X9File(Conn) { FileName = path };
        // Both methods are non-public and are reached by reflection; the parse must succeed before
        // the save.
        var rc = (ResultCode)typeof(X9File).GetMethod("ParseX937File", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { true });
        Assert.Equal(ResultCode.Success, rc);
        // The parameter types pick the overload that takes LoadOptions. Duplicate checking is on
        // only when a custom onUs1 is given, which the duplicate tests rely on.
        rc = (ResultCode)typeof(X9File).GetMethod("SaveX937File", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(LoadOptions) }, null)
            .Invoke(f, new object[] { new LoadOptions { CheckForDuplicateItems = onUs1 != null, IfAuxIsNullUseRTandOnUsOnly = true } });
        Assert.True(rc == ResultCode.Success, rc + ": " + f.ErrorMessage);
        return f.FileID;
    }

    /// <summary>
    /// Ticks / 10000 are milliseconds; mod 1,000,000 leaves six digits that repeat every 1000
    /// seconds. Tests that need two names from one value replace its first digit with a letter.
    /// </summary>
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
        // Matches an id ending in idEnding, optionally followed by a _N index, whose href is a
        // __doPostBack with HTML-encoded quotes. When text is given, the link text must equal it
        // exactly up to the next tag. Only the first match on the page is used.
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
        // Grid rows select through the grid's postback with the argument "Select$" plus the row
        // index.
        Match m = Regex.Match(s.Html, "__doPostBack\\(&#39;([^&]*grdMatches)&#39;,&#39;Select\\$" + row + "&#39;\\)");
        Assert.True(m.Success, "no row " + row);
        s.PostBack(m.Groups[1].Value, "Select$" + row);
    }

    /// <summary>Drills from the home page to the first item of the seeded file.</summary>
    static Site OpenFirstItem(string name)
    {
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        // Each click posts back from the page the previous one returned, so this order from file
        // to cash letter to bundle to row must be kept.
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
        // Fields alternate id and value; an odd count indexes past the end and throws.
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
        // Note the two spaces after the colon.
        Assert.Contains("Files Loaded:  Today, ", s.Html);
        Click(s, "hylFile", name + ".x937");
        Click(s, "hylCashLetter", "CL" + name);
        Click(s, "hylBundle", "B" + name);
        // 12345 cents shows as 123.45 and 700 cents as 7.00.
        Assert.Contains("<td>1" + name + "/1001</td><td>123.45</td>", s.Html);
        Assert.Contains("<td>4444/2002</td><td>7.00</td>", s.Html);
        SelectRow(s, 0);
        Assert.Contains("<tr><td>On-Us:</td><td>1" + name + "/1001</td></tr>", s.Html);
        Match front = Regex.Match(s.Html, "<img id=\"[^\"]*imgMatchFront\" [^>]*src=\"../Temp/([0-9a-f-]+\\.gif)\"");
        Assert.True(front.Success, "no front image");
        // The front image is written to the site's Temp folder as a GIF; it must be 750 wide with
        // a light top-left pixel.
        using (var gif = new System.Drawing.Bitmap(Path.Combine(SiteDir, "Temp", front.Groups[1].Value)))
            Assert.True(gif.Width == 750 && gif.GetPixel(0, 0).GetBrightness() > 0.5, "the check's front is not drawn");
        Assert.Matches("<img id=\"[^\"]*imgMatchRear\" [^>]*onload=\"resizeImage\\(\\);\"", s.Html);
        // The addendum record is listed with its type and bank routing number.
        Assert.Contains("<td>26</td><td>987654320</td>", s.Html);
    }

    [Fact]
    public void ItemDetail_NextAndBackToTheList()
    {
        string name = Unique();
        Seed(name);
        var s = OpenFirstItem(name);
        // "Cancel and Next" moves on to the second item; "Return to List" goes back to the
        // bundle's item list.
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
        // The details link opens ImagePrint through window.open with an absolute URL. Only the
        // part after the host is kept, and it is HTML-decoded before the request.
        Match link = Regex.Match(s.Html, "window.open\\(&#39;http://[^/]+/+(ImagePrint.aspx\\?.*?)&#39;,");
        Assert.True(link.Success);
        s.Get("/" + System.Web.HttpUtility.HtmlDecode(link.Groups[1].Value));
        Assert.Contains("File: " + name + ".x937<br/>", s.Html);
        Match front = Regex.Match(s.Html, "id=\"ImageFront\" src=\"/?Temp/([0-9a-f-]+\\.gif)\"");
        Assert.True(front.Success, s.Html);
        // A GIF file starts with the bytes "GIF8".
        Assert.Equal("GIF8", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(SiteDir, "Temp", front.Groups[1].Value)), 0, 4));
    }

    [Fact]
    public void Browse_DateRangeListsTodaysFiles_BreadCrumbGoesBack()
    {
        string name = Unique();
        Seed(name);
        var s = Admin();
        // Without M=Home the page lists files by date range; the seeded file carries today's date.
        s.Get("/AMP/X9BrowseDocument.aspx");
        Click(s, "hylFile", name + ".x937");
        Click(s, "hylCashLetter", "CL" + name);
        Assert.Contains(">B" + name + "</a>", s.Html);
        // The file breadcrumb returns to the file level: cash letters are shown again and the
        // bundle link is gone.
        Click(s, "hylBCFile", name + ".x937");
        Assert.Contains(">CL" + name + "</a>", s.Html);
        Assert.DoesNotContain(">B" + name + "</a>", s.Html);
    }

    [Fact]
    public void ItemResearch_FindsItemsByAmountAndShowsOne()
    {
        string name = Unique();
        Seed(name);
        // Sequence number 2 and amount 7.00 both pick out the second item, so the first item must
        // be absent.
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
        // Nothing is seeded, since only the criteria summary is checked.
        var s = Search("/X9FindDocument.aspx", "btnFindCheckNum", "txtFindCheckNumLow", "1001");
        Assert.Contains("CheckNum equals 1001", s.Html);
        s = Search("/X9FindDocument.aspx", "btnFindAccountNum", "txtFindAccountNumLow", "55501");
        Assert.Contains("Payor DIN equals 55501", s.Html);
    }

    [Fact]
    public void ItemResearch_CheckNumberMatchesByItsLeadingDigits()
    {
        string name = Unique();
        int fileID = Seed(name);
        // the check number as a licensed engine parses it from the on-us field
        using (var con = new System.Data.SqlClient.SqlConnection(Conn))
        using (var cmd = new System.Data.SqlClient.SqlCommand("UPDATE _X937_25_Item SET CheckNum = @c WHERE ItemID = @i", con))
        {
            // For example, name 123456 stores CheckNum 7123456, and the search uses 71234, a
            // leading part of it.
            cmd.Parameters.AddWithValue("@c", "7" + name);
            cmd.Parameters.AddWithValue("@i", FirstItemID(fileID));
            con.Open();
            cmd.ExecuteNonQuery();
        }
        var s = Search("/X9FindDocument.aspx", "btnFindCheckNum", "txtFindCheckNumLow", "7" + name.Substring(0, 4));
        Assert.Contains("<td>1" + name + "/1001</td>", s.Html);
    }

    [Fact]
    public void ItemResearch_RangeSearchListsItsItemsWithTheSummary()
    {
        Seed(Unique());
        // The range 123.40 to 123.50 encloses the first item's 123.45.
        var s = Search("/X9FindDocument.aspx", "btnFindAmount", "txtFindAmountLow", "123.40", "txtFindAmountHigh", "123.50");
        Assert.Contains("ItemAmount between 123.40 and 123.50", s.Html);
        Assert.Contains("<td>123.45</td>", s.Html);
    }

    [Fact]
    public void Browse_ListsEachCashLetterOnce()
    {
        string name = Unique();
        Seed(name, null, 2);
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        Click(s, "hylFile", name + ".x937");
        // Seeding with n = 2 gives two cash letters with the same name; the file page must show
        // exactly two links, one for each.
        Assert.Equal(2, Regex.Matches(s.Html, ">CL" + name + "</a>").Count);
    }

    [Fact]
    public void ReturnsResearch_FiltersOnTheChosenStatus()
    {
        string marked = Unique();
        MarkForReturn(FirstItemID(Seed(marked)));
        // A P replaces the first digit of a fresh value, so this name differs from marked. Both
        // files' first items are 123.45, so only the status filter keeps this one out.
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
        // The lowest ItemID of the file is the first item written. An empty result makes Min
        // throw.
        return new X9Query(Conn).GetItemDetail(new QueryOptions(), crit, EItemType.ForwardItem).Min(i => i.ItemID.Value);
    }

    static string MarkForReturn(int itemID)
    {
        var req = System.Net.WebRequest.CreateHttp(Site.Root + "/ItemUpdate.asmx/UpdateItemAll");
        req.Method = "POST";
        req.ContentType = "application/json; charset=utf-8";
        // The service takes JSON named parameters. The ASP.NET AJAX wrapper returns the result as
        // {"d": ...}, and the caller gets the raw body.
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
        // The row regex runs lazily from the file's link to the end of its table row, with
        // Singleline so that . spans line breaks.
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
        // Posting only starts return file generation; the test checks the confirmation and that
        // the activity log grid is shown.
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
        a.CreateUser(user, "secret1", true);
        // Admin's home page has no remove link for the file; the created user's page does.
        Assert.DoesNotContain("hylFileRemove", OpenHome(a).Html);

        var s = new Site();
        s.SignIn(user, "secret1");
        OpenHome(s);
        string row = Regex.Match(s.Html, ">" + name + ".x937</a>.*?</tr>", RegexOptions.Singleline).Value;
        // The remove postback target is taken from that file's own row and sent with an empty
        // argument.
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
        // Both files carry the same first on-us and are saved with duplicate checking, so the
        // second file's item is recorded as a duplicate of the first file's.
        Seed(first, "9" + first + "/3003");
        Seed(name, "9" + first + "/3003");
        var s = Admin();
        s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
        string row = Regex.Match(s.Html, ">" + name + ".x937</a>.*?</tr>", RegexOptions.Singleline).Value;
        string target = Regex.Match(row, "__doPostBack\\(&#39;([^&]*hylFileDuplicates)&#39;").Groups[1].Value;
        Assert.NotEqual("", target);
        s.PostBack(target, "");
        Assert.Contains("Duplicates", s.Html);
        // The first file's name must appear after the Original label.
        Assert.Matches(">Original</span>[\\s\\S]*" + first + ".x937", s.Html);
        Assert.Contains(">Duplicate</span>", s.Html);
    }

    static EItemStatus FirstItemStatus(int fileID)
    {
        var crit = new List<ItemDetailCriteria> { new ItemDetailCriteria(EItemDetailField.FileID, fileID.ToString(), EFieldOrder.NoOrder) };
        // Ordering by ItemID and taking the first item gives the same item FirstItemID returns.
        return new X9Query(Conn).GetItemDetail(new QueryOptions(), crit, EItemType.ForwardItem).OrderBy(i => i.ItemID).First().ItemStatus;
    }

    [Fact]
    public void Duplicates_UnmarkAllAtCashLetterAndBundle()
    {
        string first = Unique(), name = "U" + first.Substring(1);
        Seed(first, "8" + first + "/3003");
        Seed("W" + first.Substring(1), null, 2); // puts the IDs of the files, cash letters and bundles out of step
        int fileID = Seed(name, "8" + first + "/3003");
        var s = Admin();
        // Unmark All is run once from the cash letter level and once from the bundle level. Each
        // pass first marks the item again, so a status of Presented afterwards shows that this
        // pass unmarked it.
        foreach (string level in new[] { "hylCashLetter", "hylBundle" })
        {
            MarkForReturn(FirstItemID(fileID));
            Assert.Equal(EItemStatus.MarkedForReturned, FirstItemStatus(fileID));
            s.Get("/AMP/X9BrowseDocument.aspx?M=Home");
            Click(s, "hylFile", name + ".x937");
            if (level == "hylBundle") Click(s, "hylCashLetter", "CL" + name);
            // With no text given, the first duplicates link on the page is clicked.
            Click(s, "hylDuplicates");
            s.Post(new Dictionary<string, string> { { s.Name("btnUnMark"), "Unmark All" } });
            Assert.Equal(EItemStatus.Presented, FirstItemStatus(fileID));
        }
    }
}
