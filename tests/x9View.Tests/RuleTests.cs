// Headless tests: the file model, the MICR rules and the display formatting the panels rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using x9View;
using x9View.Fields;
using Xunit;

public class RuleTests
{
    internal static string Sample => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.x9");

    [Fact]
    public void AnalyzeLogMessage_FormatsArgumentsIntoTheCodeMessage()
    {
        AnalyzeLogCode code = new AnalyzeLogCode { Name = "MICR_BAD", Message = "Problem: {0}" };
        AnalyzeLogItem item = new AnalyzeLogItem
        {
            Code = code,
            Arguments = new object[] { "Item {0} amount {1}", 1234, new x9Amount("0000012550") },
            IsCanadian = false
        };
        Assert.Equal("Problem: Item 1,234 amount $125.50", item.FormatForDisplay());

        // Without the leading format string each argument fills its own placeholder.
        AnalyzeLogItem cad = new AnalyzeLogItem
        {
            Code = new AnalyzeLogCode { Message = "{0} on {1}" },
            Arguments = new object[] { new x9Amount("0000123456"), new x9Date("20240131") },
            IsCanadian = true
        };
        Assert.Equal("1 234,56 $ on 2024-01-31", cad.FormatForDisplay());
    }

    [Fact]
    public void AnalyzeLogMessage_WithoutArgumentsKeepsBraces_AndMissingArgumentThrows()
    {
        AnalyzeLogItem plain = new AnalyzeLogItem { Code = new AnalyzeLogCode { Message = "Field {0} missing" } };
        Assert.Equal("Field {0} missing", plain.FormatForDisplay());

        AnalyzeLogItem shortArgs = new AnalyzeLogItem { Code = new AnalyzeLogCode { Message = "{0} and {1}" }, Arguments = new object[] { 1 } };
        Assert.Throws<FormatException>(() => shortArgs.FormatForDisplay());
    }

    [Fact]
    public void FormatForDisplay_InvalidFieldsShowAsStored()
    {
        Assert.Equal("2024AB31", X9View.FormatForDisplay(new x9Date("2024AB31"), false));
        Assert.Equal("2561", X9View.FormatForDisplay(new x9Time("2561"), true));
        Assert.Equal("00001*2550", X9View.FormatForDisplay(new x9Amount("00001*2550"), false));
        Assert.Equal("02:30 PM", X9View.FormatForDisplay((object)new x9Time("1430"), false));
    }

    [Fact]
    public void ImageFile_ReadsHeaderControlAndCalculatedValues()
    {
        ImageFile file = new ImageFile(Sample);
        x9File f = (x9File)file.Root;
        Assert.True(file.UseLengths);
        Assert.Equal(ByteOrder.BigEndian, file.ByteOrder);
        Assert.Equal(CodePage.EBCDIC, file.CodePage);
        Assert.Equal(3, file.ItemCount);
        Assert.Equal(3, f.Revision);
        Assert.Equal("FIRST SAMPLE BANK", f.OriginName);
        Assert.Equal(18, f.RecordCount);
        Assert.Equal(18, f.RecordCount_Calculated);
        Assert.Equal(1155.50m, (decimal)f.Amount);
        Assert.Equal(1165.50m, (decimal)f.Amount_Calculated);
        Assert.Equal(1, f.RCC);
        Assert.Equal(1, file.GetItemIndex(file.GetItem(1)));
        using (WorkImage front = file.GetItem(0).Front(0))
            Assert.Equal(1200, front.Image.Width);
        Assert.Null(file.GetItem(0).Front(1));
    }

    [Fact]
    public void ImageFile_ReadsAsciiFileWithoutRecordLengths()
    {
        // The sample's records re-written in ASCII with no length prefixes; image data stays binary.
        byte[] data = File.ReadAllBytes(Sample);
        Encoding ebcdic = Encoding.GetEncoding(37);
        MemoryStream ascii = new MemoryStream();
        for (int pos = 0; pos < data.Length;)
        {
            int len = data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3];
            pos += 4;
            int textLen = ebcdic.GetString(data, pos, 2) == "52" ? 118 : len;
            byte[] text = Encoding.ASCII.GetBytes(ebcdic.GetString(data, pos, textLen));
            ascii.Write(text, 0, text.Length);
            ascii.Write(data, pos + textLen, len - textLen);
            pos += len;
        }
        string path = Path.Combine(Path.GetTempPath(), "x9view-ascii-" + Guid.NewGuid() + ".x9");
        File.WriteAllBytes(path, ascii.ToArray());
        try
        {
            ImageFile file = new ImageFile(path);
            Assert.False(file.UseLengths);
            Assert.Equal(CodePage.ASCII, file.CodePage);
            Assert.Equal(3, file.ItemCount);
            Assert.Equal(18, ((x9File)file.Root).RecordCount_Calculated);
            Assert.Equal("021000021", file.GetItem(2).MICR.RouteNumber);
            using (WorkImage front = file.GetItem(2).Front(0))
                Assert.Equal(540, front.Image.Height);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void Micr_RouteNumberNeedsNineDigitsWithAbaCheckDigit()
    {
        MelsaRia.x9IF.IMICR micr = new ImageFile(Sample).GetItem(0).MICR;
        Assert.False(micr.IsBad);
        micr.RouteNumber = "011000016";
        Assert.True(micr.IsBad_RouteNumber);
        micr.RouteNumber = "01100001";
        Assert.True(micr.IsBad_RouteNumber);
        Assert.True(micr.IsBad);
        micr.RouteNumber = "011000015";
        Assert.False(micr.IsBad);
    }

    [Fact]
    public void Micr_WrittenFieldsAreJustifiedAndChecked()
    {
        MelsaRia.x9IF.IMICR micr = new ImageFile(Sample).GetItem(0).MICR;
        micr.Amount = "150";
        Assert.Equal("0000000150", micr.Amount);
        micr.OnUs = " 42/ ";
        Assert.Equal("42/".PadLeft(20), micr.OnUs);
        micr.AuxilliaryOnUs = "12*4";
        Assert.True(micr.IsBad_AuxOnUs);
        micr.Epc = "A";
        Assert.True(micr.IsBad_Epc);
        micr.Amount = "12.50";
        Assert.True(micr.IsBad_Amount);
        // Neighbouring fields keep their values.
        Assert.Equal("011000015", micr.RouteNumber);
    }
}
