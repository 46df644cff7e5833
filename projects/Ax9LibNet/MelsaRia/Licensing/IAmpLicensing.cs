/*
 * Declares one internal contract that looks up a product code's license availability, with the
 * availability and a message returned through out parameters.
 */
using System.Collections.Concurrent;
using System.Windows.Forms;
using MelsaRia.X9Lib;

namespace MelsaRia.Licensing
{
    internal interface IAmpLicensing
    {
        LicResult GetLicenseAvailability(LicProductCode productCode, out LicAvailability availability, out string msg);
    }
}
