// Example for AmpLibNetClasses: loads a check image, reads its MICR, verifies it, scans barcodes,
// reads EXIF, saves it and counts a PDF's pages, printing each result.
// Usage: AmpLibNetExample.exe [check image] [pdf] [output image]
using System;
using System.IO;
using AmpLibNetClasses;

class Program
{
    /// <summary>
    /// Runs one call and prints its result after the label. Any exception is caught and printed in
    /// its place, so a failing call never stops the steps after it.
    /// </summary>
    static void Step(string name, Func<string> run)
    {
        try { Console.WriteLine(name + ": " + run()); }
        catch (Exception ex) { Console.WriteLine(name + ": exception " + ex.GetType().Name + ": " + ex.Message); }
    }

    static int Main(string[] args)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        // Each argument is optional and positional. A missing one falls back to a file beside the
        // executable, or for the output to a fixed name in the temp folder.
        string image = args.Length > 0 ? args[0] : Path.Combine(dir, "check.tif");
        string pdf = args.Length > 1 ? args[1] : Path.Combine(dir, "pages.pdf");
        string saved = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "AmpLibNetExample-out.tif");
        var amp = new AmpLibNet();
        amp.SetAppDirectory(dir);
        // Shared by the steps: each GetMessage call overwrites it with the text for that step's
        // status.
        string msg = "";

        // The four ref ints start at 0 and hold whatever the call writes into them.
        Step("version", () => { int a = 0, b = 0, c = 0, d = 0; return "status " + amp.GetAmplibVersion(ref a, ref b, ref c, ref d) + ", " + a + "." + b + "." + c + "." + d; });
        Step("licence", () => { string exp = ""; int bits = 0; int rc = amp.GetLicenseInfo(ref exp, ref bits); amp.GetMessage(rc, ref msg); return "status " + rc + " (" + msg + "), bits " + bits; });
        Step("load " + Path.GetFileName(image), () => { int rc = amp.LoadImage(image, "", "", 1); amp.GetMessage(rc, ref msg); return "status " + rc + " (" + msg + ")"; });
        Step("read MICR", () => { string micr = ""; int n = 0; int rc = amp.ReadMICR(ref micr, ref n); return "status " + rc + ", \"" + micr + "\" (" + n + " chars)"; });
        Step("verify MICR", () =>
        {
            // The length passed is hw.Length, 27 characters for this literal, so the call sees the
            // whole line.
            string hw = "A021000021A 123456789C 1001", read = "", verified = ""; int nRead = 0, nVerified = 0;
            int rc = amp.VerifyMICR(0, hw.Length, hw, ref read, ref nRead, ref verified, ref nVerified);
            return "status " + rc + ", read \"" + read + "\", verified \"" + verified + "\"";
        });
        // The unchecked cast keeps the constant's bit pattern as uint even if the constant is
        // negative, where a checked conversion of a constant would not compile.
        Step("scan barcodes", () => { amp.symbologyMask = unchecked((uint)AmpLibAPI.BC_ALL); int rc = amp.ScanBarCodes(); return "status " + rc + ", " + amp.count + " found"; });
        Step("EXIF", () => { var exif = amp.EXIF; return exif.HasData ? "make " + exif.Make + ", model " + exif.Model : "no EXIF data"; });
        Step("save " + saved, () => { int rc = amp.SaveImage(saved, "", "TIF"); return "status " + rc + ", file " + (File.Exists(saved) ? "written" : "not written"); });
        Step("PDF pages " + Path.GetFileName(pdf), () => amp.GetPageCountFromPDF(pdf).ToString());
        // The exit code is 0 whatever the steps reported.
        return 0;
    }
}
