/*
 * Runs every AmpLibNet job against an imaging engine that answers each licensed call with the
 * not-enabled error code. xUnit creates a new instance for each test, so the constructor gives
 * every test its own temporary folder with a white 600×270 TIFF and a line of MICR-style text, and
 * points the wrapper at that folder. Dispose deletes the folder again. Several tests load that
 * image first, then check the refusal code and that output parameters are reset. The PDF tests
 * instead use blank documents written with PdfSharp.
 */
using System;
using System.Drawing;
using System.IO;
using AmpLibNetClasses;
using Xunit;

// One test per AmpLibNet job, through the library, against the unlicensed AMPLIB64 stand-in.
public class JobTests : IDisposable
{
    /// <summary>
    /// The result each refused engine call is expected to return.
    /// </summary>
    const int NotEnabled = AmpLibAPI.ampERR_NOTENABLED;
    /// <summary>
    /// A GUID-named folder, so test instances never share or overwrite one another's files.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "AmpLibNetTests-" + Guid.NewGuid().ToString("N"));
    readonly string check;
    readonly AmpLibNet amp = new AmpLibNet();

    public JobTests()
    {
        Directory.CreateDirectory(dir);
        check = Path.Combine(dir, "check.tif");
        using (var bmp = new Bitmap(600, 270))
        {
            using (var g = Graphics.FromImage(bmp)) { g.Clear(Color.White); g.DrawString("A021000021A 123456789C 1001", SystemFonts.DefaultFont, Brushes.Black, 20, 240); }
            bmp.Save(check, System.Drawing.Imaging.ImageFormat.Tiff);
        }
        amp.SetAppDirectory(dir);
    }

    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// Writes blank pages to the same pages.pdf on every call, overwriting any earlier file, and
    /// returns that path.
    /// </summary>
    string MakePdf(int pages)
    {
        string path = Path.Combine(dir, "pages.pdf");
        var doc = new PdfSharp.Pdf.PdfDocument();
        for (int i = 0; i < pages; i++) doc.AddPage();
        doc.Save(path);
        return path;
    }

    [Fact]
    public void Load_IsRefusedByTheUnlicensedEngine()
    {
        Assert.Equal(NotEnabled, amp.LoadImage(check, "", "", 1));
    }

    [Fact]
    public void Save_IsRefusedAndWritesNoFile()
    {
        amp.LoadImage(check, "", "", 1);
        string output = Path.Combine(dir, "out.tif");
        Assert.Equal(NotEnabled, amp.SaveImage(output, "", "TIF"));
        Assert.False(File.Exists(output));
    }

    [Fact]
    public void Process_GrayOperationIsRefused()
    {
        amp.LoadImage(check, "", "", 1);
        Assert.Equal(NotEnabled, amp.ProcessGrayImage(AmpLibAPI.GRAYREVERSE));
    }

    [Fact]
    public void ReadMICR_IsRefusedWithEmptyResult()
    {
        amp.LoadImage(check, "", "", 1);
        // These values are set beforehand so the assertions show that ReadMICR resets them even
        // when the call is refused.
        string micr = "stale"; int count = -1;
        Assert.Equal(NotEnabled, amp.ReadMICR(ref micr, ref count));
        Assert.Equal("", micr);
        Assert.Equal(0, count);
    }

    [Fact]
    public void VerifyMICR_ReachesTheEngineAndClearsResults()
    {
        amp.LoadImage(check, "", "", 1);
        string hw = "A021000021A 123456789C 1001", read = "x", verified = "x"; int nRead = -1, nVerified = -1;
        // The span from 0 to the text's length covers the whole text, here 27 characters.
        Assert.Equal(NotEnabled, amp.VerifyMICR(0, hw.Length, hw, ref read, ref nRead, ref verified, ref nVerified));
        Assert.Equal("", read);
        Assert.Equal("", verified);
        Assert.Equal(0, nRead);
    }

    [Fact]
    public void ScanBarCodes_IsRefused()
    {
        amp.LoadImage(check, "", "", 1);
        // unchecked reinterprets the int mask's bits as a uint without an overflow check.
        amp.symbologyMask = unchecked((uint)AmpLibAPI.BC_ALL);
        Assert.Equal(NotEnabled, amp.ScanBarCodes());
    }

    [Fact]
    public void Exif_HasNoDataFromTheUnlicensedEngine()
    {
        amp.LoadImage(check, "", "", 1);
        Assert.False(amp.EXIF.HasData);
    }

    [Fact]
    public void PdfPageCount_CountsThePages()
    {
        Assert.Equal(3, amp.GetPageCountFromPDF(MakePdf(3)));
    }

    [Fact]
    public void PdfPageImage_IsOneBasedAndNullPastTheLastPage()
    {
        string pdf = MakePdf(2);
        // Page numbers are one-based: of the two pages, 2 renders, while 3 (past the end) and 0
        // both give null.
        using (var page = amp.PDFPageToBitmap(pdf, 2, 72))
            Assert.NotNull(page);
        Assert.Null(amp.PDFPageToBitmap(pdf, 3, 72));
        Assert.Null(amp.PDFPageToBitmap(pdf, 0, 72));
        // MelsaRia.Image.Load hands the rendered page to the engine, which refuses it unlicensed.
        var refused = Assert.Throws<AmpLibNetClasses.MelsaRia.Exception>(() => AmpLibNetClasses.MelsaRia.Image.Load(pdf, 2));
        // The exception's API property names the engine call that failed.
        Assert.Equal("ampLoadImageBuffer", refused.API);
    }
}
