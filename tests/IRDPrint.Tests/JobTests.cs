/*
 * Runs each IRD print job kind (PDF file, TIF file and direct printer) first through the device's
 * public Print call, where the print engine's refusal ends the job. It then runs the same devices'
 * private drawing methods, reached by reflection, on front and back TIF files that the tests write
 * themselves. Job builds the shared x9IRD request over a fresh input folder, and Irds lays down
 * the per-item TIF pairs and hands back the fronts as the device's image list. Before calling a
 * private method, a test fills by hand the device fields it reads: image list, index, n-up and
 * trays. The settings and logger tests touch files in the user data and log folders, and the
 * settings test puts its file back afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using MelsaRia.IRDPrint;
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.OutputDevices;
using MelsaRia.IRDPrint.x9Out;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

// The library keeps its folders and counters in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IRDPrint.Tests
{
    /// <summary>
    /// One test per IRD Print job, through the library's own code. The print engine (x9plib)
    /// refuses unlicensed, so the jobs end there; their own parts after the engine run on the
    /// intermediate TIF files the engine would leave.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Flags for the private instance fields and methods reached by reflection below; the
        /// settings test uses BindingFlags.Static instead for its static field.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Builds the job every test starts from: the X9 input written into dir, with dir as its
        /// work folder so the intermediate files land under it too.
        /// </summary>
        static x9IRD Job(string dir, string output)
        {
            x9IRD ird = new x9IRD(Input.X9(dir));
            ird.WorkDirectory = dir;
            ird.OutputToFileDestination = output;
            return ird;
        }

        /// <summary>The intermediate TIFs: front "_F" and back "_B" of each item.</summary>
        static string[] Irds(string dir, int count)
        {
            // The TIFs go in an IRDs subfolder of the work folder, named 1_<n>_ECE<n>_<side> with
            // n counting from 1, so four items give 1_1 through 1_4.
            string tifs = Path.Combine(dir, "IRDs");
            Directory.CreateDirectory(tifs);
            return Enumerable.Range(1, count).Select(i =>
            {
                // Only the front path goes into the returned list, so the back is found beside it
                // under the same name with _B in place of _F.
                Input.Tif(tifs, "1_" + i + "_ECE" + i + "_B.tif", false);
                return Input.Tif(tifs, "1_" + i + "_ECE" + i + "_F.tif");
            }).ToArray();
        }

        [Fact]
        public void PdfJob_StopsAtTheUnlicensedEngine()
        {
            string dir = Input.Folder(), pdf = Path.Combine(dir, "out.pdf");
            // Print runs the whole job, and the refused engine step makes it fail before any PDF
            // is written.
            x9Result result = x9Device.PdfFile().Print(Job(dir, pdf));
            Assert.False(result.Success);
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void PdfJob_QualifiedReturnDrawsItsVoidIrdsAtTheQualifiedHeight()
        {
            string dir = Input.Folder();
            x9IRD ird = Job(dir, Path.Combine(dir, "q.pdf"));
            ird.IsQualifiedReturn = true;
            x9Device device = x9Device.PdfFile();

            // The result is ignored here: the VOID IRD images are made on the way to the engine,
            // so they exist even though the job fails.
            device.Print(ird);

            // The using block disposes the bitmap, which keeps its file locked while open.
            using (Bitmap voidFront = new Bitmap(device.VoidFrontPath))
                Assert.Equal(429, voidFront.Height);
        }

        [Fact]
        public void TifJob_EngineAnswersLicenceRequired()
        {
            string dir = Input.Folder();
            x9Result result = x9Device.TifFile().Print(Job(dir, Path.Combine(dir, "tifs")));
            // The TIF device passes the engine's licence code and message through into the result.
            Assert.Equal((int)x9Result.Code.SECLICREQUIRED, result.ErrorCode);
            Assert.Equal("license required for this feature", result.Message);
        }

        [Fact]
        public void PrinterJob_StopsAtTheUnlicensedEngine()
        {
            string dir = Input.Folder();
            // The printer device reports ERRORPRINTING rather than the licence code that the TIF
            // job surfaces.
            x9Result result = x9Device.DirectPrinter("<Default Printer>").Print(Job(dir, ""));
            Assert.Equal((int)x9Result.Code.ERRORPRINTING, result.ErrorCode);
        }

        [Fact]
        public void Devices_ListTheirFormsAndTrays()
        {
            // Installed lists the three devices in this order, so adding a device changes the
            // expected array.
            Assert.Equal(new[] { "PDF File", "TIF File", "Direct Printer" }, x9Device.Installed.Select(d => d.Description));
            // Form sizes are in inches, and this form's 4.292 height matches its name.
            x9Form form = x9Device.TifFile().Forms.Single(f => f.Name == "8.5 x 4.292");
            Assert.Equal(4.292f, form.Height);
            // The spooler stand-in opens no printer, so the direct printer lists no trays or forms.
            x9Printer printer = (x9Printer)x9Device.DirectPrinter("<Default Printer>");
            Assert.Empty(printer.Trays);
            Assert.Empty(printer.Forms);
        }

        [Fact]
        public void Settings_SavedAreLoadedAgain()
        {
            // The settings file sits one folder above the per-version user data folder; its text
            // is kept so the test can restore the real file.
            string file = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.UserAppDataPath), "ampIRD.json");
            string before = File.Exists(file) ? File.ReadAllText(file) : null;
            // Settings.Default hands out the instance cached in s_instance; clearing that field
            // forces the next Default to read the file again.
            FieldInfo instance = typeof(Settings).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                Settings.Default.Destination = "IRD Test Printer";
                Settings.Default.PrinterSettings["IRD Test Printer"].nUp = 2;
                Settings.Default.Save();
                instance.SetValue(null, null);

                Settings loaded = Settings.Default;
                Assert.Equal("IRD Test Printer", loaded.Destination);
                Assert.Equal(2, loaded.PrinterSettings["IRD Test Printer"].nUp);
                // The tray was never set, so the reloaded entry carries the default tray's
                // description, which shows defaults survive the save and load.
                Assert.Equal(x9Tray.Default.Description, loaded.PrinterSettings["IRD Test Printer"].MainPaperTray);
            }
            finally
            {
                // Restores or removes the file, then clears the cache again so later tests don't
                // see the test printer.
                if (before == null) File.Delete(file); else File.WriteAllText(file, before);
                instance.SetValue(null, null);
            }
        }

        [Fact]
        public void PdfFile_PrintsIrdsThreeUpOnBothSides()
        {
            string dir = Input.Folder(), pdf = Path.Combine(dir, "out.pdf");
            x9IRD ird = Job(dir, pdf);
            x9PDF_File device = (x9PDF_File)x9Device.PdfFile();
            // Sets up by hand what the private method reads: the VOID IRDs used for padding and
            // the list of four front TIFs.
            device.CreateVoidIrds();
            device.m_images = Irds(dir, 4);

            // PrintIRD is private, so it is invoked by reflection and its x9Result comes back
            // boxed.
            x9Result result = (x9Result)typeof(x9PDF_File).GetMethod("PrintIRD", Private).Invoke(device, new object[] { ird });

            Assert.True(result.Success, result.Message);
            // 4 items 3-up: two sheets, front and back, the second padded with VOID IRDs.
            PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            Assert.Equal(4, doc.PageCount);
            // 792 points is 11 inches at 72 points per inch, a letter-height page; the last
            // argument allows for rounding.
            Assert.Equal(792, doc.Pages[0].Height.Point, 1);
        }

        [Fact]
        public void PdfFile_PrintsReturnNoticeLetterAboveItsIrd()
        {
            string dir = Input.Folder(), pdf = Path.Combine(dir, "rnl.pdf");
            x9IRD ird = new x9RNL(Input.X9(dir)) { WorkDirectory = dir, OutputToFileDestination = pdf };
            x9PDF_File device = (x9PDF_File)x9Device.PdfFile();
            device.m_images = Irds(dir, 1);
            // The return notice letter is a third TIF beside the front, named with _L in place of
            // _F.
            Input.Tif(Path.GetDirectoryName(device.m_images[0]), Path.GetFileName(device.m_images[0]).Replace("_F", "_L"));
            // Points the device at the first item before the private call.
            device.m_imageIndex = 0;

            x9Result result = (x9Result)typeof(x9PDF_File).GetMethod("PrintRNL", Private).Invoke(device, new object[] { ird });

            Assert.True(result.Success, result.Message);
            // One item with its letter comes out as two pages.
            Assert.Equal(2, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void DirectPrinter_PrintsFrontAndBackPagePerItem()
        {
            string dir = Input.Folder();
            Job(dir, "");
            x9Direct_Printer device = (x9Direct_Printer)x9Device.DirectPrinter("<Default Printer>");
            device.m_images = Irds(dir, 2);
            // One IRD per page, so each of the two items gives a front and a back page, four in
            // all.
            device.m_nUp = 1;
            device.m_imageIndex = 0;
            // The page handler reads both tray fields, which are private, so reflection sets them.
            typeof(x9Direct_Printer).GetField("m_mainTray", Private).SetValue(device, "Default");
            typeof(x9Direct_Printer).GetField("m_separatorTray", Private).SetValue(device, "Default");
            MethodInfo printPage = typeof(x9Direct_Printer).GetMethod("PrintDocument_PrintPage", Private);

            int pages = 0;
            bool more, frontIsDark = false;
            // Acts as the spooler: calls the PrintPage handler once per page on a letter-size
            // bitmap at 100 per inch (850 by 1100) until HasMorePages turns false, capped at 10 so
            // a handler that never stops can't hang the test.
            do
            {
                using (Bitmap page = new Bitmap(850, 1100))
                {
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        // The margin and page bounds both cover the whole bitmap, and the sender
                        // passed below is null.
                        PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(0, 0, 850, 1100), new Rectangle(0, 0, 850, 1100), new PageSettings());
                        printPage.Invoke(device, new object[] { null, e });
                        more = e.HasMorePages;
                    }
                    if (pages == 0)
                        frontIsDark = page.GetPixel(20, 20).GetBrightness() < 0.5;
                    pages++;
                }
            } while (more && pages < 10);

            Assert.Equal(4, pages);
            Assert.True(frontIsDark);
        }

        [Fact]
        public void FileLogger_WritesTheDailyLog()
        {
            string dir = Input.Folder();
            // LogDirectory is static, so later tests inherit this folder; the log file is named by
            // the current date in yyyyMMdd form.
            x9Folder.LogDirectory = dir;
            x9Log.LogErrorMessage("paper jam in tray 2");
            // Single checks that the message went out as exactly one line in today's log.
            string line = File.ReadAllLines(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".log")).Single();
            Assert.Contains("Error", line);
            Assert.Contains("paper jam in tray 2", line);
        }
    }
}
