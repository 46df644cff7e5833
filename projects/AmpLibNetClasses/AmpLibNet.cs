/*
 * Wraps a native imaging library behind one stateful object: the constructor seeds defaults for
 * barcode, MICR, OCR, remittance and image-quality settings, and the protected helpers turn those
 * fields into the library's parameter structures or calls. A single native work image, held in
 * m_pWorkImage, is created on demand by CheckWorkImage or replaced by CreateCheckSizedImage, and
 * the EXIF property wraps whatever that handle currently is. GetBarCodes fetches decoded barcodes
 * using m_pageInfo and m_barcodeIndex, while nInitMicrInfo and nSetupOCRParam fill read parameters
 * from the MICR and region fields. Diagnostics go through DbgPrint, gated by m_nDebugTraceEnable,
 * and the static helpers convert between strings and zero-terminated byte buffers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AmpLibNetClasses
{
    public partial class AmpLibNet
    {
        /// <summary>
        /// Four integers set by the constructor to 3, 4, 8 and 12; the last is written through
        /// e_ampOCRAALPHANUM, whose value is 12.
        /// </summary>
        protected int[] __AMP_COMFILE_VERSION;

        /// <summary>
        /// Length limit checked by nNumericStringCopy: a source longer than 304 characters is cut
        /// to its first 60 before digits are extracted.
        /// </summary>
        protected const int MAXSTRING = 304;

        /// <summary>
        /// Number of translator characters nInitMicrInfo copies; m_micr_szTranslator must hold at
        /// least this many (the default string has exactly 17) or the copy loop throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected const int CODEMAX = 17;

        /// <summary>
        /// Its value 200 is also reused as the default for m_barcodeMaxCharCount,
        /// m_barcodeMaxScanTime and m_micr_lMaxTime, and as both axes of the resolution set by
        /// CreateCheckSizedImage.
        /// </summary>
        protected const int FILTERTYPEMIN = 200;

        protected const int FILTERTYPEMAX = 202;

        protected const int MAXMICRLEN = 120;

        protected const int TOTALGOODINIT = -240;

        protected const int MICR_XROI_INDEX = 86;

        protected const int MICR_DXROI_INDEX = 87;

        protected const int MICR_YROI_INDEX = 88;

        protected const int MICR_DYROI_INDEX = 89;

        protected const int ampERR_SUCCESS = 0;

        protected const int ampBARCODES_ARE_SCANNED = -1;

        /// <summary>
        /// The constructor's starting value for m_barcodeIndex, -2.
        /// </summary>
        protected const int ampBARCODES_NOT_SCANNED = -2;

        protected const int GREYOP_LOTHRESH = 6;

        protected const int GREYOP_MEDTHRESH = 7;

        protected const int GREYOP_HITHRESH = 8;

        protected const int GREYOP_EDGETHRESH = 19;

        /// <summary>
        /// Symbology flags: each non-zero value below is a distinct power of two, so several can be
        /// OR-ed into a mask such as m_barcodeSymbologyMask; e_Invalid (0) sets no bit.
        /// </summary>
        public const int e_Invalid = 0;

        public const int e_3of9 = 1;

        public const int e_Codabar = 2;

        public const int e_I2of5 = 4;

        public const int e_A2of5 = 8;

        public const int e_128 = 16;

        public const int e_93 = 32;

        public const int e_2of5 = 64;

        public const int e_UPC_A = 128;

        public const int e_UPC_E = 256;

        public const int e_EAN_13 = 512;

        public const int e_EAN_8 = 1024;

        public const int e_Postnet = 2048;

        public const int e_PDF417 = 4096;

        public const int e_Patch = 8192;

        public const int e_UUC128 = 16384;

        public const int e_BCC32 = 32768;

        public const int e_39_NOSS = 65536;

        public const int e_Planet = 131072;

        public const int e_DMatrix = 262144;

        public const int e_FSB = 524288;

        public const int e_MAT25 = 1048576;

        public const int e_FSB_AUSN = 2097152;

        public const int e_FSB_AUSC = 4194304;

        public const int e_39_EXT23 = 8388608;

        public const int e_FSB_DK = 16777216;

        public const int e_QR = 33554432;

        public const int e_AZTEC = 67108864;

        public const int e_4STATEUSPS = 134217728;

        /// <summary>
        /// Holds the same single bit as e_4STATEUSPS (134217728), not the OR of the flags above.
        /// </summary>
        public const int e_ALL = e_4STATEUSPS;

        /// <summary>
        /// OCR values are whole codes stored in an info struct's Code field, not bits: e_ampOCRE13B
        /// and e_ampOCRMICR share 1, and nInitMicrInfo always writes e_ampOCRE13B.
        /// </summary>
        public const int e_ampOCRE13B = 1;

        public const int e_ampOCRMICR = 1;

        public const int e_ampOCRCMC7 = 2;

        public const int e_ampOCRCMC7LINE = 3;

        public const int e_ampOCRANUM = 4;

        public const int e_ampOCRANUMSPEC = 8;

        public const int e_ampOCRAALPHANUM = 12;

        public const int e_ampOCRAALPHANUMSPEC = 16;

        public const int e_ampOCRAEURO = 20;

        public const int e_ampOCRBNUM = 32;

        public const int e_ampOCRBNUMSPEC = 64;

        public const int e_ampOCRBALPHANUM = 96;

        public const int e_ampOCRBALPHANUMSPEC = 128;

        public const int e_ampOCRBEURO = 160;

        public const int e_ampOCROMNINUM = 256;

        protected const int S_OK = 0;

        /// <summary>
        /// Signed form of the standard HRESULT 0x80070057.
        /// </summary>
        protected const int E_INVALIDARG = -2147024809;

        /// <summary>
        /// Native handle of the single work image; IntPtr.Zero means none exists yet,
        /// CheckWorkImage creates one on demand and CreateCheckSizedImage frees and recreates it.
        /// </summary>
        protected IntPtr m_pWorkImage;

        protected IntPtr m_pScaledWorkImage;

        /// <summary>
        /// Ten native image slots, all cleared to IntPtr.Zero in the constructor.
        /// </summary>
        protected IntPtr[] m_pImageArray;

        protected int m_imageMaxWidth;

        protected int m_imageMaxHeight;

        protected int m_imageWidth;

        protected int m_imageHeight;

        protected int m_imageLeftOffset;

        protected int m_imageTopOffset;

        protected bool m_bImageIsLoaded;

        protected int m_barcodeWidth;

        protected int m_barcodeHeight;

        /// <summary>
        /// Mask built from the e_ symbology flags; starts at 0.
        /// </summary>
        protected uint m_barcodeSymbologyMask;

        protected int m_barcodeOrientation;

        protected int m_barcodeQuality;

        protected int m_barcodeDoChecksum;

        protected int m_barcodeFilter;

        protected int m_barcodePrLarge;

        protected int m_barcodePrMedium;

        protected int m_barcodePrSmall;

        protected int m_barcodeNumberToFind;

        protected int m_barcodeMinLength;

        protected int m_barcodeFixedLength;

        protected int m_barcodeMinPartialLength;

        protected int m_barcodeForceResolution;

        /// <summary>
        /// Position in the decoded barcode list as read by GetBarCodes, which compares it with
        /// m_pageInfo.BarsRead to pick the index and flag passed to the native call.
        /// </summary>
        protected int m_barcodeIndex;

        /// <summary>
        /// Set by GetBarCodes from the flag the native call returns through nRetb4Init.
        /// </summary>
        protected bool m_barcodePartial;

        protected int m_barcodeMaxCharCount;

        protected int m_barcodeMaxToScan;

        protected int m_barcodeMaxScanTime;

        protected int m_nAutoPrepEnable;

        protected int m_nGrayImageEnable;

        protected int m_nPixelBitDepth;

        protected int m_nTraceEnable;

        protected string m_szTraceFile;

        /// <summary>
        /// Non-zero turns on the DbgPrint calls throughout the class; m_szDebugTraceFile names the
        /// file they append to.
        /// </summary>
        protected int m_nDebugTraceEnable;

        protected string m_szDebugTraceFile;

        protected int m_nRegionEnable;

        protected int m_nRoiTopOffset;

        protected int m_nRoiLeftOffset;

        protected int m_nRoiX;

        protected int m_nRoiY;

        protected int m_nRoiDX;

        protected int m_nRoiDY;

        protected string m_micr_szAppDirectory;

        /// <summary>
        /// Characters copied byte by byte into ampMICRINFO.translator by nInitMicrInfo; only the
        /// first CODEMAX are used.
        /// </summary>
        protected string m_micr_szTranslator;

        protected int m_micr_nDoRepair;

        protected int m_micr_nDo180;

        protected int m_micr_nForceResolution;

        protected int m_micr_nResolution;

        protected int m_micr_nCode;

        protected int m_micr_nNoBlanks;

        protected int m_micr_nUseTranslator;

        protected int m_micr_nNoRules;

        protected int m_micr_nRules;

        protected int m_micr_nMinCon;

        protected int m_micr_nDoImageRepair;

        protected int m_micr_lMaxTime;

        protected int m_micr_StartTime;

        protected int m_micr_nCombo;

        protected int m_micr_nComboChars;

        protected double m_micr_dblTimeout;

        protected double m_micr_dblCropDistance;

        protected int m_micr_nCustomTrans;

        protected int m_micr_nRotate;

        protected int m_micr_nBlackEdge;

        protected int m_micr_nMICRSubDir;

        protected int m_micr_nInputPage;

        protected int m_micr_nVerifyRetry;

        protected int m_micr_nVerifyRoutingSort;

        protected int m_micr_nVerifyBestOK;

        protected int m_micr_nMICRImagePrep;

        protected int m_micr_nMICRFilterEnable;

        protected int m_micr_nMICRFilterType;

        protected int m_micr_nMICRFilterThresh;

        protected int m_micr_nMICRPrescale;

        protected int m_micr_nMICRRoutingSort;

        protected int m_micr_nFilterEnable;

        protected int m_micr_nMICRReadPage;

        protected int m_micr_nMICRCameraMode;

        protected int m_micr_nMICRScannerMode;

        protected int m_micr_nMICROCRAEnable;

        protected int m_micr_nMICROCRBEnable;

        protected int m_micr_nMICROCRNumeric;

        /// <summary>
        /// When positive, nSetupOCRParam uses this value as the OCR code and ignores the OCR-A,
        /// OCR-B and CMC7 enable flags.
        /// </summary>
        protected int m_micr_nMICROCRCode;

        protected int m_micr_nMICRCMC7Enable;

        protected int m_micr_nDoImageUpdate;

        protected double m_micr_dblSkew;

        protected int m_micr_nDone180;

        protected int m_micr_nDoneRepair;

        protected int m_micr_nDoneUpdate;

        protected int m_micr_nDoneCombo;

        protected int m_micr_nRegionLeft;

        protected int m_micr_nRegionRight;

        protected int m_micr_nRegionTop;

        protected int m_micr_nRegionBottom;

        protected int m_remitAmount_nRegionLeft;

        protected int m_remitAmount_nRegionRight;

        protected int m_remitAmount_nRegionTop;

        protected int m_remitAmount_nRegionBottom;

        protected int m_remitAmount_nConfidence;

        protected string m_remitAmount_szValue;

        protected string m_remitAmount_szAltValue;

        protected int m_remitDate_nRegionLeft;

        protected int m_remitDate_nRegionRight;

        protected int m_remitDate_nRegionTop;

        protected int m_remitDate_nRegionBottom;

        protected int m_remitDate_nConfidence;

        protected string m_remitDate_szValue;

        protected string m_remitDate_szAltValue;

        protected int m_remitNumber_nRegionLeft;

        protected int m_remitNumber_nRegionRight;

        protected int m_remitNumber_nRegionTop;

        protected int m_remitNumber_nRegionBottom;

        protected int m_remitNumber_nConfidence;

        protected string m_remitNumber_szValue;

        protected string m_remitNumber_szAltValue;

        protected int m_nSaveWidth;

        protected int m_nSaveHeight;

        protected int m_nRemitRegionLeft;

        protected int m_nRemitRegionRight;

        protected int m_nRemitRegionTop;

        protected int m_nRemitRegionBottom;

        protected int m_nFieldAccountMC;

        protected int m_nFieldRouteMC;

        protected int m_nFieldCheckMC;

        protected int m_nFieldAmountMC;

        protected int m_nFieldMinConf;

        protected int m_qual_nXPixelSize;

        protected int m_qual_nYPixelSize;

        protected int m_qual_nXRes;

        protected int m_qual_nYRes;

        protected uint m_qual_dwTotalG4Length;

        protected double m_qual_dblTotalSkew;

        protected uint m_qual_dwSpeckleCount;

        protected uint m_qual_dwStreakCount;

        protected uint m_qual_dwPeakRunLength;

        protected double m_qual_dblAvgRunLength;

        protected double m_qual_dblBlackDensity;

        protected AmpLibAPI.ampCameraRes2 m_CameraResult2;

        protected AmpLibAPI.ampCameraRes m_ScannerResult;

        protected AmpLibAPI.ampMICRINFO m_ampMICRInfo;

        protected AmpLibAPI.ampMICRINFO m_ampMHI;

        protected AmpLibAPI.ampMICRINFO m_ampMRI;

        /// <summary>
        /// Passed by reference, together with m_pageInfo, m_strBarcodeText and m_barcodeInfo, to
        /// ampGetBarCodeData on each GetBarCodes call.
        /// </summary>
        protected IntPtr m_barcodeOutputDataAddress;

        /// <summary>
        /// Filled by the native barcode reader; GetBarCodes reads its BarsRead count.
        /// </summary>
        protected AmpLibAPI.ampBarPageInfo m_pageInfo;

        protected IntPtr m_asciiTextAddress;

        protected string m_strBarcodeText;

        protected AmpLibAPI.ampBarCodeInfo m_barcodeInfo;

        protected int m_lCropDist;

        protected AmpLibVerify m_AMPVerify;

        protected AmpLibAPI.ampREDACTINFO m_RedactResult;

        /// <summary>
        /// Builds a new EXIF wrapper on every read, over whatever m_pWorkImage holds at that
        /// moment, which is IntPtr.Zero before a work image exists.
        /// </summary>
        public EXIF EXIF
        {
            get
            {
                return new EXIF(m_pWorkImage);
            }
        }

        static AmpLibNet()
        {
            AppDomain domain = AppDomain.CurrentDomain;
        }

        /// <summary>
        /// Signature fits AppDomain.AssemblyResolve: maps a requested assembly to an
        /// architecture-specific file in the "pdf" folder beside this assembly and loads it.
        /// Example: "Foo.Bar, Culture=neutral" becomes "Foo", then in a 64-bit process the file
        /// pdf\Foo.x64.dll next to the executing assembly.
        /// </summary>
        public static Assembly AssemblyResolveHandler(object source, ResolveEventArgs e)
        {
            Trace.WriteLine(e.Name);

            AppDomain domain = AppDomain.CurrentDomain;

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string pdfDirectory = Path.Combine(path, "pdf");
            // The text before the first comma is the simple name; everything from its last dot on
            // is dropped, and a name with no dot makes LastIndexOf return -1 so Substring throws
            // ArgumentOutOfRangeException.
            string name = e.Name.Split(new char[] { ',' })[0];
            int dotIndex = name.LastIndexOf(".");
            name = name.Substring(0, dotIndex);
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, which picks the file
            // suffix.
            if (IntPtr.Size == 4)
            {
                name = name + ".x86.dll";
            }
            else
            {
                name = name + ".x64.dll";
            }
            path = Path.Combine(path, "pdf");
            path = Path.Combine(path, name);
            // LoadFile throws if the composed file does not exist, so the resolve ends in an
            // exception rather than returning null.
            return Assembly.LoadFile(path);
        }

        /// <summary>
        /// Defaults set here are what GetBarCodes, nInitMicrInfo and nSetupOCRParam use until a
        /// setter changes them; the native work image is not created here but later by
        /// CheckWorkImage or CreateCheckSizedImage.
        /// </summary>
        public AmpLibNet()
        {
            // Initializing the version (set this manually when the com spec changes)
            __AMP_COMFILE_VERSION = new int[] { 3, 4, 8, e_ampOCRAALPHANUM };

            m_pImageArray = new IntPtr[10];

            // Initialize variables
            m_imageMaxWidth = 0;
            m_imageMaxHeight = 0;
            m_imageWidth = 0;
            m_imageHeight = 0;
            m_imageLeftOffset = 0;
            m_imageTopOffset = 0;
            m_bImageIsLoaded = false;
            m_barcodeWidth = 0;
            m_barcodeHeight = 0;
            m_barcodeSymbologyMask = 0U;
            m_barcodeOrientation = 0;
            m_barcodeQuality = 1;
            m_barcodeDoChecksum = 0;
            m_barcodeFilter = 0;
            m_barcodePrLarge = 3;
            m_barcodePrMedium = 2;
            m_barcodePrSmall = 1;
            m_barcodeNumberToFind = 0;
            m_barcodeMinLength = 1;
            m_barcodeFixedLength = 0;
            m_barcodeMinPartialLength = 0;
            m_barcodeForceResolution = 0;
            // Starts at -2; with m_pageInfo zeroed below, BarsRead is 0, -2 is below it, so the
            // first GetBarCodes call sends native index -1 with flag 0.
            m_barcodeIndex = ampBARCODES_NOT_SCANNED;
            m_barcodePartial = false;
            // 200, written through FILTERTYPEMIN, as are m_barcodeMaxScanTime and m_micr_lMaxTime
            // below.
            m_barcodeMaxCharCount = FILTERTYPEMIN;
            m_barcodeMaxToScan = 100;
            m_barcodeMaxScanTime = FILTERTYPEMIN;
            m_nAutoPrepEnable = 0;
            m_nGrayImageEnable = 0;
            m_nPixelBitDepth = 1;
            m_nDebugTraceEnable = 0;

            // Initialize MICR parameters
            m_micr_nDoRepair = 0;
            m_micr_nDo180 = 0;
            m_micr_nForceResolution = 0;
            // -1 here matches the value nInitMicrInfo sends when resolution is not forced.
            m_micr_nResolution = -1;
            m_micr_nCode = 1;
            m_micr_nNoBlanks = 1;
            m_micr_nUseTranslator = 0;
            m_micr_nNoRules = 0;
            m_micr_nRules = 0;
            // Minimum confidence copied into ampMICRINFO.MinCon and, in two of its three region
            // cases, into ampOCRINFO.MinCon.
            m_micr_nMinCon = 80;
            m_micr_nDoImageRepair = 0;
            m_micr_lMaxTime = FILTERTYPEMIN;
            m_micr_StartTime = 0;
            m_micr_nCombo = 0;
            // 12, written through e_ampOCRAALPHANUM.
            m_micr_nComboChars = e_ampOCRAALPHANUM;
            m_micr_dblTimeout = 2d;
            m_micr_dblCropDistance = 0d;
            m_micr_nCustomTrans = 0;
            m_micr_nRotate = 0;
            m_micr_nBlackEdge = 0;
            m_micr_nMICRSubDir = 0;
            m_micr_nInputPage = 1;
            m_micr_nVerifyRetry = 0;
            m_micr_nVerifyRoutingSort = 0;
            m_micr_nVerifyBestOK = 0;
            m_micr_nMICRImagePrep = 0;
            m_micr_nMICRFilterEnable = 0;
            m_micr_nMICRFilterType = 0;
            m_micr_nMICRFilterThresh = 0;
            m_micr_nMICRPrescale = 0;
            m_micr_nMICRRoutingSort = 0;
            m_micr_nFilterEnable = 0;
            m_micr_nMICRReadPage = 0;
            m_micr_nMICRCameraMode = 0;
            m_micr_nMICRScannerMode = 0;
            m_micr_nMICROCRAEnable = 0;
            m_micr_nMICROCRBEnable = 0;
            m_micr_nMICROCRNumeric = 0;
            m_micr_nMICROCRCode = 0;
            m_micr_nMICRCMC7Enable = 0;
            m_micr_nDoImageUpdate = 0;

            // Initialize MICR scan region (defaults to invalid for Full page)
            m_micr_nRegionLeft = 0;
            m_micr_nRegionRight = 0;
            m_micr_nRegionTop = 0;
            m_micr_nRegionBottom = 0;

            // Initialize OCR scan region
            m_nRegionEnable = 0;
            m_nRoiTopOffset = 0;
            m_nRoiLeftOffset = 0;
            m_nRoiX = 0;
            m_nRoiY = 0;
            m_nRoiDX = 0;
            m_nRoiDY = 0;

            m_nSaveWidth = 0;
            m_nSaveHeight = 0;

            // Initialize Remittance Scan Region (defaults to invalid for Full page)
            m_nRemitRegionLeft = 0;
            m_nRemitRegionRight = 0;
            m_nRemitRegionTop = 0;
            m_nRemitRegionBottom = 0;

            // Initialize Remittance MICR field confidences
            m_nFieldAccountMC = 94;
            m_nFieldRouteMC = 94;
            m_nFieldCheckMC = 94;
            m_nFieldAmountMC = 94;
            m_nFieldMinConf = 94;

            m_qual_nXPixelSize = 0;
            m_qual_nYPixelSize = 0;
            m_qual_nXRes = 0;
            m_qual_nYRes = 0;
            m_qual_dwTotalG4Length = 0U;
            m_qual_dblTotalSkew = 0d;
            m_qual_dwSpeckleCount = 0U;
            m_qual_dwStreakCount = 0U;
            m_qual_dwPeakRunLength = 0U;
            m_qual_dblAvgRunLength = 0d;
            m_qual_dblBlackDensity = 0d;

            // For the 32-bit Interopt this was set to 0, now that we have 64-bit/32-bit DLLs this should be set to IntPtr.Zero
            m_pWorkImage = IntPtr.Zero;
            m_pScaledWorkImage = IntPtr.Zero;
            m_pImageArray[0] = IntPtr.Zero;
            m_pImageArray[1] = IntPtr.Zero;
            m_pImageArray[2] = IntPtr.Zero;
            m_pImageArray[3] = IntPtr.Zero;
            m_pImageArray[4] = IntPtr.Zero;
            m_pImageArray[5] = IntPtr.Zero;
            m_pImageArray[6] = IntPtr.Zero;
            m_pImageArray[7] = IntPtr.Zero;
            m_pImageArray[8] = IntPtr.Zero;
            m_pImageArray[9] = IntPtr.Zero;

            m_strBarcodeText = "";
            m_asciiTextAddress = IntPtr.Zero;
            m_barcodeOutputDataAddress = IntPtr.Zero;
            m_szDebugTraceFile = "";

            // MICR and ampCameraRes are structs
            m_CameraResult2 = default(AmpLibAPI.ampCameraRes2);
            m_ScannerResult = default(AmpLibAPI.ampCameraRes);
            m_ampMICRInfo = default(AmpLibAPI.ampMICRINFO);
            m_ampMHI = default(AmpLibAPI.ampMICRINFO);
            m_ampMRI = default(AmpLibAPI.ampMICRINFO);

            // RedactResult is a struct
            m_RedactResult = default(AmpLibAPI.ampREDACTINFO);

            // Have to initialize this one. It uses a working buffer out of amp, don't re space it
            m_pageInfo = default(AmpLibAPI.ampBarPageInfo);

            // Have to initialize this one. It has a pointer to amp allocated data (text), don't move me!
            m_barcodeInfo = default(AmpLibAPI.ampBarCodeInfo);

            // Initialize ZeroMemory of all Amp structures
            m_RedactResult.ZeroMemory();
            m_CameraResult2.Initialize();
            m_ScannerResult.Initialize();
            m_ampMICRInfo.Initialize();
            m_ampMHI.Initialize();
            m_ampMRI.Initialize();
            m_lCropDist = 0;
            m_nTraceEnable = 0;
            m_szTraceFile = "";
            m_micr_szAppDirectory = "";
            // Exactly CODEMAX (17) characters long, which the copy loop in nInitMicrInfo needs.
            m_micr_szTranslator = "0123456789:;<= @g";
            m_micr_dblSkew = 0d;

            // Initialize new MICR done members, (These are due to the new model, these replace the MICRREPAIR, LITE, and HIGH booleans
            m_micr_nDone180 = 0;
            m_micr_nDoneRepair = 0;
            m_micr_nDoneUpdate = 0;
            m_micr_nDoneCombo = 0;

            // Initialize remitAmount
            m_remitAmount_nRegionLeft = 0;
            m_remitAmount_nRegionRight = 0;
            m_remitAmount_nRegionTop = 0;
            m_remitAmount_nRegionBottom = 0;
            m_remitAmount_nConfidence = 0;
            m_remitAmount_szValue = "";
            m_remitAmount_szAltValue = "";

            // Initialize remitDate
            m_remitDate_nRegionLeft = 0;
            m_remitDate_nRegionRight = 0;
            m_remitDate_nRegionTop = 0;
            m_remitDate_nRegionBottom = 0;
            m_remitDate_nConfidence = 0;
            m_remitDate_szValue = "";
            m_remitDate_szAltValue = "";

            // Initialize remitNumber
            m_remitNumber_nRegionLeft = 0;
            m_remitNumber_nRegionRight = 0;
            m_remitNumber_nRegionTop = 0;
            m_remitNumber_nRegionBottom = 0;
            m_remitNumber_nConfidence = 0;
            m_remitNumber_szValue = "";
            m_remitNumber_szAltValue = "";

            // Initailze verify member
            m_AMPVerify = new AmpLibVerify();
        }

        /// <summary>
        /// Ensures a work image exists or refreshes the cached metrics. With no image it only
        /// creates one, binary or gray by m_nGrayImageEnable, and returns the create result without
        /// filling the m_image fields; with an image it reads the metrics and copies them into
        /// those fields.
        /// </summary>
        protected int CheckWorkImage()
        {
            int nWidth = 0;
            int nHeight = 0;
            int nLeftOffset = 0;
            int nTopOffset = 0;
            int ampResult = 0;
            int nBitDepth = 0;

            if (m_pWorkImage == IntPtr.Zero)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("CheckWorkImage: Creating Work Image" + "\r\n");
                }

                int nMaxWidth = 0;
                int nMaxHeight = 0;
                if (m_nGrayImageEnable == 0)
                {
                    ampResult = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref nMaxWidth, ref nMaxHeight);
                }
                else
                {
                    ampResult = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref nMaxHeight, ref nMaxWidth);
                }
            }
            else
            {
                // The gray metrics call also reports bit depth, which is stored in
                // m_nPixelBitDepth.
                ampResult = AmpLibAPI.ampGetGrayImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nLeftOffset, ref nTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight, ref nBitDepth);
                // On failure the width, height, offset and bit-depth fields keep their previous
                // values.
                if (ampResult != 0)
                {
                    return ampResult;
                }
                m_imageWidth = nWidth;
                m_imageHeight = nHeight;
                m_imageLeftOffset = nLeftOffset;
                m_imageTopOffset = nTopOffset;
                m_nPixelBitDepth = nBitDepth;
            }
            return ampResult;
        }

        /// <summary>
        /// Replaces the work image with a fresh one of nWidth by nHeight at zero offsets and 200 by
        /// 200 resolution, then reads the metrics back into the m_image fields. Each step runs only
        /// if the one before returned S_OK, and the first non-zero result is returned.
        /// </summary>
        protected int CreateCheckSizedImage(int nWidth, int nHeight)
        {
            int ampResult = S_OK;
            // Frees the old native image before its handle is overwritten by the create call, so
            // that image is not left allocated.
            if (m_pWorkImage != IntPtr.Zero)
            {
                AmpLibAPI.ampFreeImage(ref m_pWorkImage);
                m_pWorkImage = IntPtr.Zero;
            }
            int nTopOffset = 0;
            int nLeftOffset = 0;
            if (m_pWorkImage == IntPtr.Zero)
            {
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("CheckWorkImage: Creating Work Image" + "\r\n");
                }
                if (m_nGrayImageEnable == 0)
                {
                    ampResult = AmpLibAPI.ampCreateWorkImage(ref m_pWorkImage, ref nTopOffset, ref nLeftOffset);
                }
                else
                {
                    ampResult = AmpLibAPI.ampCreateGrayWorkImage(ref m_pWorkImage, ref nLeftOffset, ref nTopOffset);
                }
            }
            if (ampResult == S_OK)
            {
                nTopOffset = 0;
                nLeftOffset = 0;
                ampResult = AmpLibAPI.ampSetImageMetrics(ref m_pWorkImage, ref nWidth, ref nHeight, ref nTopOffset, ref nLeftOffset);
                if (ampResult == S_OK)
                {
                    // 200 on each axis, written through FILTERTYPEMIN.
                    int nXResolution = FILTERTYPEMIN;
                    int nYResolution = FILTERTYPEMIN;
                    ampResult = AmpLibAPI.ampSetImageResolution(ref m_pWorkImage, ref nXResolution, ref nYResolution);
                }
                if (ampResult == S_OK)
                {
                    ampResult = AmpLibAPI.ampGetImageMetrics(ref m_pWorkImage, ref m_imageWidth, ref m_imageHeight, ref m_imageLeftOffset, ref m_imageTopOffset, ref m_imageMaxWidth, ref m_imageMaxHeight);
                    // Marked loaded once resolution was set; the ampGetImageMetrics result becomes
                    // the return value.
                    m_bImageIsLoaded = true;
                }
            }
            return ampResult;
        }

        /// <summary>
        /// Fetches one decoded barcode into m_strBarcodeText and m_barcodeInfo based on
        /// m_barcodeIndex; this method does not change m_barcodeIndex itself.
        /// </summary>
        protected int GetBarCodes()
        {
            int ampResult = 0;

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("GetBarCodes: Called" + "\r\n");
            }
            // Once the index reaches BarsRead, the call uses an index rebased past BarsRead and a
            // non-zero flag. Example: with BarsRead 3, index 1 gives native index 2 and flag 0;
            // index 3 gives 4 - 3 = 1 and flag -1.
            bool bInit = m_barcodeIndex >= m_pageInfo.BarsRead;
            // Checked arithmetic throws OverflowException instead of wrapping at int.MaxValue.
            int ampIndex = checked(m_barcodeIndex + 1);
            if (bInit)
            {
                ampIndex = checked(ampIndex - m_pageInfo.BarsRead);
            }

            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("GetBarCodes: Calling ampGetBarCodeData with index = " + ampIndex.ToString() + "\r\n");
            }

            // -1 when bInit is true, 0 otherwise; passed by reference so the native call can send
            // a value back.
            int nRetb4Init = -(bInit ? 1 : 0);

            ampResult = AmpLibAPI.ampGetBarCodeData(ref m_barcodeOutputDataAddress, ref m_pageInfo, ref ampIndex, ref nRetb4Init, ref m_strBarcodeText, ref m_barcodeInfo);
            // The value returned through nRetb4Init replaces bInit and, on success, is stored in
            // m_barcodePartial.
            bInit = nRetb4Init != 0;
            if (ampResult == 0)
            {
                m_barcodePartial = bInit;
                if (m_nDebugTraceEnable != 0)
                {
                    DbgPrint("GetBarCodes: ampGetBarCodeData returned string " + m_strBarcodeText + "\r\n");
                    DbgPrint("GetBarCodes: Returned data" + "\r\n");
                    DbgPrint("      m_barcodeInfo:" + "\r\n");
                    DbgPrint("            TextLen = " + m_barcodeInfo.TextLen.ToString() + "\r\n");
                    DbgPrint("            Symbology = 0x" + m_barcodeInfo.Symbology.ToString("X8") + "\r\n");
                    DbgPrint("            Reversed = " + m_barcodeInfo.Reversed.ToString() + "\r\n");
                    DbgPrint("            Rotated = " + m_barcodeInfo.rotated.ToString() + "\r\n");
                    DbgPrint("            ConfValue = " + m_barcodeInfo.ConfValue.ToString() + "\r\n");
                    DbgPrint("            Check1 = " + m_barcodeInfo.Check1.ToString() + "\r\n");
                    DbgPrint("            Check2 = " + m_barcodeInfo.Check2.ToString() + "\r\n");
                    DbgPrint("            dx = " + m_barcodeInfo.dx.ToString() + "\r\n");
                    DbgPrint("            dy = " + m_barcodeInfo.dy.ToString() + "\r\n");
                    DbgPrint("            x = " + m_barcodeInfo.X.ToString() + "\r\n");
                    DbgPrint("            y = " + m_barcodeInfo.Y.ToString() + "\r\n");
                }
            }
            else if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("GetBarCodes: Failed with ampResult = " + ampResult.ToString() + "\r\n");
            }
            return ampResult;
        }


        /// <summary>
        /// Writes each character's code from Strings.Asc into bytes and ends with a zero byte, so
        /// the array must hold at least str.Length + 1 entries or IndexOutOfRangeException is
        /// thrown; the checked cast throws OverflowException for a code outside 0 to 255. Example:
        /// "AB" fills bytes[0], [1], [2] with 65, 66, 0.
        /// </summary>
        public static void StringToBytes(string str, ref byte[] bytes)
        {
            int nLength = str.Length;
            for (int i = 0, loopTo = nLength - 1; i <= loopTo; i++)
                bytes[i] = checked((byte)Strings.Asc(str[i]));
            // Terminator; for an empty string this is the only byte written.
            bytes[nLength] = 0;
        }

        /// <summary>
        /// Reads bytes up to the first zero or the end of the array, mapping each through
        /// Strings.Chr; an empty array or a leading zero gives "".
        /// </summary>
        public static string BytesToString(byte[] bytes)
        {
            int nLength = bytes.Length;
            string str = "";
            for (int i = 0, loopTo = nLength - 1; i <= loopTo; i++)
            {
                if (bytes[i] == 0)
                    break;
                str += Conversions.ToString(Strings.Chr(bytes[i]));
            }
            return str;
        }

        /// <summary>
        /// Fills a MICR parameter struct from the m_micr fields and returns 0 on every path.
        /// </summary>
        protected int nInitMicrInfo(ref AmpLibAPI.ampMICRINFO pInfo)
        {
            string szAppDirectory = m_micr_szAppDirectory;
            if (m_nDebugTraceEnable != 0)
            {
                DbgPrint("Initializing a MICR pInfo structure. " + "\r\n");
            }
            pInfo.Initialize();
            pInfo.ZeroMemory();

            // A non-empty directory gets a trailing backslash if missing, so "C:\App" and
            // "C:\App\" both yield "C:\App\storage.dat"; an empty one falls back to a fixed
            // install path.
            if (szAppDirectory.Length > 0)
            {
                if (!szAppDirectory.EndsWith("\\"))
                {
                    szAppDirectory += "\\";
                }
            }
            else
            {
                szAppDirectory = "C:\\Program Files\\MelsaRia\\AmpLib\\bin\\";
            }
            szAppDirectory += "storage.dat";
            StringToBytes(szAppDirectory, ref pInfo.infile);
            // Empty output name: StringToBytes writes a single zero byte.
            StringToBytes("", ref pInfo.outfile);

            // Specify custom translator
            int i = 0;
            // Copies exactly CODEMAX translator characters and writes no terminator after them.
            do
            {
                pInfo.translator[i] = checked((byte)Strings.Asc(m_micr_szTranslator[i]));
                i++;
            }
            while (i < CODEMAX);

            // Repair option nDoRepair (0) OFF or (!0) ON
            if (m_micr_nDoRepair > 0)
                pInfo.Dorepair = 1;
            else
                pInfo.Dorepair = 0;
            pInfo.DoImageRepair = 0;

            // 180 ImageCenter option nDo180 (0) OFF or (!0) ON
            if (m_micr_nDo180 > 0)
                pInfo.Do180 = 1;
            else
                pInfo.Do180 = 0;

            // Custom Translator override option nUseTranslator (0) OFF or (!0) ON
            if (m_micr_nUseTranslator > 0)
                pInfo.UseTranslator = 1;
            else
                pInfo.UseTranslator = 0;

            // Standard params
            pInfo.NoBlanks = m_micr_nNoBlanks;
            // Always the E13B code, whatever m_micr_nCode holds.
            pInfo.Code = (int)AmpLibNet.e_ampOCRE13B;
            pInfo.MinCon = m_micr_nMinCon;
            pInfo.NoRules = m_micr_nNoRules;
            pInfo.Rules = 0; // Obsolete

            // MICR read timeout
            pInfo.MaxTime = m_micr_lMaxTime;
            pInfo.StartTime = 0; // Set by amp

            // Handle force resolution
            if (m_micr_nForceResolution > 0)
                pInfo.Resolution = m_micr_nResolution;
            else
                pInfo.Resolution = -1;
            return 0;
        }

        /// <summary>
        /// Appends strMessage to m_szDebugTraceFile, creating its directory first, and never lets
        /// an exception out: any failure, including an empty or invalid path, is caught and
        /// dropped. An empty message does nothing, not even open the file.
        /// </summary>
        protected void DbgPrint(string strMessage)
        {
            // If there is a message write it.
            if (strMessage.Length > 0)
            {
                // Preserve the error state
                uint dwError = checked((uint)Information.Err().LastDllError);

                // Create any missing directories before writing a text file in them
                try
                {
                    // An empty directory part means a bare file name, so no directory is created.
                    string szDirectory = Path.GetDirectoryName(m_szDebugTraceFile);
                    if (!string.IsNullOrEmpty(szDirectory) && !System.IO.Directory.Exists(szDirectory))
                        System.IO.Directory.CreateDirectory(szDirectory);
                    // The open might fail on a permissions issue
                    var output = new BinaryWriter(File.Open(m_szDebugTraceFile, FileMode.Append));
                    output.Write(strMessage.ToCharArray(), 0, strMessage.Length);
                    output.Close();
                }
                catch (Exception e)
                {
                    // Sets and then clears the Visual Basic error state so the swallowed exception
                    // is not left in Err.
                    ProjectData.SetProjectError(e);
                    var exception = e;
                    ProjectData.ClearProjectError();
                }
                // Writes the value saved before the file work back into Err().Number.
                Information.Err().Number = checked((int)dwError);
            }
        }

        // Extracts only numeric characters
        public static int nNumericStringCopy(ref string szSource, ref string szDest)
        {
            // Keeps only characters from '0' to '9' and always returns 0. Example: "12-34a" yields
            // "1234"; an empty source yields "".
            int i;
            int nSrcLen = szSource.Length;
            // A source longer than MAXSTRING (304) is scanned only over its first 60 characters.
            if (nSrcLen > MAXSTRING)
                nSrcLen = 60;
            szDest = "";
            int loopTo = nSrcLen - 1;
            for (i = 0; i <= loopTo; i++)
            {
                // & evaluates both comparisons; the false argument selects binary comparison by
                // character code.
                if (Operators.CompareString("0", Conversions.ToString(szSource[i]), false) <= 0 & Operators.CompareString(Conversions.ToString(szSource[i]), "9", false) <= 0)
                    szDest = szDest + Conversions.ToString(szSource[i]);
            }
            return default;
        }

        /// <summary>
        /// Resets the OCR struct, then fills its region and code fields; returns S_OK on every
        /// path.
        /// </summary>
        protected int nSetupOCRParam(ref AmpLibAPI.ampOCRINFO pampOCRInfo)
        {
            pampOCRInfo = default(AmpLibAPI.ampOCRINFO);
            pampOCRInfo.Initialize();

            pampOCRInfo.Singleline = 1;
            // Three region cases: reading the whole page turns Roi off; with no region set, a band
            // 110 high from the top at full width (RoiDX -1) is used; otherwise the m_nRoi fields
            // are copied as given, and MinCon keeps whatever Initialize set.
            if (m_micr_nMICRReadPage > 0)
            {
                pampOCRInfo.MinCon = m_micr_nMinCon;
                pampOCRInfo.Roi = 0;
                pampOCRInfo.RoiY = 0;
                pampOCRInfo.RoiTopOffset = 0;
                pampOCRInfo.RoiDX = -1;
                pampOCRInfo.RoiDY = -1;
            }
            else if (m_nRegionEnable == 0)
            {
                pampOCRInfo.Singleline = 1;
                pampOCRInfo.MinCon = m_micr_nMinCon;
                pampOCRInfo.Roi = 1;
                pampOCRInfo.RoiY = 0;
                pampOCRInfo.RoiTopOffset = 0;
                pampOCRInfo.RoiDX = -1;
                pampOCRInfo.RoiDY = 110;
            }
            else
            {
                // Use the specified region parameters
                pampOCRInfo.Singleline = 1;
                pampOCRInfo.Roi = 1;
                pampOCRInfo.RoiX = m_nRoiX;
                pampOCRInfo.RoiY = m_nRoiY;
                pampOCRInfo.RoiTopOffset = m_nRoiTopOffset;
                pampOCRInfo.RoiLeftOffset = m_nRoiLeftOffset;
                pampOCRInfo.RoiDX = m_nRoiDX;
                pampOCRInfo.RoiDY = m_nRoiDY;
            }

            // Set OCR Scan mode base on Requested MICR,MICROCRA,MICROCRB
            if (m_micr_nMICROCRCode > 0)
            {
                // An explicit positive code wins over the three enable flags below.
                pampOCRInfo.Code = m_micr_nMICROCRCode;
            }
            else
            {
                // Later checks overwrite earlier ones, so CMC7 beats OCR-B, which beats OCR-A;
                // with OCR-A and OCR-B both on and numeric set, Code ends as e_ampOCRBNUM (32).
                // With nothing enabled, Code stays as Initialize left it.
                if (m_micr_nMICROCRAEnable > 0)
                {
                    if (m_micr_nMICROCRNumeric > 0)
                    {
                        pampOCRInfo.Code = e_ampOCRANUM;
                    }
                    else
                    {
                        pampOCRInfo.Code = e_ampOCRAALPHANUMSPEC;
                    }
                }
                if (m_micr_nMICROCRBEnable > 0)
                {
                    if (m_micr_nMICROCRNumeric > 0)
                    {
                        pampOCRInfo.Code = e_ampOCRBNUM;
                    }
                    else
                    {
                        pampOCRInfo.Code = e_ampOCRBALPHANUMSPEC;
                    }
                }
                if (m_micr_nMICRCMC7Enable > 0)
                {
                    pampOCRInfo.Code = e_ampOCRCMC7LINE;
                }
            }

            return S_OK;
        }
    }
}
