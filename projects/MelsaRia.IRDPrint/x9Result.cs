/*
 * Wraps a numeric result code from the native libraries, or from this program, with its table
 * text. Each constructor looks up the code in a static dictionary and keeps the text, or builds an
 * "unrecognized error" string when the code has no entry. ToString gives only that text, while
 * Message can add extra detail given at construction or set later. Success is true for code zero
 * only.
 */
using System.Collections.Generic;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.IRDPrint
{
    public class x9Result
    {
        /// <summary>
        /// Codes are stored as int, so values outside the enum fit too and come back unchanged from
        /// ErrorCode.
        /// </summary>
        private int m_code;
        private string m_string;

        public int ErrorCode
        {
            get { return m_code; }
        }

        /// <summary>
        /// Only SUCCESS, value 0, counts; every other code, known or not, is a failure.
        /// </summary>
        public bool Success
        {
            get { return m_code == (int)Code.SUCCESS; }
        }

        /// <summary>
        /// Numbered to match the dictionary keys below; gaps in the numbering are values with no
        /// name.
        /// </summary>
        public enum Code : int
        {
            SUCCESS = 0,
            NOMEM = 1,
            NOIMAGE = 3,
            DUPL = 4,
            NOTPRIMARY = 6,
            TOOMANYTASKS = 10,
            INTERNAL = 11,
            IMGBOUND = 12,
            IMGMETRIC = 13,
            WINAPI = 14,
            BADHANDLE = 15,
            INT = 16,
            CALLERR = 19,
            NOSIZE = 20,
            NOXOP = 21,
            INCOMPAT = 22,
            BADFILENAME = 23,
            IO = 24,
            NOTRACE = 25,
            CTYPE = 26,
            TIFF = 27,
            TAGMISSING = 28,
            IMAGEORG = 29,
            TIFFOPEN = 31,
            IMGNOTFND = 32,
            TIFDIRREAD = 33,
            KDY = 34,
            ASSERTION = 35,
            NOREGION = 36,
            BADIMGMODE = 37,
            INVRES = 40,
            INVPAGE = 41,
            INVOPER = 42,
            INVMODE = 43,
            INVSCALE = 46,
            INVARG = 47,
            CREATEF = 48,
            TRIM = 49,
            NOFILESPEC = 51,
            NOINDEX = 52,
            HUGE = 53,
            CLIPBOARDEMPTY = 54,
            GENERAL = 55,
            DOWNLOAD = 56,
            PRINTFAIL = 60,
            BADTAG = 62,
            INVTIFF = 64,
            SRCDST = 66,
            TIMEOUT = 67,
            CALLBACK = 68,
            APPLOCK = 69,
            VERSION = 70,
            FTYPE = 71,
            IX = 72,
            MARGINS = 73,
            TAGEXISTS = 74,
            OPTIKA = 75,
            FILEFMT = 76,
            NOENSIGNS = 83,
            MODCABADRECID = 84,
            MODCANOIBMMMR = 85,
            MODCABADCOMP = 86,
            DECOMPERR = 87,
            MODCAFORMAT = 88,
            COMPERR = 89,
            ALREADYOPEN = 90,
            IODISKFULL = 91,
            IOACCESS = 92,
            IOTOOMANY = 93,
            IOEXISTS = 94,
            IOHANDLE = 95,
            IONOSUCH = 96,
            NOTOPEN = 98,
            NOOBJECTS = 101,
            MISSINGDLL = 102,
            MISSINGENTRY = 103,
            SECLICFILE = 104,
            SECDATEBACK = 105,
            SECLICEXPIRED = 106,
            SECLICREQUIRED = 107,
            ZEROIMAGE = 108,
            SCANRESETREQUIRED = 109,
            SWONLY = 113,
            NOTPDF = 114,
            PDFCODING = 115,
            StorageLoadErr = 116,
            WRONGLICENSEFILE = 117,
            FILEOPENERR = 118,
            WARPFAIL = 124,
            DMATRIX = 125,
            ROTATEFAIL = 128,
            CLICKCOUNT = 129,
            NOXIP = 130,
            NOMICFILE = 131,
            NOIMGREC = 132,
            FOLDEREXISTS = 200,
            ERRORPRINTING = 201,
            WORKING_DIR_NOT_SET = 202,
            WORKING_DIR_DOES_NOT_EXIST = 203
        }

        /// <summary>
        /// The enum's own ToString fills the unrecognized text, so a named value prints its name
        /// and an unnamed one such as (Code)150 prints "150".
        /// </summary>
        public x9Result(Code code)
        {
            if (s_errorCodes.ContainsKey((int)code))
                m_string = s_errorCodes[(int)code];
            else
                m_string = string.Format("unrecognized error, {0}", code);

            m_code = (int)code;
        }

        /// <summary>
        /// Accepts raw native return values; an unknown number such as 999 gives "unrecognized
        /// error, 999".
        /// </summary>
        public x9Result(int code)
        {
            if (s_errorCodes.ContainsKey(code))
                m_string = s_errorCodes[code];
            else
                m_string = string.Format("unrecognized error, {0}", code);

            m_code = code;
        }

        /// <summary>
        /// Message is set before the lookup; its setter only stores the text, so the order does not
        /// affect the result.
        /// </summary>
        public x9Result(Code code, string msg)
        {
            Message = msg;

            if (s_errorCodes.ContainsKey((int)code))
                m_string = s_errorCodes[(int)code];
            else
                m_string = string.Format("unrecognized error, {0}", code);

            m_code = (int)code;
        }

        /// <summary>
        /// Table text only, without the extra message, so an x9Exception built from a result never
        /// carries that extra detail.
        /// </summary>
        public override string ToString()
        {
            return m_string;
        }

        private string _Message = ""; // extra message, intended to be user-readable (for printing errors)

        // Returned extended error message. For custom errors, this is the only message that appears.
        public string Message
        {
            set { _Message = value; }
            get
            {
                // No extra text was given, or it was cleared with an empty string, so the table
                // text is used alone.
                if (_Message == "")
                    return m_string;
                // ERRORPRINTING shows the caller's text alone, with the table text "error
                // printing" dropped.
                if (m_code == (int)Code.ERRORPRINTING) // custom message
                    return _Message;
                // For example, INVPAGE with "tray empty" gives "invalid page size" run through
                // CapitalizeFirstLetter, then a period, a space and "tray empty".
                return string.Format("{0}. {1}", m_string.CapitalizeFirstLetter(), _Message); // IPCL error plus the message
            }
        }

        /// <summary>
        /// Keys match the Code values above and also hold text for raw native codes passed through
        /// the int constructor. A code missing here falls back to the unrecognized message.
        /// </summary>
        private static Dictionary<int, string> s_errorCodes = new Dictionary<int, string>()
        {
            {0, "success"},
            {1, "could not allocate memory"},
            {3, "specified work image does not exist"},
            {4, "name already in use"},
            {6, "not a primary image"},
            {10, "too many tasks"},
            {11, "internal error"},
            {12, "image bounds exceeded"},
            {13, "image metrics error"},
            {14, "internal error calling Windows API"},
            {15, "bad handle"},
            {16, "user interrupt or timeout"},
            {19, "FCS function call error"},
            {20, "no size information on image"},
            {21, "no cross board operations allowed"},
            {22, "incompatible image sizes"},
            {23, "bad file name"},
            {24, "I/O error"},
            {25, "could not open trace file"},
            {26, "invalid compression type"},
            {27, "internal TIFF operation failed"},
            {28, "required TIFF tag missing"},
            {29, "image organization not supported"},
            {31, "unable to open TIFF file"},
            {32, "image not in file"},
            {33, "TIFF directory read error"},
            {34, "bad or missing KDY"},
            {35, "assertion logic error"},
            {36, "no region selected"},
            {37, "bad image render mode specified"},
            {40, "invalid resolution"},
            {41, "invalid page size"},
            {42, "invalid operation"},
            {43, "invalid mode"},
            {46, "invalid scale ratio"},
            {47, "invalid argument"},
            {48, "unable to create file"},
            {49, "scanner margin values range error"},
            {51, "no file specification given"},
            {52, "no index specified in filename"},
            {53, "huge item not supported"},
            {54, "no data in clipboard"},
            {55, "general error"},
            {56, "download failure"},
            {60, "general printer failure"},
            {62, "bad tag in TIFF file"},
            {64, "invalid file header"},
            {66, "source and destination images must be different"},
            {67, "command timeout"},
            {68, "callback return error"},
            {69, "application lockout"},
            {70, "wrong version"},
            {71, "invalid file type"},
            {72, "image IX must be a multiple of 32"},
            {73, "illegal margins"},
            {74, "TIFF tag already exists"},
            {75, "invalid Optika header"},
            {76, "file format not supported"},
            {83, "no ensigns defined or allowed"},
            {84, "Modca - bad RECID parameter"},
            {85, "Modca - IBM MMR not supported"},
            {86, "Modca - compression type not supported"},
            {87, "decompression error"},
            {88, "Modca or IOCA file format error"},
            {89, "compression error"},
            {90, "thread already attached to DLL"},
            {91, "disk is full"},
            {92, "file access error"},
            {93, "too many files open"},
            {94, "file exists"},
            {95, "bad file handle"},
            {96, "no such file or directory"},
            {98, "thread not attached"},
            {101, "no object data in image block"},
            {102, "can't find a required DLL"},
            {103, "can't find entry point in DLL"},
            {104, "license fails check"},
            {105, "license check detected date rollback"},
            {106, "license expired"},
            {107, "license required for this feature"},
            {108, "image degenerated to dx=0 or dy=0"},
            {109, "image degenerated to dx=0 or dy=0"},
            {113, "software implementation only"},

            {114, "not an PDF file"},
            {115, "unable to parse PDF data"},

            {116, "unable to load pattern storag file"},

            {117, "license file does not match computer ID"},
            {118, "unable to open license file"},
            {124, "unable to warp image"},

            {125, "unable to read Data Matrix glyph"},

            {128, "image rotation failed"},

            {129, "click count exhausted"},
            {130, "IRD Print not installed or configured for printer"},
            {131, "MICR result file is missing"},
            {132, "no image record in ICL file"},

            {200, "can't overwrite existing folder"},
            {201, "error printing"},
            {202, "working directory not set"}
        };
    }
}
