/*
 * Drives each x9Out renderer (TIF, PDF, PCL, JPG and PNG) through its own call sequence of Open, a
 * document or IRD start, drawing calls and the matching end, then reads back what it wrote. The
 * image renderers put each IRD side in its own file inside a batch folder named after the output
 * file, while the PDF and PCL renderers write a single file. x9Image.GlobalReset and
 * x9PDF.GlobalReset are called first, and the TIF test then expects its first side to be numbered
 * 1_1.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using MelsaRia.IRDPrint.x9Out;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace IRDPrint.Tests
{
    /// <summary>
    /// The x9Out renderers on an item image, behind the imaging engine's licence: the engine
    /// (amplib) refuses to load the item image, so only what the renderers draw themselves shows.
    /// </summary>
    public class RendererTests
    {
        [Fact]
        public void Tif_WritesTheIrdSideThroughGdiWhenTheEngineRefuses()
        {
            string dir = Input.Folder(), item = Input.Tif(dir, "item.tif");
            x9Image.GlobalReset();
            x9TIF tif = new x9TIF("file://" + Path.Combine(dir, "batch.tif"));
            Assert.Equal(1, tif.Open(out bool hasXIP));
            // Side 0 is the front, 6 by 2.75 inches; the 1800-pixel width asserted below works out
            // to 300 pixels per inch, and the padded "ECE1 " still gives ECE1 in the file name.
            tif.StartIRD(0, "ECE1 ", 0, 0, 6, 2.75);
            // At 300 per inch this rectangle spans pixels 150 to 750 across and 150 to 450 down,
            // so (300, 300) lands inside it and (1500, 700) outside.
            tif.Rect(0.5, 0.5, 2, 1, 3, 0);
            tif.Image(item, 0, false);
            tif.EndIRD();

            using (Bitmap side = new Bitmap(Path.Combine(dir, "batch", "1_1_ECE1_F.tif")))
            {
                Assert.Equal(1800, side.Width);
                Assert.True(side.GetPixel(300, 300).GetBrightness() < 0.5);
                // The point outside the rectangle stays light, since the refused item image adds
                // nothing there.
                Assert.True(side.GetPixel(1500, 700).GetBrightness() > 0.5);
            }
        }

        [Fact]
        public void Pdf_WritesOnePagePerDrawnPageWithItsTextLines()
        {
            string dir = Input.Folder(), item = Input.Tif(dir, "item.tif"), pdf = Path.Combine(dir, "out.pdf");
            x9PDF.GlobalReset();
            x9PDF renderer = new x9PDF("file://" + pdf);
            renderer.Open(out bool hasXIP);
            renderer.StartDocument("IRDs", out uint job);
            // Letter paper, 8.5 by 11 inches, given in each target's own paper code.
            renderer.SetPaper(ampPAPER.LETTER, pclPAPER.LETTER, gdiPAPER.LETTER, 8.5f, 11f);
            renderer.StartPage();
            // Bounds, in inches, places the item image 1 inch in from the corner at 6 by 2.75.
            renderer.Bounds = new RectangleF(1, 1, 6, 2.75f);
            renderer.Image(item, 0, true);
            renderer.Rect(1, 4, 6, 0.1, 3, 0);
            renderer.SetFont(16602, 10, ampFONT_ORIENTATION.Portrait, 0, ampFONT_SPACING.Proportional, ampFONT_STROKE.Dark, ampFONT_STYLE.Upright, "", 0);
            renderer.SetCursor(10, 6);
            // The newline splits the text into two lines, and each is written as its own Tj text
            // operator.
            renderer.Text("This is a LEGAL COPY of your check.\nYou can use it the same way.", ampALIGNMENT.Near, ampALIGNMENT.Near, ampALIGNMENT.Near, 0);
            renderer.SetFont(2, 10, ampFONT_ORIENTATION.Portrait, 10, ampFONT_SPACING.Fixed, ampFONT_STROKE.Medium, ampFONT_STYLE.Upright, "", 0);
            renderer.SetCursor(10, 6);
            renderer.Text("ECE1 021000021", ampALIGNMENT.Far, ampALIGNMENT.Near, ampALIGNMENT.Near, 0);
            renderer.EndPage();
            // This second page has nothing drawn on it and is not kept: the document ends with one
            // page.
            renderer.StartPage();
            renderer.EndPage();
            Assert.Equal(0, renderer.EndDocument());

            PdfDocument doc = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            Assert.Equal(1, doc.PageCount);
            // Tj operators are read in content order, so the expected array also fixes the order
            // in which the lines were drawn.
            Assert.Equal(new[] { "This is a LEGAL COPY of your check.", "You can use it the same way.", "ECE1 021000021" },
                ContentReader.ReadContent(doc.Pages[0]).OfType<COperator>().Where(op => op.OpCode.Name == "Tj").Select(op => ((CString)op.Operands[0]).Value));
        }

        [Fact]
        public void Pcl_WritesThePjlJobWithPaperAndRectangle()
        {
            string dir = Input.Folder(), item = Input.Tif(dir, "item.tif"), file = Path.Combine(dir, "out.pcl");
            x9PCL pcl = new x9PCL("file://" + file);
            Assert.Equal(1, pcl.Open(out bool hasXIP));
            pcl.StartDocument("IRDs", out uint job);
            pcl.SetPaper(ampPAPER.LETTER, pclPAPER.LETTER, gdiPAPER.LETTER, 8.5f, 11f);
            pcl.StartPage();
            pcl.Rect(1, 1, 2, 1, 3, 0);
            pcl.Image(item, 0, false);
            pcl.EndPage();
            pcl.EndDocument();
            pcl.Close();

            string text = Encoding.GetEncoding("iso-8859-1").GetString(File.ReadAllBytes(file));
            // The job is wrapped in PJL: a universal exit escape and a JOB line carrying the
            // display name, closed by EOJ and another universal exit.
            Assert.StartsWith("\x1b%-12345X@PJL JOB DISPLAY=\"IRD Print\"\n", text);
            // The PCL page size command for the letter paper set above.
            Assert.Contains("\x1b&l2A", text);
            // Rect(1, 1, 2, 1, 3, 0) becomes a 1200 by 600 rectangle (2 and 1 inches at 600 per
            // inch), with its last two arguments appearing as 0g and 3P.
            Assert.Contains("\x1b*c1200a600b0g3P", text);
            Assert.EndsWith("@PJL EOJ\n\x1b%-12345X", text);
        }

        [Fact]
        public void Jpg_WritesNothingWhenTheEngineRefuses()
        {
            string dir = Input.Folder();
            x9Image.GlobalReset();
            x9JPG jpg = new x9JPG("file://" + Path.Combine(dir, "batch.jpg"));
            jpg.Open(out bool hasXIP);
            jpg.StartIRD(0, "ECE1", 0, 0, 6, 2.75);
            jpg.Rect(0.5, 0.5, 2, 1, 3, 0);
            jpg.EndIRD();
            // The engine's refusal leaves the batch folder empty: unlike the TIF renderer, this
            // one saves no side with only its own drawing on it.
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "batch")));
        }

        [Fact]
        public void Png_WritesNothingWhenTheEngineRefuses()
        {
            string dir = Input.Folder();
            x9Image.GlobalReset();
            x9PNG png = new x9PNG("file://" + Path.Combine(dir, "batch.png"));
            png.Open(out bool hasXIP);
            // Side 1 here, where the JPG test uses side 0; neither writes a file.
            png.StartIRD(1, "ECE1", 0, 0, 6, 2.75);
            png.Rect(0.5, 0.5, 2, 1, 3, 0);
            png.EndIRD();
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "batch")));
        }
    }
}
