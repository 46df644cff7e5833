/*
 * Runs X9File's private parser by reflection on files written by X9FileBuilder, so parsing is
 * tested without the database work that LoadFileToDB adds. Each test gets its own temporary
 * folder, made in the constructor and removed in Dispose. ParseFile writes a builder's file there,
 * parses it and fails with the parser's error message unless the result is Success. The tests then
 * check encoding, byte order, record counts and field values, with amounts passed through
 * FormatValue so they read as decimals rather than cents.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Import;
using Xunit;

namespace X9SQL.Tests
{
    /// <summary>
    /// The parse job: X9File's own parser (ParseX937File, the step behind the AMPSQL licence
    /// check in LoadFileToDB) on files the tests write.
    /// </summary>
    public class ParseTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID name keeps each test's files apart, since xUnit makes a new class instance
        /// for every test.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "x9sql-tests-" + Guid.NewGuid().ToString("N"));

        public ParseTests() { Directory.CreateDirectory(m_dir); }
        /// <summary>
        /// Delete errors are swallowed, so a file still held open can't fail the test.
        /// </summary>
        public void Dispose() { try { Directory.Delete(m_dir, true); } catch { } }

        static ResultCode Parse(X9File f)
        {
            // Found by name, so renaming the parser method breaks every test here.
            MethodInfo m = typeof(X9File).GetMethod("ParseX937File", BindingFlags.NonPublic | BindingFlags.Instance);
            // Duplicate files allowed: the file hash is not looked up in the database.
            return (ResultCode)m.Invoke(f, new object[] { true });
        }

        X9File ParseFile(X9FileBuilder b, string name = "test.x937")
        {
            X9File f = new X9File("");
            f.FileName = b.Write(Path.Combine(m_dir, name));
            ResultCode rc = Parse(f);
            // Putting the parser's error message into the assertion text shows why parsing failed.
            Assert.True(rc == ResultCode.Success, rc + ": " + f.ErrorMessage);
            return f;
        }

        static string Sha1Hex(byte[] data)
        {
            // Uppercase hex of the SHA-1 digest with BitConverter's dashes removed; it is compared
            // against the parser's ImageDataHash with case ignored.
            using (SHA1 sha = SHA1.Create())
                return BitConverter.ToString(sha.ComputeHash(data)).Replace("-", "");
        }

        [Fact]
        public void ParsesAnEbcdicBigEndianFileIntoItsRecords()
        {
            X9File f = ParseFile(X9FileBuilder.Standard());

            Assert.Equal(FileEncodingType.EBCDIC, f.FileEncoding);
            Assert.Equal(ByteOrderType.Motorola, f.ByteOrder);
            // Worked count: three headers (file, cash letter, bundle), five records for each of
            // two items (25, 26, 28, 50, 52) and three controls, so 3 + 10 + 3 = 16.
            Assert.Equal(16, f.Records.Count);
            Assert.Equal(2, f.Records.OfType<X937Record25>().Count());
            Assert.Equal(2, f.Records.OfType<X937Record26>().Count());
            Assert.Equal(2, f.Records.OfType<X937Record28>().Count());
            Assert.Equal(2, f.Records.OfType<X937Record52>().Count());

            X937Record25 i1 = f.Records.OfType<X937Record25>().First();
            // The routing number is split into eight digits and a check digit, which the builder
            // writes as separate fields.
            Assert.Equal("12345678", i1.PayorBankRoutingNumber.Data);
            Assert.Equal("0", i1.PayorBankRoutingNumberCheckDigit.Data);
            // On-Us is padded to 20 characters, so it is trimmed, and the parser splits it at the
            // slash into its two fields.
            Assert.Equal("12345678/1001", i1.OnUs.Data.Trim());
            Assert.Equal("12345678", i1.OnUsField1.Data);
            Assert.Equal("1001", i1.OnUsField2.Data);
            Assert.Equal("123.45", X9SQLField.FormatValue(i1.ItemAmount.Data, SqlDbType.Money));
            Assert.Equal("000000000000001", i1.ECEInstitutionItemSequenceNumber.Data);

            X937Record25 i2 = f.Records.OfType<X937Record25>().Last();
            Assert.Equal("2002", i2.AuxilliaryOnUs.Data.Trim());
            // 7 cents shows as 0.07, keeping the leading zero.
            Assert.Equal("0.07", X9SQLField.FormatValue(i2.ItemAmount.Data, SqlDbType.Money));

            X937Record52[] images = f.Records.OfType<X937Record52>().ToArray();
            Assert.Equal(Sha1Hex(X9FileBuilder.FrontImage), images[0].ImageDataHash.Data, ignoreCase: true);
            Assert.Equal(Sha1Hex(X9FileBuilder.SecondImage), images[1].ImageDataHash.Data, ignoreCase: true);

            X937Record70 bc = f.Records.OfType<X937Record70>().Single();
            Assert.Equal("0002", bc.ItemsWithinBundleCount.Data);
            // Bundle total: 12345 + 7 = 12352 cents, shown as 123.52.
            Assert.Equal("123.52", X9SQLField.FormatValue(bc.BundleTotalAmount.Data, SqlDbType.Money));
        }

        [Fact]
        public void AsciiLittleEndianFileGivesTheSameFields()
        {
            // ASCII text with little-endian lengths must give the same records and fields.
            X9File f = ParseFile(X9FileBuilder.Standard(ebcdic: false, bigEndian: false), "ascii.x937");

            Assert.Equal(FileEncodingType.ASCII, f.FileEncoding);
            Assert.Equal(ByteOrderType.Intel, f.ByteOrder);
            Assert.Equal(16, f.Records.Count);
            X937Record25 i1 = f.Records.OfType<X937Record25>().First();
            Assert.Equal("12345678/1001", i1.OnUs.Data.Trim());
            Assert.Equal(Sha1Hex(X9FileBuilder.FrontImage), f.Records.OfType<X937Record52>().First().ImageDataHash.Data, ignoreCase: true);
        }

        [Fact]
        public void ALengthPrefixPastTheEndOfTheFileIsAParsingError()
        {
            string path = X9FileBuilder.Standard().Write(Path.Combine(m_dir, "cut.x937"));
            byte[] all = File.ReadAllBytes(path);
            // Cutting the last 40 bytes leaves the final record's length prefix pointing past the
            // end of the file.
            File.WriteAllBytes(path, all.Take(all.Length - 40).ToArray());

            X9File f = new X9File("") { FileName = path };
            Assert.Equal(ResultCode.ParsingError, Parse(f));
            Assert.Contains("Invalid record length", f.ErrorMessage);
        }

        [Fact]
        public void AFileWhoseFirstLengthIsNotARecordIsNotRecognized()
        {
            string path = Path.Combine(m_dir, "text.x937");
            // The first four bytes of plain text, read as a length, give no valid record, so the
            // result is an unrecognized format rather than a parsing error.
            File.WriteAllText(path, "this is not an image cash letter file");

            X9File f = new X9File("") { FileName = path };
            Assert.Equal(ResultCode.UnrecognizedFileFormat, Parse(f));
        }

        [Fact]
        public void ARecordTypeTheParserDoesNotKnowIsSkipped()
        {
            X9FileBuilder b = X9FileBuilder.Standard();
            // A type 68 user record after the bundle header.
            b.Insert(3, "68", "0", "001", new string('X', 75));

            X9File f = ParseFile(b, "user.x937");

            // Still 16: the type 68 record is read past and not kept.
            Assert.Equal(16, f.Records.Count);
            Assert.Equal(2, f.Records.OfType<X937Record25>().Count());
        }

        [Fact]
        public void ARoutingNumberSummaryRecordIsReadFromItsRecordType()
        {
            X9FileBuilder b = X9FileBuilder.Standard();
            // Index 14 falls after the bundle control and before the cash letter control; 12352
            // cents reads as 123.52.
            b.Insert(14, "85", "987654320", X9FileBuilder.N(12352, 14), "000002", X9FileBuilder.A("", 24), X9FileBuilder.A("", 25));

            X9File f = ParseFile(b, "rt.x937");

            X937Record85 r85 = f.Records.OfType<X937Record85>().Single();
            Assert.Equal("85", r85.RecordType.Data);
            Assert.Equal("987654320", r85.RoutingNumberWithinCashLetter.Data);
            Assert.Equal("123.52", X9SQLField.FormatValue(r85.RoutingNumberTotalAmount.Data, SqlDbType.Money));
            Assert.Equal("000002", r85.RoutingNumberItemCount.Data);
        }

        [Fact]
        public void AnAccountTotalsRecordKeepsItsFourteenDigitAmount()
        {
            X9FileBuilder b = X9FileBuilder.Standard();
            // The 40 record's total is 14 digits, and 12345678901234 cents reads as
            // 123456789012.34, so no digit is lost.
            b.Insert(14, "40", "987654320", X9FileBuilder.N(1, 18), X9FileBuilder.N(9, 18), X9FileBuilder.N(2, 12), X9FileBuilder.N(12345678901234, 14), "USER", "   ");

            X9File f = ParseFile(b, "acct.x937");

            X937Record40 r40 = f.Records.OfType<X937Record40>().Single();
            Assert.Equal("123456789012.34", X9SQLField.FormatValue(r40.TotalItemAmount.Data, SqlDbType.Money));
            Assert.Equal("USER", r40.UserField.Data);
        }
    }
}
