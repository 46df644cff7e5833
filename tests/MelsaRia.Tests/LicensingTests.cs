/*
 * Checks how refusals from the license manager and the X9 engine reach callers. A license manager
 * call throws an exception carrying the manager's text for its last error, and the roaming license
 * refresh throws with a license server message. The X9Lib wrapper turns the engine's refusal into
 * X9Result.LicenseRequired and keeps the text in LastMessage. TIFFCorrect reaches the imaging
 * engine and returns its not-enabled code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AMP.LicenseServer.Refresh;
using MelsaRia.Licensing;
using MelsaRia.X9Lib;
using Xunit;

namespace MelsaRia.Tests
{
    /// <summary>
    /// The license manager and the X9 engine here are the stand-ins that refuse; these tests run
    /// behind that refusal, through the code that turns it into what callers see.
    /// </summary>
    public class LicensingTests
    {
        [Fact]
        public void RefusedLicenseManagerCallThrowsWithItsErrorText()
        {
            AmpLMException ex = Assert.Throws<AmpLMException>(() => AmpLM.GetServerPath());
            // The expected text is looked up from the last error code after the throw, so that
            // code is still set once the exception is raised.
            Assert.Equal(AmpLM.GetErrorText(AmpLM.LMGetLastError()), ex.Message);
            Assert.NotEqual("", ex.Message);
        }

        [Fact]
        public void LicenseServerRefreshIsRefusedOffALicenseServer()
        {
            List<string> names = null;
            Exception ex = Assert.Throws<Exception>(() => Refresher.RefreshRoamingUserLicenses(Path.GetTempPath(), out names));
            Assert.Contains("license server license is required", ex.Message);
            // names is set to an empty list even when the call throws; Assert.Empty would fail on
            // null.
            Assert.Empty(names);
        }

        [Fact]
        public void X9LibMapsTheEngineLicenseCodeToLicenseRequiredWithItsText()
        {
            string file = Path.GetTempFileName();
            var x9 = new MelsaRia.X9Lib.X9Lib();
            x9.WorkingDirectory = Path.GetTempPath();

            Assert.Equal(X9Result.LicenseRequired, x9.TestBalance(file));
            // The failure stays in LastResult, so callers can read it after the call returns.
            Assert.Equal(X9Result.LicenseRequired, x9.LastResult);

            LicAvailability availability;
            string info;
            x9.GetLicenseAvailability(LicProductCode.Ax9Lib, out availability, out info);
            Assert.NotEqual(LicAvailability.Available, availability);
            // The availability text comes back both through the out parameter and in LastMessage.
            Assert.Equal(info, x9.LastMessage);
        }

        [Fact]
        public void X9LibMicrParseReportsTheEngineRefusalWithEmptyFields()
        {
            var x9 = new MelsaRia.X9Lib.X9Lib();
            x9.WorkingDirectory = Path.GetTempPath();
            string auxOnUs, epc, route, onUs, amount;

            Assert.Equal(X9Result.LicenseRequired, x9.MicrParse("d021000021d 123456789c1001", "", out auxOnUs, out epc, out route, out onUs, out amount));
            Assert.Contains("No X9 engine license", x9.LastMessage);
            // Every out field is empty on refusal, and joining them checks all five at once.
            Assert.Equal("", auxOnUs + epc + route + onUs + amount);
        }

        [Fact]
        public void X9qLibTIFFCorrectReachesTheImagingEngineAndReportsItsRefusal()
        {
            string source = Path.GetTempFileName();
            string dest = Path.GetTempFileName();

            // Both temp files are empty, and the call still ends at the imaging engine's check,
            // returning its not-enabled code.
            Assert.Equal(AmpLibNetClasses.AmpLibAPI.ampERR_NOTENABLED, (int)new X9qLib().TIFFCorrect(source, dest, 1));
        }

        [Fact]
        public void X9LibMessageForOtherCodesComesFromTheEngineMessageText()
        {
            var x9 = new MelsaRia.X9Lib.X9Lib();
            string message;
            // GetMessage succeeds while describing the Error code; the text is the engine's own,
            // so only that it is non-empty is checked.
            Assert.Equal(X9Result.Success, x9.GetMessage(X9Result.Error, out message));
            Assert.NotEqual("", message);
        }
    }
}
