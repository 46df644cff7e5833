/*
 * Covers fault paths in the service: an outbound FTP send to a port nothing listens on, a return
 * exception row with a bad reason, and a wait on an inbound file that doesn't exist. The
 * collection attribute groups these tests with any others named X9SQL Service, which xUnit runs
 * one after another. The folder settings come from JobTests.Settings.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using X9SQL.Service;
using X9SQL.Tests;
using Xunit;

namespace X9SQLService.Tests
{
    [Collection("X9SQL Service")]
    public class FaultTests
    {
        [Fact]
        public void OutboundFileGoesToTheErrorFolderWhenTheFtpServerCannotBeReached()
        {
            // Port 0 lets the system pick a free port, and stopping the listener leaves that port
            // closed, so the FTP connect is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            ServiceSettings s = JobTests.Settings();
            // Inbound processing is off, so only the outbound watcher acts.
            s.m_bInboundX937EnableProcessing = false;
            s.m_eOutboundX937Transport = TransportMethod.FTP;
            s.m_strOutboundX937SendLocation = "Host=127.0.0.1;Port=" + closedPort + ";Directory=incoming";

            var worker = new X9FileWorker(s);
            Assert.True(worker.InitializeWatchDirectories());
            System.Threading.Thread.Sleep(1000); // Mono arms the watcher on its own thread
            try
            {
                X9FileBuilder.Standard().Write(Path.Combine(s.m_strOutboundX937WatchDir, "out2.x9"));
                JobTests.WaitFor(() => File.Exists(Path.Combine(s.m_strOutboundX937ErrorDir, "out2.x9")), 30);
            }
            finally
            {
                worker.ReleaseWatchDirectories();
            }

            Assert.True(File.Exists(Path.Combine(s.m_strOutboundX937ErrorDir, "out2.x9")));
            Assert.Empty(Directory.GetFiles(s.m_strOutboundX937ArchiveDir));
            // A failed send leaves the file only in the error folder, with the archive and work
            // folders empty.
            Assert.Empty(Directory.GetFiles(s.m_strOutboundX937WorkDir));
        }

        [Fact]
        public void AReturnExceptionRowWithATwoLetterReasonIsInvalid()
        {
            var row = new MelsaRia.X9SQL.Update.ReturnException();
            // The seventh column, AB, is the return reason, and a two-letter reason fails
            // validation.
            row.ParseCSV("\"123456780\",\"20240315\",\"1234\",\"\",\"\",\"2\",\"AB\",\"987654320\"");

            System.Exception e = Assert.Throws<System.Exception>(() => row.Validate());
            Assert.Contains("ReturnReason", e.Message);
        }

        [Fact]
        public void AnInboundFileThatIsGoneIsGivenUpOnInsteadOfWaitedForThroughEveryTry()
        {
            string gone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".x9");
            var watch = System.Diagnostics.Stopwatch.StartNew();

            // For a missing path it returns false, and the 30-second limit below shows it gives up
            // well before working through all its tries.
            bool ready = MelsaRia.Tools.axFile.PauseUntilFileComplete(gone, 5, 100000, false, 0, 0);

            Assert.False(ready);
            Assert.True(watch.Elapsed.TotalSeconds < 30, "waited " + watch.Elapsed);
        }
    }
}
