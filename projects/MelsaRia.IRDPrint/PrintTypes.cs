// Written for the build: types the IRD Print sources name that no file of the first commit defines.

/// <summary>
/// Windows DEVMODE paper codes (DMPAPER_*), as DeviceCapabilities(DC_PAPERS) reports them.
/// </summary>
public enum gdiPAPER
{
    LETTER = 1,
    TABLOID = 3,
    LEGAL = 5,
    EXECUTIVE = 7,
    A3 = 8,
    A4 = 9,
    A5 = 11,
    B4_JIS = 12,
    B5_JIS = 13,
    FOLIO = 14,
    ENV_10 = 20,
    ENV_DL = 27,
    ENV_C5 = 28,
    ENV_B5 = 34,
    ENV_MONARCH = 37,
    POSTCARD = 43,
    POSTCARD_DOUBLE = 69,
    USER = 256,
}

namespace MelsaRia.IRDPrint
{
    /// <summary>
    /// Windows DEVMODE paper bins (DMBIN_*); driver bin numbers are cast to it unchanged.
    /// </summary>
    public enum PaperSource
    {
        DMBIN_AUTO = 7,
    }

    /// <summary>
    /// Capability indexes of the spooler's DeviceCapabilities.
    /// </summary>
    internal enum DeviceCapabilitiesFlags
    {
        DC_PAPERS = 2,
        DC_PAPERSIZE = 3,
        DC_BINS = 6,
        DC_DUPLEX = 7,
        DC_BINNAMES = 12,
        DC_PAPERNAMES = 16,
    }

    namespace Formatters
    {
        internal class x9IRDBase
        {
            /// <summary>
            /// Results of the x9DOC calls, in x9Result's codes.
            /// </summary>
            internal enum IRDRETURN
            {
                RTN_OK = x9Result.Code.SUCCESS,
                RTN_GENERIC_ERROR = x9Result.Code.GENERAL,
            }
        }
    }

    namespace x9Out
    {
        /// <summary>
        /// Imaging results, in the native library's codes (x9Result).
        /// </summary>
        internal enum AmpError
        {
            AMP_SUCCESS = x9Result.Code.SUCCESS,
            AMP_CREATE_FILE_FAILED = x9Result.Code.CREATEF,
        }
    }
}

namespace MelsaRia.Tools.Extensions
{
    internal static class StringCaseEx
    {
        /// <summary>
        /// "general error" gives "General error".
        /// </summary>
        public static string CapitalizeFirstLetter(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            return char.ToUpper(s[0]) + s.Substring(1);
        }
    }
}
