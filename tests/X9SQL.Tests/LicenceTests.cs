/*
 * Writes a standard X9 file, asks X9File to load it to the database, and checks that the licence
 * check refuses first with its exact message and leaves Records empty; the file is deleted whether
 * or not the assertions pass.
 */
using System;
using System.IO;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Import;
using Xunit;

namespace X9SQL.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void LoadingAFileToTheDatabaseNeedsTheAmpsqlLicence()
        {
            string path = X9FileBuilder.Standard().Write(Path.Combine(Path.GetTempPath(), "x9sql-licence-" + Guid.NewGuid().ToString("N") + ".x937"));
            try
            {
                X9File f = new X9File("") { FileName = path };
                LoadOptions o = new LoadOptions();
                Exception ex = Assert.Throws<Exception>(() => f.LoadFileToDB(o));
                Assert.Equal("The current MelsaRia license does not include AMPSQL.", ex.Message);
                Assert.Empty(f.Records);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
