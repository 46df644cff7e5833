/*
 * Checks the rules the print jobs rely on. x9Result builds its message from the code text and any
 * extra text, except for printing errors. A missing work directory comes back as an error code. A
 * file job with no destination writes beside its input. Setting PaperType also sets the up count,
 * qualified flag and paper height. MICR column positions count from the right edge.
 */
using System.IO;
using MelsaRia.IRDPrint;
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.OutputDevices;
using Xunit;

namespace IRDPrint.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on.
    /// </summary>
    public class FaultTests
    {
        [Fact]
        public void Result_MessageJoinsCodeTextAndExtraText_ButPrintingErrorsShowOnlyTheirOwn()
        {
            // PRINTFAIL joins its code text and the extra text with a space. ERRORPRINTING shows
            // only the extra text. GENERAL with no extra text shows its code text alone.
            Assert.Equal("General printer failure. paper jam", new x9Result(x9Result.Code.PRINTFAIL, "paper jam").Message);
            Assert.Equal("paper jam", new x9Result(x9Result.Code.ERRORPRINTING, "paper jam").Message);
            Assert.Equal("general error", new x9Result(x9Result.Code.GENERAL).Message);
        }

        [Fact]
        public void PdfJob_MissingWorkDirectory_ReportsItsCode()
        {
            string dir = Input.Folder();
            x9IRD ird = new x9IRD(Input.X9(dir)) { WorkDirectory = Path.Combine(dir, "missing"), OutputToFileDestination = Path.Combine(dir, "out.pdf") };
            // A missing work directory is reported through the result's error code, not thrown as
            // an exception.
            Assert.Equal((int)x9Result.Code.WORKING_DIR_DOES_NOT_EXIST, x9Device.PdfFile().Print(ird).ErrorCode);
        }

        [Fact]
        public void FileJob_WithoutDestination_WritesBesideTheInput()
        {
            string dir = Input.Folder();
            x9IRD ird = new x9IRD(Input.X9(dir)) { WorkDirectory = dir };
            x9Device.TifFile().Print(ird);
            // With no destination set, the output path is the input's folder and name without the
            // extension. One image per page is the default.
            Assert.Equal(Path.Combine(dir, "sample"), ird.OutputToFileDestination);
            Assert.Equal(1, ird.nUp);
        }

        [Fact]
        public void PaperType_SetsUpAndPaperAndResetsTheOthers()
        {
            x9IRD ird = new x9IRD("sample.x9");
            ird.PaperType = PaperType.Qualified_2up_8dot5inch;
            Assert.Equal(2, ird.nUp);
            Assert.True(ird.IsQualifiedReturn);
            Assert.Equal(8.5f, ird.PaperSizeY.Inches);
            ird.PaperType = PaperType.NonQualified_1up_3dot67inch;
            Assert.Equal(1, ird.nUp);
            Assert.False(ird.IsQualifiedReturn);
            // The height is compared to 3 decimal places.
            Assert.Equal(3.67f, ird.PaperSizeY.Inches, 3);
        }

        [Fact]
        public void MicrColumn_CountsFromTheRightEdge()
        {
            // Column 43 gives 281.25 hundredths of an inch.
            Assert.Equal(281.25f, x9Device.XMicrPosInchesX100(43));
        }
    }
}
