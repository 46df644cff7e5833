using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace AmpLibNetClasses
{
public class AmpLibAPI {
	#if (! false)
    // These definitions describe the error code numbers returned by AMPLIB functions.
    public const int ampERR_SUCCESS = 0; // No error.
    public const int ampERR_NOMEM = 1; // No memory for buffers. Not enough memory for the requested operation.
    public const int ampERR_NOIMAGE = 3; // No image allocated. The requested image does not exist.
    public const int ampERR_DUPL = 4; // Image already exists.
    public const int ampERR_NOTPRIMARY = 6; // Operation not allowed on non-primary image.
    public const int ampERR_TOOMANYTASKS = 10; // Too many tasks running. Resource limitations prevent the requested operation from running.
    public const int ampERR_INTERNAL = 11; // Internal program error!
    public const int ampERR_IMGBOUND = 12; // Main image area breached by block request.
    // A getImageBlock or putImageBlock call specified a rectangle that extends outside of the original image.
    public const int ampERR_IMGMETRIC = 13; // Invalid image metrics.
    public const int ampERR_WINAPI = 14; // Internal Windows API call failed.
    public const int ampERR_BADHANDLE = 15; // Image handle is out of range.
    public const int ampERR_INT = 16; // No interrupt code is available.
    public const int ampERR_CALLERR = 19; // Invalid parameters.
    public const int ampERR_NOSIZE = 20; // WM_SIZE message without a saved image. WM_SIZE occurs because a RECt is too large for the monitor.
    public const int ampERR_NOXOP = 21; // This version allows only two readers.
    public const int ampERR_INCOMPAT = 22; // Version, format, or feature incompatibility.
    public const int ampERR_BADFILENAME = 23; // Image file name was invalid. Empty string or no filename extension.
    public const int ampERR_IO = 24; // Image file input/output error.
    public const int ampERR_NOTRACE = 25; // Tracing not enabled.
    public const int ampERR_CTYPE = 26; // No such compression type.
    public const int ampERR_TIFF = 27; // TIFF library did not recognize image file.
    public const int ampERR_TAGMISSING = 28; // TIFF tag not found in file.
    public const int ampERR_IMAGEORG = 29; // Only images with TOPLEFT origin are supported.
    public const int ampERR_NOTENABLED = 30; // Not enabled by license.
    public const int ampERR_TIFFOPEN = 31; // Invalid arg passed to TIFFOpen.
    public const int ampERR_TIFIMGNOTFND = 32; // Image not found in TIFF file.
    public const int ampERR_IMGNOTFND = 32; // Image not found in TIFF file.
    public const int ampERR_TIFDIRREAD = 33; // Could not read next TIFF directory.
    public const int ampERR_KDY = 34; // Invalid KDY argument.
    public const int ampERR_ASSERTION = 35; // Assertion failed.
    public const int ampERR_NOREGION = 36; // Region file is not present.
    public const int ampERR_BADIMGMODE = 37; // Bad or unsupported image type or styles not supported for this function
    public const int ampERR_INVRES = 40; // Images created by ampCreateWorkImage must have resolutions 200 to 600
    public const int ampERR_INVPAGE = 41; // Invalid page number in multi-page image (e.g. TIFF).
    public const int ampERR_INVOPER = 42; // Invalid or not supported operation code for this function
    public const int ampERR_INVMODE = 43; // Invalid mode.
    public const int ampERR_INVSCALE = 46; // Invalid x or y direction scaling
    public const int ampERR_INVARG = 47; // Invalid value for argument 'arg'
    public const int ampERR_CREATEF = 48; // File create error
    public const int ampERR_TRIM = 49; // Could not trim whitespace from image
    public const int ampERR_NOFILESPEC = 51; // No filespec argument for the [Taskname] files= entry
    public const int ampERR_NOINDEX = 52; // Argument 'filespec' must contain an asterisk (*) for nimgs > 1
    public const int ampERR_HUGE = 53; // Huge image detected; over 200 million bytes
    public const int ampERR_CLIPBOARDEMPTY = 54; // The system clipboard is empty
    public const int ampERR_GENERAL = 55; // This error number not used
    public const int ampERR_DOWNLOAD = 56; // Not downloadable; closed source
    public const int ampERR_PRINTFAIL = 60; // The prints started but there was one or more errors
    public const int ampERR_BADTAG = 62; // An image file tag did not have a valid value
    public const int ampERR_INVTIFF = 64; // Invalid TIFF header in src file or memory image
    public const int ampERR_INVHDR = 64; // Invalid TIFF header in src file or memory image
    public const int ampERR_PRSCALE = 65; // Invalid printer scale factor
    public const int ampERR_SRCDST = 66; //  Too many images in one file or one file/contour pair
    public const int ampERR_TIMEOUT = 67; // Barcode time out
    public const int ampERR_CALLBACK = 68; // A message callback function returned an FALSE error
    public const int ampERR_APPLOCK = 69; // The licensed task integer was already locked by another proccess
    public const int ampERR_VERSION = 70; // Incompatible DLL versions
    public const int ampERR_FTYPE = 71; // ftype arg mismatch
    public const int ampERR_IX = 72; // An attempt to reference a negative [x, y] pixel location
    public const int ampERR_MARGINS = 73; // minus printer margins
    public const int ampERR_TAGEXISTS = 74; // Image file tag exists
    public const int ampERR_OPTIKA = 75; // Not a valid Optika B-series file
    public const int ampERR_FILEFMT = 76; // Unknown image file format
    public const int ampERR_NOENSIGNS = 83; // Argument ensigns = 0
    public const int ampERR_MODCABADRECID = 84; // Incorrect ModcaRecordId argument
    public const int ampERR_MODCANOIBMMMR = 85; // No IBMMMR record found in file
    public const int ampERR_MODCABADCOMP = 86; // The image is compressed by an unknown algorithm
    public const int ampERR_MODCADECOMP = 87; // Modca image out length limit reached
    public const int ampERR_DECOMPERR = 87; // Modca image out length limit reached
    public const int ampERR_MODCAFORMAT = 88; // Invalid MODCA header format
    public const int ampERR_MODCACOMP = 89; // Modca image compression request failure
    public const int ampERR_COMPERR = 89; // Modca image compression request failure
    public const int ampERR_ALREADYOPEN = 90; // Clipboard is already open for writing
    public const int ampERR_IODISKFULL = 91; // Disk space is full
    public const int ampERR_IOACCESS = 92; // Access denied to file or path
    public const int ampERR_IOTOOMANY = 93; // Too many open files
    public const int ampERR_IOEXISTS = 94; // File already exists
    public const int ampERR_IOHANDLE = 95; // Invalid file or device handle
    public const int ampERR_IONOSUCH = 96; // File not found
    public const int ampERR_NOTOPEN = 98; // Could not open key
    public const int ampERR_NOOBJECTS = 101; // There are no objects specified
    public const int ampERR_MISSINGDLL = 102; // A dynamic linked library was not found
    public const int ampERR_MISSINGENTRY = 103; // Missing entry point in dynamic linked library
    public const int ampERR_SECLICFILE = 104; // Security license file is missing
    public const int ampERR_SECDATEBACK = 105; // Date was turned back
    public const int ampERR_SECLICEXPIRED = 106; // License is expired
    public const int ampERR_SECLICREQUIRED = 107; // This function requires a subscription license
    public const int ampERR_ZEROIMAGE = 108; // An acquired image has zero height
    public const int ampERR_SCANRESETREQUIRED = 109; // A scanner reset is required before further scanning is possible
    public const int ampERR_SWONLY = 113; // Operation not allowed by hardware-only license
    public const int ampERR_NOTPDF = 114; // Not a PDF document
    public const int ampERR_PDFCODING = 115; // Could not find FlateDecode in stream dictionary
    public const int ampERR_StorageLoadErr = 116; // Failure to load storage DLL
    public const int ampERR_WRONGLICENSEFILE = 117; // Wrong license file for this version or product
    public const int ampERR_FILEOPENERR = 118; // File was already open by another application
    public const int ampERR_SCANNEROPEN = 119; // No scanner open
    public const int ampERR_PAPERSENSE = 120; // Scanner could not find a check
    public const int ampERR_SCANTIMEOUT = 121; // Scanner time out
    public const int ampERR_UNKNOWNSCANNER = 122; // User selected an unknown scanner
    public const int ampERR_SCANPAGEFAIL = 123; // Error in ampScanPage
    public const int ampERR_WARPFAIL = 124; // Error in ampWarpImage
    public const int ampERR_DMATRIX = 125;
    public const int ampERR_JBIGHEADER = 126;
    public const int ampERR_JBIGDECOMP = 127;
    public const int ampERR_ROTATEFAIL = 128;
    public const int ampERR_CLICKCOUNT = 129;
    public const int ampERR_NOXIP = 130; // No content available for export
    public const int ampERR_NOCONTENT = 130; // No content available for export
    public const int ampERR_QUICKRESPONSE = 161; // Error occurred while computing Quick Response Code values
    public const int ampERR_AZTECCORE = 162; // Error occurred on the Aztec Core
    public const int ampERR_AZTEC = 163; // Error occurred in Aztec subroutine
    public const int ampERR_PARAMETER = 164; // Error occurred on a bad parameter
    public const int ampERR_TLSNOPTR = 201; // Error occurred setting or getting TLS information
    public const int ampERR_RESTOOLOW = 501; // Error occurred due to image resolution being too low

    public const int AMPLIB_WRAPPER_EXCEPTION = 150;

    // Other names the callers use for the codes above.
    public const int AMP_OK = ampERR_SUCCESS;
    public const int AMPERR_NONE = ampERR_SUCCESS;
    public const int AMPERR_NULLIMAGE = ampERR_NOIMAGE;
    public enum AmpLibErrors { AMPERR_NO_IMAGE = ampERR_NOIMAGE, AMPERR_ILLEGAL_GRAY_BUFFER = ampERR_CALLERR }
    public enum ampStatus { e_ampSuccess = ampERR_SUCCESS, e_ampNullPointer = ampERR_NOIMAGE, e_ampBitDepthNotSupported = ampERR_IMAGEORG,
        e_ampBufferTooSmall = ampERR_INVPAGE, e_ampInvalidArgument = ampERR_INVARG, e_ampInvalidImageFormat = ampERR_FILEFMT, e_ampFileNotFound = ampERR_IONOSUCH }
    // Verify modes (AmpLibVerify's field modes).
    public const int MODE_FULL = AmpLibVerify.VP_FIELDVERIFYMODE;
    public const int MODE_IRD = AmpLibVerify.VP_FIELDIRDVERIFYMODE;


    //Image File Types (FTYPE)
    // These image file types are returned by ampGetImageInfo() and may also be passed to ampSaveImage():
    public const int FC_TIFF = 0;         // TIFF v5.
    public const int FC_PCX = 1;          // Zsoft PCX (v3.0 with palette).
    public const int FC_RLC = 2;          // GTECO RLC.'
    public const int FC_VIEWSTAR = 3;     // Intermec Viewstar.
    public const int FC_OPTIKA = 4;       // Optika B-Series
    public const int FC_NOHEADER = 5;     // No header (bitmap data only).
    public const int FC_UNKNOWN = 6;      // Unknown file type.
    public const int FC_INVALID = 7;      // Invalid image.
    public const int FC_MODCA = 8;        // IBM MODCA with JBIG data.
    public const int FC_IOCA = 9;        // IBM IOCA image.
    public const int FC_DCX = 10;        // DCX v5
    public const int FC_BMP = 11;        // BMP
    public const int FC_PDF = 12;        // PDF
    public const int FC_JPEG = 13;       // JPEG
    public const int FC_JBIG = 14;       // JBIG

    // ampGreyImageProcess() * grayprocess values for ampGrayProcesses()
    // [See ampGrayProcesses description]
    public const int GRAYLIGHTEN = 0;
    public const int GRAYDARKEN = 1;
    public const int GRAYREVERSE = 2;
    public const int GRAYSTRETCH = 3;
    public const int GRAYCOMPRESS = 4;
    public const int GRAYNORMALIZE = 5;
    public const int GRAYTHRESHOLD = 6;
    public const int GRAYMILDSHARPEN = 7;
    public const int GRAYSTRONGSHARPEN = 8;
    public const int GRAYMILDBLEND = 9;
    public const int GRAYSTRONGBLEND = 10;


    // Image Metric Defines
    //
    // Maximum image size:
    public const int AMPMAXWIDTH = 65500;
	
	  // Modes for ampThresholdImage
	  public const int AmpNeutral=0;
	  public const int AmpLight=-1;
	  public const int AmpDark=1;
	
 
   // Values for nStyle in ampConvertImage():
   public const int TIDITH64   = 0;
   public const int TITHRESH128 = 1;
   public const int TIDITH16   = 2;
 

    // These barcode mask bits are specified in ampBarArgs to specify which barcodes should be searched for on a page.
    // Use any number of barcode masks for each ampReadBar() call.
    public const int BC_INVALID = 0;   /* No symbology */
    public const int BC_ALL = 134217728;
    public const int BC_3of9 = 0x00000001;   /* 3 Of 9 */
    public const int BC_CODABAR = 0x00000002;   /* Codabar */
    public const int BC_I2of5 = 0x00000004;   /* Interleaved 2 Of 5 */
    public const int BC_A2of5 = 0x00000008;   /* Association code 2 of 5 */
    public const int BC_128 = 0x00000010;   /* 128 code */
    public const int BC_93 = 0x00000020;   /* 93 code */
    public const int BC_2of5 = 0x00000040;   /* 2 Of 5 */
    public const int BC_UPC_A = 0x00000080;   /* UPC Version A */
    public const int BC_UPC_E = 0x00000100;   /* UPC version E */
    public const int BC_EAN_13 = 0x00000200;   /* EAN 13 */
    public const int BC_EAN_8 = 0x00000400;   /* EAN 8 */
    public const int BC_POSTNET = 0x00000800;   /* POSTNET */
    public const int BC_PDF417 = 0x00001000;   /* PDF417 */
    public const int BC_PATCH = 0x00002000;   /* 128 code */
    public const int BC_UUC128 = 0x00004000;   /* 128 code */
    public const int BC_BCC32 = 0x00008000;   /* 128 code */
    public const int BC_39_NOSS = 0x00010000;   /* 39 with no start or stop */
    public const int BC_PLANET = 0x00020000;   /* Planet bar code */
    public const int BC_DMATRIX = 0x00040000;   /* Datamatrix */
    public const int BC_FSB = 0x00080000;   /* FSB: FedWire Bar Code */
    public const int BC_MAT25 = 0x00100000;   /* MatriX 2 of 5 */
    public const int BC_FSB_AUSN = 0x00200000;   /* Fedwire style+special start and stop codes for AUS FSB */
    public const int BC_FSB_AUSC = 0x00400000;   /* Fedwire style + special codes + C after start for AUS FSB */
    public const int BC_39_EXT23 = 0x00800000;   /* Extended 3 Of 9 for two digit codes */
    public const int BC_FSB_DK = 0x01000000;   /* FSB: FedWire Bar Code with DK codes */
    public const int BC_QR = 0x02000000;   /* Quick Response */
    public const int BC_AZTEC = 0x04000000;  /* Aztec */
    public const int BC_4STATEUSPS = 0x08000000;   /* USPS 4-State Barcode */

    // OCR types for ampReadOCR()
    // Set these ampOCR values in ampOCRINFO.BarcodeSetting.
    public const int ampOCRE13B = 1;
    public const int ampOCRMICR = 1;
    public const int ampOCRCMC7 = 0x02;
    public const int ampOCRCMC7LINE = 0x03;
    public const int ampOCRANUM = 4;
    public const int ampOCRANUMSPEC = 8;
    public const int ampOCRAALPHANUM = 12;
    public const int ampOCRAALPHANUMSPEC = 16;
    public const int ampOCRAEURO = 20;
    public const int ampOCRBNUM = 0x20;
    public const int ampOCRBNUMSPEC = 0x40;
    public const int ampOCRBALPHANUM = 0x60;
    public const int ampOCRBALPHANUMSPEC = 0x80;
    public const int ampOCRBEURO = 0xA0;
    public const int ampOCROMNINUM = 0x100;



    // Size Constants for ampScanCheckInfo.
    // These specify the size of certain members of the ampScanCheckInfo structure.
    public const short SCANFRONTBACK = 0; // Scan from both sides of the document feeder.
    public const short SCANFRONT = 1; // Scan only the first side.
    public const short SCANBACK = 2; // Scan only the second side.

 

   /*
   **  Values for the "nEstDPI" member of ampREDACTINFO.
   */

   public const short PREPPAGE = 0;
   public const short PREPCHECK = 1; // For use with Q9300, or other one-sided check imager. Legacy functionality.
   public const short PREPCHECKSIDES = 2; // For use with Check Imager 9350. Default setting.
   public const short PREPDEWRAP = 4;
   public const short PREPCOUPON = 5;
   public const short PREPCOUPONA = 6;
   public const short PREPBACK = 7;



   // Constants for use with the ampColorFrame() function. * * Values for the "blobbits" member of "structAMPCAROUT". * *
   public const short MAXBLOBCOUNT = 8;
   public const short MAXSTREAKCOUNT = 10;

   public const short BLOB_N = 1;
   public const short BLOB_NE = 2;
   public const short BLOB_E = 4;
   public const short BLOB_SE = 8;
   public const short BLOB_S = 16;
   public const short BLOB_SW = 32;
   public const short BLOB_W =	64;
   public const short BLOB_NW = 128;

   public const short BLOBINDX_N = 0;
   public const short BLOBINDX_NE = 1;
   public const short BLOBINDX_E = 2;
   public const short BLOBINDX_SE = 3;
   public const short BLOBINDX_S = 4;
   public const short BLOBINDX_SW = 5;
   public const short BLOBINDX_W =	6;
   public const short BLOBINDX_NW = 7;





    [StructLayout(LayoutKind.Sequential)]
    public struct WORKIMAGE
    {

        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 304)]
        public int[] hiddenprivate;

        public void Initialize()
        {
            hiddenprivate = new int[304 + 1];
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ampMICRINFO
    {
        public int lastchar;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] resultchar; //[00] OUT: Best guess OCR results for field. Null ('\0') terminated string.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] bestchar; //[204] OUT
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] percent; //[408] OUT
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] infile; //[808] IN: If > nil, use this image to OCR. Use [*] for all images in file.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] outfile; //[1064] IN: TIFF output file name.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] translator; //[1320] IN: If <> nil, use this string to translate the OCR. Required unless using Expert bool.
        public int Dorepair; //[1576] IN: if > 0 do image repair.
        public int Do180;                // [1580] IN: if > 0 do 180 check.
        public int DoneRepair;           // [1584] OUT: Done an image repair.
        public int Done180;              // [1588] OUT: Done a 180 flip.
        public int iFilter;              // [1592] Which Yale filter to use
        public int Resolution;           // [1596] IN: Estimated resolution of document in dpi. If not in [200, 600] an estimate is made.
        //    On OUT, this is the estimated off-load resolution of the document.
        public int Code;                 // [1600] OUT: One of the BadCharacterXXX state codes above
        public int NoBlanks;             // [1604] IN: if > 0 blank characters are not allowed in the on-us output
        public int UseTranslator;        // [1608] IN: if > 0 use supplied or stored translator table
        public int NoRules;              // [1612] IN: if > 0 do not use MICR CAR rules to improve the output results
        public int Rules;                // [1616] IN/OUT: IN: If MICR CAR Rules were violated use this field for requested return code
        //    OUT: if non-zero, MICR CAR rule violation
        public int MinCon;               // [1620] IN: Minimum correlation below which alternate character strings should be evaluated, 0-100.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] char_x;   // [1624] OUT: X coordinate of MICR characters; first ampERR_ELEMENTCT characters only
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] route;   // [2024] OUT: Parsed routing field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] account;  // [2044] OUT: Parsed account field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] check;   // [2065] OUT: Parsed check field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] amount;  // [2085] OUT: Parsed amount field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] epc;     // [2105] OUT: Parsed ePC
        public int DoImageRepair;        // [2125] IN: 0=Off,1=CAR Repair,2=Vertex Repair,3: IRD 180,4: IRD 90, 5: IRD 270, 6: IRD flip
        public int MaxTime;              // 2129
        public int StartTime;            // 2133
        public int Spare1;               // 2137
        public double Skew;               // 2141

        public void Initialize()
        {

            resultchar = new byte[100];
            bestchar = new byte[100];
            percent = new int[100];
            infile = new byte[256];
            outfile = new byte[256];
            translator = new byte[256];
            char_x = new int[100];
            route = new byte[20];
            account = new byte[21];
            check = new byte[20];
            amount = new byte[20];
            epc = new byte[20];
        }
        public void ZeroMemory()
        {
            int i;
            lastchar = 0;
            for (i = 0; i < resultchar.Length; i++) { resultchar[i] = 0; }
            for (i = 0; i < bestchar.Length; i++) { bestchar[i] = 0; }
            for (i = 0; i < percent.Length; i++) { percent[i] = 0; }
            for (i = 0; i < infile.Length; i++) { infile[i] = 0; }
            for (i = 0; i < outfile.Length; i++) { outfile[i] = 0; }
            for (i = 0; i < translator.Length; i++) { translator[i] = 0; }
            Dorepair = 0;
            Do180 = 0;
            DoneRepair = 0;
            Done180 = 0;
            iFilter = 0;
            Resolution = 0;
            Code = 0;
            NoBlanks = 0;
            UseTranslator = 0;
            NoRules = 0;
            Rules = 0;
            MinCon = 0;
            for (i = 0; i < char_x.Length; i++) { char_x[i] = 0; }
            for (i = 0; i < route.Length; i++) { route[i] = 0; }
            for (i = 0; i < account.Length; i++) { account[i] = 0; }
            for (i = 0; i < check.Length; i++) { check[i] = 0; }
            for (i = 0; i < amount.Length; i++) { amount[i] = 0; }
            for (i = 0; i < epc.Length; i++) { epc[i] = 0; }
            DoImageRepair = 0;
            MaxTime = 0;
            StartTime = 0;
            Spare1 = 0;
            Skew = 0.0;
        }
    }
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ampOCRINFO
    {
        public int lastchar;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] resultchar; // OUT: Best guess OCR results for field. Null ('\0') terminated string.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] bestchar; // OUT
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] percent; // IN/OUT: Minimum confidence [0,100] for results. Higher percentages may reject results if below Minimum.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] translator; // IN: If <> nil, use this string to translate the OCR. Required unless using Expert bool.
        public int Singleline; // IN: if 1 OCR performed in a single line.
        public int PassCount; // IN/OUT: 0-3 (default=0,3); 0=do not run a recalibration pass, 3=look for up to 3 successful recalibrations
        public int Dorepair; // IN: if > 0 do image repair.
        public int Do180; // IN: if > 0 do 180 check.
        public int DoneRepair; // OUT: Done an image repair.
        public int Done180; // OUT: Done a 180 flip.
        public int iFilter; // Which Yale filter to use
        public int Resolution; // IN: Estimated resolution of document in dpi. If not in [200, 600] an estimate is made.
        // On OUT, this is the estimated off-load resolution of the document.
        public int Code; // OUT: One of the BadCharacterXXX state codes above
        public int NoBlanks; // IN: if > 0 blank characters are not allowed in the on-us output
        public int UseTranslator; // IN: if > 0 use supplied or stored translator table
        public int NoRules; // IN: if > 0 do not use MICR CAR rules to improve the output results
        public int Rules; // IN/OUT: IN: If MICR CAR Rules were violated use this field for requested return code
        // OUT: if non-zero, MICR CAR rule violation
        public int MinCon; // IN: Minimum correlation rate below which alternate character strings should be evaluated, 0-100.
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] char_x; // OUT: X coordinate of MICR characters; first ampERR_ELEMENTCT characters only
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] char_y; // OUT: Y coordinate of MICR characters; first ampERR_ELEMENTCT characters only
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] char_dx; // OUT
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] char_dy; // OUT
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] route; // OUT: Parsed routing field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] account; // OUT: Parsed account field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] check; // OUT: Parsed check field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] amount; // OUT: Parsed amount field
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] epc; // OUT: Parsed ePC
        public int MaxTime; // [2125] IN: The maximum amount of time allowed to perform OCR on a single page; 
        public int StartTime;            // [2129] OUT: Ending time of OCR for a single page.
        public int Roi;      // [2133]
        public int RoiTopOffset;      // [2137] VertexRepair angle offset for ROI.
        public int RoiLeftOffset;      // [2141] VertexRepair angle offset for ROI.
        public int RoiX;      // [2145] Left-most edge of user defined ROI.
        public int RoiY;      // [2149] Top-most edge of user defined ROI.
        public int RoiDX;      // [2153] The width of user defined ROI.
        public int RoiDY;      // [2157] The height of user defined ROI.

        public void Initialize()
        {
            resultchar = new byte[256];
            bestchar = new byte[256];
            percent = new int[256];
            translator = new byte[256];
            char_x = new int[256];
            char_y = new int[256];
            char_dx = new int[256];
            char_dy = new int[256];
            route = new byte[20];
            account = new byte[221];
            check = new byte[20];
            amount = new byte[20];
            epc = new byte[20];
        }
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct ampPrepInfo
    {
        public int BlackEdges;
        public float SkewDetected;
        public int Rotate;
        public int Resolution;
        public void ZeroMemory()
        {
            BlackEdges = 0;
            SkewDetected = 0;
            Rotate = 0;
            Resolution = 0;
        }

    }
    [StructLayout(LayoutKind.Sequential)]
    public struct ampScanCheckInfo
    {
        public int nScanParam;                          /* Reserved - Must equal 0 */
        public int dwPSTimeOut;                         /* Pause Scan Timeout (in seconds) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szFront; /* Filename: Front of Check (default:front.tif) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] szBack; /* Filename: Back of Check (default:back.tif) */
        public int dwMICRTimeOut;                       /* MICR Read operation Timeout (in seconds) */
        public IntPtr hWndFront;			/* Unused */


        public void Initialize()
        {

            szFront = new byte[256];
            szBack = new byte[256];
        }
    }
    [StructLayout(LayoutKind.Sequential)]
    public struct ampCameraRes
    {
        public int MICROK;
        public int MICRCONF;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] AUXONUS;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] ROUTE;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] ONUS;
        public int IMAGESOK;
        public int IMG2DARK;
        public int IMG2LIGHT;
        public int IMGNOTSIZE;
        public int IMGTOOLOWRESOLUTION;
        public int REARMISSING;
        public int FRONTMISSING;
        public int ORIGINX;
        public int ORIGINY;
        public int CHECKWIDTH;
        public int CHECKHEIGHT;

        public void Initialize()
        {
            AUXONUS = new byte[20];
            ROUTE = new byte[20];
            ONUS = new byte[25];
        }
        public void ZeroMemory()
        {
            MICROK = 0;
            MICRCONF = 0;
            for (int i = 0; i < AUXONUS.Length; i++) { AUXONUS[i] = 0; }
            for (int i = 0; i < ROUTE.Length; i++) { ROUTE[i] = 0; }
            for (int i = 0; i < ONUS.Length; i++) { ONUS[i] = 0; }

            IMAGESOK = 0;
            IMG2DARK = 0;
            IMG2LIGHT = 0;
            IMGNOTSIZE = 0;
            REARMISSING = 0;
            FRONTMISSING = 0;
            ORIGINX = 0;
            ORIGINY = 0;
            CHECKWIDTH = 0;
            CHECKHEIGHT = 0;
        }

    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ampCameraRes2
    {
        public int MICROK;
        public int MICRCONF;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] AUXONUS;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] ROUTE;
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] ONUS;
        public int IMAGESOK;
        public int IMG2DARK;
        public int IMG2LIGHT;
        public int IMGNOTSIZE;
        public int IMGTOOLOWRESOLUTION;
        public int REARMISSING;
        public int FRONTMISSING;
        public int ORIGINX;
        public int ORIGINY;
        public int CHECKWIDTH;
        public int CHECKHEIGHT;
        public int ORIENTATION;
        public int nResX;
        public int nResY;
        public int nSpare4;
        public int nSpare5;
        public int nSpare6;
        public int nSpare7;
        public int nSpare8;

        public void Initialize()
        {
            AUXONUS = new byte[20];
            ROUTE = new byte[20];
            ONUS = new byte[25];
        }
        public void ZeroMemory()
        {
            MICROK = 0;
            MICRCONF = 0;
            for (int i = 0; i < AUXONUS.Length; i++) { AUXONUS[i] = 0; }
            for (int i = 0; i < ROUTE.Length; i++) { ROUTE[i] = 0; }
            for (int i = 0; i < ONUS.Length; i++) { ONUS[i] = 0; }

            IMAGESOK = 0;
            IMG2DARK = 0;
            IMG2LIGHT = 0;
            IMGNOTSIZE = 0;
            REARMISSING = 0;
            FRONTMISSING = 0;
            ORIGINX = 0;
            ORIGINY = 0;
            CHECKWIDTH = 0;
            CHECKHEIGHT = 0;
            ORIENTATION = 0;
            nResX = 0;
            nResY = 0;
            nSpare4 = 0;
            nSpare5 = 0;
            nSpare6 = 0;
            nSpare7 = 0;
            nSpare8 = 0;
        }
    }


    public struct BYTE_VALUES
    {
        public byte value;
        public IntPtr values;
        public int ct;
    }

    public struct DECIMAL_VALUES
    {
        public double value;
        public IntPtr values;
        public int ct;
    }

    public struct NUMBER_VALUES
    {
        public uint value;
        public IntPtr values;
        public int ct;
    }

    public struct STRING_VALUES
    {
        public IntPtr value;
        public IntPtr values;
        public int ct;
    }

    // ampCarInfo: Definition of API input and results structure - for use with
    // ampReadMicrRemit and ampReadMicrRemitEx.
    [StructLayout(LayoutKind.Sequential)]
    public struct ampCARINFO
    {
        public int nRegionVersion;    /* Reserved */
        /* Forward search one side first (1), then reverse search ROI last (-1) */
        public int nSearchOrder;      
        /* Determined by barcode reader, 0 = not set */
        public int nEstDPI;           
        public int nMicrXRoi;          /* MICR Region horizontal position (top left corner) */
        public int nMicrYRoi;          /* MICR Region vertical position (top left corner) */
        public int nMicrDXRoi;         /* MICR Region width */
        public int nMicrDYRoi;         /* MICR Region height */
        public int nCarXRoi;          /* CAR Region horizontal position (top left corner) */
        public int nCarYRoi;          /* CAR Region vertical position (top left corner) */
        public int nCarDXRoi;         /* CAR Region width */
        public int nCarDYRoi;         /* CAR Region height */
        public int nCarConfidence;    /* CAR elimination confidence height threshold, 0 = no elimination (min. 80 suggested) */
        public int nDateXRoi;         /* Date Region horizontal position (top left corner) */
        public int nDateYRoi;         /* Date Region vertical position (top left corner) */
        public int nDateDXRoi;        /* Date Region width */
        public int nDateDYRoi;        /* Date Region height */
        public int nDateConfidence;   /* Date elimination confidence height threshold, 0 = no elimination (min. 80 suggested) */
        public int nCheckNoXRoi;      /* Reserved (not used) */
        public int nCheckNoYRoi;      /* Reserved (not used) */
        public int nCheckNoDXRoi;     /* Reserved (not used) */
        public int nCheckNoDYRoi;     /* Reserved (not used) */
        public int nCheckNoConfidence;  /* Check Number elimination confidence height threshold, 0 = no elimination (min. 80 suggested) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szAmount;          /* Amount string in check co-ordinates after elimination */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szAltAmount;       /* Amount considered by elimination (possibly spoofed) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szDate;            /* Date string in check co-ordinates after elimination */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szAltDate;         /* Date considered by elimination (possibly spoofed) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szCheckNumber;     /* Check Number string in check co-ordinates after elimination */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szAltCheckNumber;  /* Check Number considered by elimination (possibly spoofed) */
        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szSpare;           /* Reserved */

        public void Initialize()
        {
            szAmount = new byte[64];
            szAltAmount = new byte[64];
            szDate = new byte[64];
            szAltDate = new byte[64];
            szCheckNumber = new byte[64];
            szAltCheckNumber = new byte[64];
            szSpare = new byte[128];
        }

        public void ZeroMemory()
        {
          nRegionVersion = 0;
          nSearchOrder = 0;
          nEstDPI = 0;
          nMicrXRoi = 0;
          nMicrYRoi = 0;
          nMicrDXRoi = 0;
          nMicrDYRoi = 0;
          nCarXRoi = 0;
          nCarYRoi = 0;
          nCarDXRoi = 0;
          nCarDYRoi = 0;
          nCarConfidence = 0;
          nDateXRoi = 0;
          nDateYRoi = 0;
          nDateDXRoi = 0;
          nDateDYRoi = 0;
          nDateConfidence = 0;
          nCheckNoXRoi = 0;
          nCheckNoYRoi = 0;
          nCheckNoDXRoi = 0;
          nCheckNoDYRoi = 0;
          nCheckNoConfidence = 0;
          
          for (int i = 0; i < szAmount.Length; i++) { szAmount[i] = 0; }
          for (int i = 0; i < szAltAmount.Length; i++) { szAltAmount[i] = 0; }
          for (int i = 0; i < szDate.Length; i++) { szDate[i] = 0; }
          for (int i = 0; i < szAltDate.Length; i++) { szAltDate[i] = 0; }
          for (int i = 0; i < szCheckNumber.Length; i++) { szCheckNumber[i] = 0; }
          for (int i = 0; i < szAltCheckNumber.Length; i++) { szAltCheckNumber[i] = 0; }
          for (int i = 0; i < szSpare.Length; i++) { szSpare[i] = 0; }
        }
    };


    // ampCarRedact: Definition of API input and results structure - for use with
    // ampReadMicrAutoRedact.
    [StructLayout(LayoutKind.Sequential)]
    public struct ampREDACTINFO
    {
      public int nEngineVersion;    /* Reserved */
      /* Check Style, 0 = Page, 1 = Check one sided scanner, 2 = Check dual sided scanner */
      public int nInputStyle;    
     /* Algorithm feedback, 0 = Account not determined, 1 = Account type MO, 2 = Account type Non-track,
      *  3 = Account type Track */
      public int nCheckStyle;    
      /* Determined by local barcode reader, 0 = not set */
      public int nEstDPI;           
      /* Payeer regions found (by alogorithms), Up to 4 regions, Use array ref &nPayerRegionCount[4] */ 
      public int nPayerRegionCount;   
      /* Payee regions found (by algorithms),  Up to 2 regions, Use array ref &nPayeeRegionCount[2] */
      public int nPayeeRegionCount;   
      public int nMicrXRoi;          /* MICR Region horizontal position (top left corner) */
      public int nMicrYRoi;          /* MICR Region vertical position (top left corner) */
      public int nMicrDXRoi;         /* MICR Region width */
      public int nMicrDYRoi;         /* MICR Region height */
      public int nPayerXRoi;          /* Payer Region horizontal position (top left corner) */
      public int nPayerYRoi;          /* Payer Region vertical position (top left corner) */
      public int nPayerDXRoi;         /* Payer Region width */
      public int nPayerDYRoi;         /* Payer Region height */
      public int nPayerConfidence;    /* For future use */
      public int nPayeeXRoi;          /* Payee Region horizontal position (top left corner) */
      public int nPayeeYRoi;          /* Payee Region vertical position (top left corner) */
      public int nPayeeDXRoi;         /* Payee Region width */
      public int nPayeeDYRoi;         /* Payee Region height */
      public int nPayeeConfidence;    /* For future use */
      public int nSignatureXRoi;      /* Signature Region horizontal position (top left corner) */
      public int nSignatureYRoi;      /* Signature Region vertical position (top left corner) */
      public int nSignatureDXRoi;     /* Signature Region width */
      public int nSignatureDYRoi;     /* Signature Region height */
      public int nSignatureConfidence;  /* For future use */
      public void ZeroMemory()
      {
        nEngineVersion = 0;
        nInputStyle = 0;
        nCheckStyle = 0;
        nEstDPI = 0;
        nPayerRegionCount = 0;
        nPayeeRegionCount = 0;
        nMicrXRoi = 0;
        nMicrYRoi = 0;
        nMicrDXRoi = 0;
        nMicrDYRoi = 0;
        nPayerXRoi = 0;
        nPayerYRoi = 0;
        nPayerDXRoi = 0;
        nPayerDYRoi = 0;
        nPayerConfidence = 0;
        nPayeeXRoi = 0;
        nPayeeYRoi = 0;
        nPayeeDXRoi = 0;
        nPayeeDYRoi = 0;
        nPayeeConfidence = 0;
        nSignatureXRoi = 0;
        nSignatureYRoi = 0;
        nSignatureDXRoi = 0;
        nSignatureDYRoi = 0;
        nSignatureConfidence = 0;
      }
    };



    #endif

    [StructLayout(LayoutKind.Sequential)]
    public struct ampLICENSEINFO
    {
      [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
      public int[] LicData;

      public void Initialize()
      {
        LicData = new int[32];
      }

      public void ZeroMemory()
      {
        for (int i = 0; i < LicData.Length; i++) { LicData[i] = 0; }
      }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ampRUNSINFO
    {
      public int nMinWidth;
      public int nMaxWidth;
      public int nTotalBlackPixels;
      public int nTotalBlackRuns;

      public void ZeroMemory()
      {
        nMinWidth = 0;
        nMaxWidth = 0;
        nTotalBlackPixels = 0;
        nTotalBlackRuns = 0;
      }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct ampQUALITYINFO
    {
        public int nCornerSampleXSize;
        public int nCornerSampleYSize;
        public int nBlackBorders;
        public int nStreakDensity;
        public int nXPixelSize;
        public int nYPixelSize;
        public int nXRes;
        public int nYRes;
        public uint dwTotalG4Length;
        public uint dwSpeckleCount;
        public uint dwBlobSites;
        public uint dwStreakCount;

        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
        public int[] blobloc;  /* Blobs count as identified where n + e + s + w = 32*/

        [MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 40)]
        public int[] streakloc; /* Streaks count as the first 10 detected streaks */

        public uint dwULPeakRun;		/* UL Peak black Run Length in pixels */
        public uint dwURPeakRun;
        public uint dwLLPeakRun;
        public uint dwLRPeakRun;
        public uint dwPeakRunLength;
        public uint dwRunOneCount;	    /* RunOne Count counts changes occuring in one pixel */
        public uint dwRunTwoCount;	/* RunTwo Count counts changes occuring in two pixels */
        public uint dwSpare1;		/* For future use */
        public double dblAvgRunLength;
        public double dblBlackDensity;
        public double dblTotalSkew;
        public double dblULAvgRun;
        public double dblULBlack;
        public double dblURAvgRun;
        public double dblURBlack;
        public double dblLLAvgRun;
        public double dblLLBlack;
        public double dblLRAvgRun;
        public double dblLRBlack;

        public void Initialize()
        {
            blobloc = new int[32];
            streakloc = new int[40];
        }

        public void ZeroMemory()
        {
            nCornerSampleXSize = 0;
            nCornerSampleYSize = 0;
            nBlackBorders = 0;
            nStreakDensity = 0;
            for (int i = 0; i < blobloc.Length; i++) { blobloc[i] = 0; }
            for (int j = 0; j < streakloc.Length; j++) { streakloc[j] = 0; }
            dwULPeakRun = 0;
            dwURPeakRun = 0; 
            dwLLPeakRun = 0;
            dwLRPeakRun = 0; 
            dwPeakRunLength = 0;
            dwRunOneCount = 0;
            dwRunTwoCount = 0;
            dwSpare1 = 0;
            dblAvgRunLength = 0;
            dblBlackDensity = 0;
            dblTotalSkew = 0;
            dblULAvgRun = 0; 
            dblULBlack = 0;
            dblURAvgRun = 0;
            dblURBlack = 0; 
            dblLLAvgRun = 0;
            dblLLBlack = 0;
            dblLRAvgRun = 0;
            dblLRBlack = 0;
        }
    };

    public struct ampBarArgs 
    {
        public double Width;
	    public double height;
        public int SymbologyMask;
        public int Orientation;
        public int Quality;
        public int DoChecksum;
        public int iFilter;
        public int PrLarge;
        public int PrMedium;
        public int PrSmall;
        public int Number;
        public int Length;
        public int Fixed;
        public int iPartial;
        public int MaxBars;
        public int MaxAscii;
        public int ForceResolution;
        public int MaxTime;
        public int StartTime;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)] 
    public struct ampBarCodeInfo
    {
        public int TextLen;
        public int Symbology;
        public int Reversed;
        public int rotated;
        public int ConfValue;
        public int Check1;
        public int Check2;
        public int dx;
        public int dy;
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct ampBarInfo
    { 
        public IntPtr szText;
        public int TextLen;
        public int Symbology;
        public int Reversed;
        public int rotated;
        public int ConfValue;
        public int Check1;
        public int Check2;
        public int dx;
        public int dy;
        public int X;
        public int Y;
        public int ErrCount;
        public int CharCount;
        public int OverFlow;
        public int ParityTotal;
        public int ParityErrors;
        public int ParityVariance;
        public int ParityCodeErrors;
        public int AlgorithmRelBin;
    }
	
	[StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
  public struct ampBarOut 
  {
    public short Code;
	  public short Sideup;
	  public short Confidence;
	  public short Check1;
	  public short Check2;
	  public short ix;
	  public short iy;
	  public short idx;
	  public short idy;
	  public short Errors;
	  public short Charct;
	  public short Orientation;
	  public short Checkok;
	  public short OverFlow;
	  public short ParityTotal;
	  public short ParityErrors;
	  public short ParityVariance;
	  public short ParityCodeErrors;
	  public short RelBin;
	  public IntPtr szAscii;
  }

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct ampBarPageInfo
    {
        public int BarsRead;
        public int PartialsRead;
        public int TestedBarComponents;
    }

    // Delining structure for ampDeLine
    public struct ampDELINEINFO
    {
        public int MinLineWidth;
        public int MaxLineWidth;
        public int MinLineHeight;
        public int MaxLineHeight;
        public int LineGap;
        public int MaxExports;
        public bool DetectOnly; 
        public bool EdgeClean;        
        public int SmearGap;    
    };

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct ampFIELDCONFIDENCE
    {
        public int route;
        public int amount; 
        public int account; 
        public int check; 
    }

    public struct ampLINEOBJECT  
    {
        public int x1;            // Horizontal offset up to 32K pixels.
        public int y1;            // Vertical offset up to 32K pixels.
        public int x2;           // Horizontal width up to 32K pixels.
        public int y2;           // Vertical width up to 32K pixels.
        public int width;        // Width in pixels of line.
    };

    // Contains quadrilateral verteces.
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct ampQUAD
    {
        public int ulcX;
        public int ulcY;
        public int urcX;
        public int urcY;
        public int llcX;
        public int llcY;
        public int lrcX;
        public int lrcY;
    };

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]  
  public struct ampRECT 
  {
    public int iLeft;
    public int iTop;
    public int iRight;
    public int iBottom;
  }

    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct blobdata
    {
        public int x;
        public int y;
        public int dx;
        public int dy;
    }

    // Local-only functions to help the .Net amplibapi.cs wrapper.
    #region Local Utility Functions
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int GlobalAlloc(int wFlags, int dwBytes);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int GlobalLock(int hMem);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int GlobalUnlock(int hMem);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int GlobalFree(int hMem);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern IntPtr GlobalAlloc(int wFlags, UIntPtr dwBytes);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern IntPtr GlobalLock(IntPtr hMem);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int GlobalUnlock(IntPtr hMem);
    [DllImport("kernel32", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern IntPtr GlobalFree(IntPtr hMem);

    #endregion

    #region amplib DLL import
    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateWorkImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateWorkImage_DLL(ref System.IntPtr pWorkImage, int MaxWidth, int MaxHeight);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateGrayWorkImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateGrayWorkImage_DLL(ref System.IntPtr pWorkImage, int MaxWidth, int MaxHeight);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateColorWorkImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateColorWorkImage_DLL(ref System.IntPtr pWorkImage, int MaxWidth, int MaxHeight,
        int NewParam);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateImageAlias", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateImageAlias_DLL(System.IntPtr pWorkImage, ref System.IntPtr PWorkImage2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFreeImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFreeImage_DLL(System.IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFreeAllImages", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFreeAllImages_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageMetrics", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageMetrics_DLL(System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix,
        ref int iy, ref int pitch, ref int height);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageMetricsEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageMetricsEx_DLL(System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix,
        ref int iy, ref int pitch, ref int height, ref int gdx, ref int gdy);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetGrayImageMetrics", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetGrayImageMetrics_DLL(System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix,
        ref int iy, ref int pitch, ref int height, ref int bpp);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSetImageMetrics", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSetImageMetrics_DLL(System.IntPtr pWorkImage, int dx, int dy, int ix, int iy);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageResolution", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageResolution_DLL(System.IntPtr pWorkImage, ref int Xres, ref int Yres);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSetImageResolution", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSetImageResolution_DLL(System.IntPtr pWorkImage, int Xres, int Yres);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageBlock", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageBlock_DLL(System.IntPtr pWorkImage, int dx, int dy, int X, int Y, IntPtr idata);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayGetImageBlock", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayGetImageBlock_DLL(System.IntPtr pWorkImage, int dx, int dy, int X, int Y, IntPtr idata);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampPutImageBlock", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampPutImageBlock_DLL(System.IntPtr pWorkImage, int dx, int dy, int X, int Y, IntPtr idata);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageAddress", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageAddress_DLL(System.IntPtr pWorkImage, ref System.IntPtr pdwAddr);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetXYImageAddress", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetXYImageAddress_DLL(System.IntPtr pWorkImage, ref System.IntPtr pdwAddr, int X, int Y);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampClearImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampClearImage_DLL(System.IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampOutsideFillImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampOutsideFillImage_DLL(IntPtr pWorkImage, int value);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFillImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFillImage_DLL(IntPtr pWorkImage, int value);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampInvertImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampInvertImage_DLL(IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampMirrorImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampMirrorImage_DLL(IntPtr pWorkImage, int axis);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCopyImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCopyImage_DLL(IntPtr pWorkImage, IntPtr pDestImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampConvertImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampConvertImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, int Style, int Mode);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampBitBltImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampBitBltImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, int OpCode);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampRotateImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampRotateImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, int Angle);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScaleImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScaleImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, int threshold, int x_in, int x_out,
        int y_in, int y_out);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScaleWidthResolution", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScaleWidthResolution_DLL(IntPtr pSourceWorkImage, IntPtr pDestImage, int nXResolution,
        int nYResolution, double dblWidth);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFilterImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFilterImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szFilterName, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szSubcode, int threshold);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayProcesses", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayProcesses_DLL(IntPtr pWorkImage, int grayprocess);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGreyImageProcess", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGreyImageProcess_DLL(IntPtr pWorkImage, int nStyle);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayAdaptiveThreshold", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayAdaptiveThreshold_DLL(IntPtr pWorkImage, int nEnhanceDetail);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayScaleResolution", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayScaleResolution_DLL(IntPtr pWorkImage, IntPtr pDestImage, int Xres, int Yres);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetGrayImageBlock", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetGrayImageBlock_DLL(IntPtr pWorkImage, int dx, int dy, int X, int Y, ref Int16 idata);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayPutImageBlock", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayPutImageBlock_DLL(IntPtr pWorkImage, int dx, int dy, int X, int Y, ref Int16 idata);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayMirrorImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayMirrorImage_DLL(IntPtr pWorkImage, byte axis);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampPixelDepthUpdate", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampPixelDepthUpdate_DLL(IntPtr pWorkImage, IntPtr pDestImage, int Style, int Mode,
        int Threshold);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampDynamicThreshold", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampDynamicThreshold_DLL(IntPtr pWorkImage, IntPtr pDestImage, double dblPCS,
        int nAbsBlackThresh, int nHisto, int nLowPass);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayInterpolate", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayInterpolate_DLL(IntPtr pWorkImage, IntPtr pDestImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampDeBackEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampDeBackEx_DLL(IntPtr pWorkImage, IntPtr pDestImage, int threshold,
        int subcode, ref int pnRemoved);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayImageFrameEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayImageFrameEx_DLL(IntPtr pWorkImage, IntPtr pDestImage, int minDx, int minDy);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadImage_DLL(IntPtr pWorkImage, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string FileName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int imgnum);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadImageHnd", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadImageHnd_DLL(IntPtr pWorkImage, int fid, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int imgnum);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadImageBuffer", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadImageBuffer_DLL(IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int imgnum,
        IntPtr pbyBuffer, int BufferSize);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveImage_DLL(IntPtr pWorkImage, 
        [MarshalAs(UnmanagedType.LPStr)] string szFileName, [MarshalAs(UnmanagedType.LPStr)] string szOpts, [MarshalAs(UnmanagedType.LPStr)] string szCtype, int KDY);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveImageEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveImageEx_DLL(IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szFileName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int KDY, int nNoAscii);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveImageBuffer", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveImageBuffer_DLL(IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int KDY, IntPtr pbyBuffer, int nBufferSize, ref int nBufferUsed);
    						
    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveImageHnd", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveImageHnd_DLL(IntPtr pWorkImage, int fid, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int KDY);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampTraceEnable", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampTraceEnable_DLL(int state, [MarshalAs(UnmanagedType.VBByRefStr)] ref string mStr);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSetInputImageMetrics", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSetInputImageMetrics_DLL(IntPtr pWorkImage, int dx, int dy, int FilePos);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampExtractTIFFImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampExtractTIFFImage_DLL([MarshalAs(UnmanagedType.VBByRefStr)] 
        ref string SourceFileName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string DestFileName, int imgnum, ref int pCompressionType);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCountImages", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCountImages_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string FileName, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, ref int nImageCount);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampPrepMicr", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampPrepMicr_DLL(IntPtr pWorkImage, IntPtr pDestImage, byte[] pPrepInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSobelEdgePrepEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSobelEdgePrepEx_DLL(IntPtr pWorkImage, IntPtr pDestImage, byte[] pPrepInfoBuf, int nImageType, byte[] pVirtualCoord,
        int nMinDx, int nMinDy, int nMinGlyphs, int nTypeGlyphs, ref int pnFoundGlyphs, ref int pnGlyphX, ref int pnGlyphY, ref int pnGlyphDX, 
        ref int pnGlyphDY, ref int pnStrengthLeftOut, ref int pnStrengthRightOut, ref int pnStrengthTopOut, ref int pnStrengthBottomOut);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicr", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicr_DLL(IntPtr pWorkImage, byte[] pMicrInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrCamera", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrCamera_DLL(IntPtr pWorkImage, byte[] pMicrInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrPage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrPage_DLL(IntPtr pWorkImage, byte[] pMicrInfoBuf, ref int nRoiX, ref int nRoiY, ref int nRoiDX, ref int nRoiDY);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadCamera", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadCamera_DLL(IntPtr pWFront, IntPtr pWRear, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szInputOptions, IntPtr szMicrOutput, IntPtr pWFrontTIFF, IntPtr pWRearTIFF, byte[] pCameraResultBuf, byte[] pResultInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadCameraEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadCameraEx_DLL(IntPtr pWFront, IntPtr pWRear, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szInputOptions, IntPtr szMicrOutput, IntPtr pWFrontTIFF, IntPtr pWRearTIFF, byte[] pCameraResult2Buf, byte[] pResultInfoBuf, IntPtr pWFrontGray, IntPtr pWRearGray);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrScanner", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrScanner_DLL(IntPtr pWorkImage, byte[] pMicrInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadScannerForChecks", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadScannerForChecks_DLL(IntPtr pWFront, IntPtr pWRear, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szInputOptions, IntPtr szMicrOutput, IntPtr pWFrontTIFF, IntPtr pWRearTIFF, byte[] pScannerResultBuf, byte[] pResultInfoBuf);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrClose", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrClose_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrRepair", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrRepair_DLL(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteMicrRepair", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampVoteMicrRepair_DLL(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrInfo, ref ampMICRINFO p3, ref ampMICRINFO p4);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteMicrRetry", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampVoteMicrRetry_DLL(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteIrdRepair", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampVoteIrdRepair_DLL(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampVoteIrdRetry", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampVoteIrdRetry_DLL(IntPtr pWorkImage, IntPtr pDestImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFieldVerify", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFieldVerify_DLL(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, ref ampFIELDCONFIDENCE pConfidenceMinInput, byte[] pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFieldVerifyIrd", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFieldVerifyIrd_DLL(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, ref ampFIELDCONFIDENCE pConfidenceMinInput, byte[] pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFieldVerifyEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFieldVerifyEx_DLL(int IntPtr, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, ref ampFIELDCONFIDENCE pConfidenceMinInput, ref ampFIELDCONFIDENCE pConfidenceResult, ref ampFIELDCONFIDENCE pInputFieldPresent, ref int engineLevel, ref int allVerify, int nEngineMax);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampParseMicr", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampParseMicr_DLL(ref ampMICRINFO pMicrInfo, ref ampMICRINFO prMicrInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadOCR", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadOCR_DLL(IntPtr pWorkImage, byte[] pOCRInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampAssembleMICR", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampAssembleMICR_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string szAuxOnUs, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szEPC, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szRoute, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOnUs, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szAmount, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szTranslation, IntPtr szOutputMICR);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFormatMICRFields", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFormatMICRFields_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string szSource, int nFilter, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szTranslate, IntPtr szOutput, IntPtr szAuxOnUs, IntPtr szEPC, IntPtr szRoute, IntPtr szOnUs, IntPtr szAmount);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampFormatMICRFields", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampFormatMICRFields_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string szSource, int nFilter, IntPtr szTranslate, IntPtr szOutput, IntPtr szAuxOnUs, IntPtr szEPC, IntPtr szRoute, IntPtr szOnUs, IntPtr szAmount);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadBar", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadBar_DLL(IntPtr pWorkImage, ref ampBarArgs pBarArgs, IntPtr BarOutAddress, IntPtr BufferAddress, ref ampBarPageInfo pPage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetBarCodeData", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetBarCodeData_DLL(IntPtr BarOutAddress, ref ampBarPageInfo pPage, int Number, int state, System.IntPtr szAscii, ref ampBarCodeInfo pBarCodeInfo);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateDIB", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateDIB_DLL(IntPtr pWorkImage, ref System.IntPtr pHandle, int Direction);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateDIBSection", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateDIBSection_DLL(IntPtr pWorkImage, ref System.IntPtr pHandle, int Direction);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadDIB", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadDIB_DLL(System.IntPtr pWorkImage, ref System.IntPtr pbmi, IntPtr pBits, int lStyle, int lThreshold);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadDIBHandle", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadDIBHandle_DLL(System.IntPtr pWorkImage, System.IntPtr HDIB, int lStyle, int lThreshold);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadDIBSectionHandle", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadDIBSectionHandle_DLL(IntPtr pWorkImage, IntPtr HDIBSection, int lStyle, int lThreshold);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadClipboard", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadClipboard_DLL(System.IntPtr pWorkImage, System.IntPtr hwnd);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampLoadClipboardBitmap", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampLoadClipboardBitmap_DLL(System.IntPtr pWorkImage, System.IntPtr hwnd);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveClipboard", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveClipboard_DLL(System.IntPtr pWorkImage, System.IntPtr hwnd);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetImageInfo", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetImageInfo_DLL(System.IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] 
        ref string pCType, [MarshalAs(UnmanagedType.VBByRefStr)] ref string pFType, ref int BBRev);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCreateScaledDIB", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCreateScaledDIB_DLL(IntPtr pWorkImage, ref System.IntPtr pHandle, ampRECT Rectangle);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanSelect", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanSelect_DLL(System.IntPtr hwnd);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanOpen", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanOpen_DLL(System.IntPtr hwnd, int nCalibrate);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanClose", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanClose_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanScanner", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanScanner_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanPage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanPage_DLL(System.IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanPages", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanPages_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanSensor", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanSensor_DLL(ref int pSensor);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampScanCheck", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampScanCheck_DLL(System.IntPtr hwnd, IntPtr pWorkImage, IntPtr p2, IntPtr PWorkImage, IntPtr p4,
        ref ampMICRINFO pMicrInfo, ref ampScanCheckInfo pScanInfo, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szResults);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSetImageMargins", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSetImageMargins_DLL(IntPtr pWorkImage, int mtop, int mleft, int mbot, int mright);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetMessageText", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern void ampGetMessageText_DLL(int n, IntPtr szMsg);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampTraceVB", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern void ampTraceVB_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string mStr);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampTraceVB1i", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern void ampTraceVB1i_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string mStr, object i);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetAddressOfArg", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetAddressOfArg_DLL(ref int Arg);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampInitSecurity", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampInitSecurity_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSecurityEnableApps", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSecurityEnableApps_DLL(int ProdNumb, [MarshalAs(UnmanagedType.VBByRefStr)] ref string UserLicName, int p1, int p2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetIniPathName", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetIniPathName_DLL(ref int Arg);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampStartDecompressData", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampStartDecompressData_DLL(System.IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] 
        ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampDecompressData", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampDecompressData_DLL(IntPtr pWorkImage, long pData, int iCountW);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampStartCompressData", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampStartCompressData_DLL(System.IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts,
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szCtype, int kdy);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCompressData", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCompressData_DLL(IntPtr pWorkImage, long pData, int BufSizeW, long pCountW);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampAnnotateImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampAnnotateImage_DLL( IntPtr pWorkImage, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string pszData, [MarshalAs(UnmanagedType.VBByRefStr)] ref string pszFont, [MarshalAs(UnmanagedType.VBByRefStr)] ref string pszOpts, ref ampRECT annotateROI);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampPrintImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampPrintImage_DLL(IntPtr pWorkImage, System.IntPtr HWND, int Options, int Copies);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSaveImageWithBates", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSaveImageWithBates_DLL(IntPtr pWorkImage, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szFileName, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szOpts, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szFtypeArg, int kdy, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szBatesData, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szFont, [MarshalAs(UnmanagedType.VBByRefStr)] ref string szBatesOpts, int ampRECT);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampRemoveBatesStamp", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampRemoveBatesStamp_DLL(IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetBatesStamp", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetBatesStamp_DLL(IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetFileVersion", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetFileVersion_DLL(System.IntPtr szName, ref int Major1, ref int Major2, ref int Minor1, ref int Minor2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetLicenseInfo", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetLicenseInfo_DLL(ref int ExpDate, ref ampLICENSEINFO pLicData);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampHashFile", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampHashFile_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string szFileName, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szReport, int nSizeReport);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampHashFileBlob", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampHashFileBlob_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string szFileName, int nOffset, int nLength,
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string szReport, int nSizeReport);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGrayQuickScaleImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGrayQuickScaleImage_DLL(IntPtr pSrcImage, IntPtr pDestImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrRemit", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrRemit_DLL(IntPtr pWorkImage, ref ampMICRINFO pampMI, ref ampCARINFO pCarInfo,
        ref int pXRoi, ref int pYRoi, ref int pDXRoi, ref int pDYRoi);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrRemitEx", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrRemitEx_DLL(IntPtr pWorkImage, ref ampMICRINFO pampMI, ref ampCARINFO pCarInfo,
        int nRetry, ref int pXRoi, ref int pYRoi, ref int pDXRoi, ref int pDYRoi);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampReadMicrAutoRedact", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampReadMicrAutoRedact_DLL(IntPtr pWorkImage, ref ampMICRINFO pampMI, 
        ref  ampREDACTINFO pRedactInfo, int nStyle, ref int nRedactCount);
  
    [DllImport("AMPLIB64.DLL", EntryPoint = "ampForceToChangePoint", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampForceToChangePoint_DLL(IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSecurityEnableAppsFile", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSecurityEnableAppsFile_DLL([MarshalAs(UnmanagedType.VBByRefStr)] ref string fileName, int ProdNum, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string UserDefName, UInt32 dwP1, UInt32 dwP2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampSecurityEnableAppsFileWc", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampSecurityEnableAppsFileWc_DLL([MarshalAs(UnmanagedType.LPWStr)] string wcLicDir, int ProdNum, 
        [MarshalAs(UnmanagedType.VBByRefStr)] ref string UserDefName, UInt32 dwP1, UInt32 dwP2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampThresholdImage", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampThresholdImage_DLL(IntPtr pWorkImage, IntPtr pDestImage, int nDestRes, double dblInchesWidth, 
        double dblInchesHeight, int nType);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCheckDLLThreadAttach", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCheckDLLThreadAttach_DLL();

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampDetectCoupon", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampDetectCoupon_DLL(IntPtr pFrontImage, IntPtr pBackImage, int nForceResolution, int nFieldsCount, ref int pnDetected,
        ref int pnRotated180, ref int pnSide, int nFieldType1, long dwSymbologyMask1, int bChecksum1, int nMinLength1, 
        int nMaxLength1, int nFieldType2, long dwSymbologyMask2, int bCheckSum2, int nMinLength2, int nMaxLength2, 
        ref int pnLengthField1, ref int pnLengthField2, IntPtr pbyFieldResults1, IntPtr pbyFieldResults2, 
        ref int pnDx1, ref int pnDy1, ref int pnX1, ref int pnY1, ref int pnDx2, ref int pnDy2, ref int pnX2, ref int pnY2);

    [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetRunsInfo", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampGetRunsInfo_DLL(System.IntPtr pWorkImage, ref ampRUNSINFO pampRI);
    
    [DllImport("AMPLIB64.DLL", EntryPoint = "ampCheckImageQuality", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    static extern int ampCheckImageQuality_DLL(IntPtr pWorkImage, IntPtr pQInfo);

    #endregion


    #region amplib internal DLL function entry points

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampDeLine(IntPtr pWs, IntPtr pWd, ref ampDELINEINFO @params, IntPtr results);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampDeLineEx(IntPtr pWs, IntPtr pWd, ref ampDELINEINFO @params, IntPtr results);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif(IntPtr pWorkImage);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_Orientation(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_XResolution(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_YResolution(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ResolutionUnit(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_DateTime(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_ImageDescription(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_Make(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_Model(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_Software(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_Artist(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern void ampGetExif_Copyright(IntPtr obj, ref STRING_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_ExifVersion(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_FlashPixVersion(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_PixelXDimension(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_PixelYDimension(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern void ampGetExif_ComponentsConfiguration(IntPtr obj, ref BYTE_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_CompressedBitsPerPixel(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_RelatedSoundFile(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_DateTimeOriginal(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_DateTimeDigitized(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_SubSecTime(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_SubSecTimeOriginal(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_SubSecTimeDigitized(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_ExposureTime(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_FNumber(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ExposureProgram(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_SpectralSensitivity(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_PhotographicSensitivity(IntPtr obj, ref NUMBER_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_SensitivityType(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_StandardOutputSensitivity(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_RecommendedExposureIndex(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ISOSpeed(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ISOSpeedLatitudeyyy(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ISOSpeedLatitudexxx(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_ShutterSpeedValue(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_ApertureValue(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_BrightnessValue(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_ExposureBiasValue(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_MaxApertureValue(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_SubjectDistance(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_MeteringMode(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_LightSource(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_Flash(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern void ampGetExif_SubjectArea(IntPtr obj, ref NUMBER_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_FocalLength(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_FlashEnergy(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_FocalPlaneXResolution(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_FocalPlaneYResolution(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_FocalPlaneResolutionUnit(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern void ampGetExif_SubjectLocation(IntPtr obj, ref NUMBER_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_ExposureIndex(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_SensingMethod(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_FileSource(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_SceneType(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern bool ampGetExif_CustomRendered(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_ExposureMode(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern bool ampGetExif_WhiteBalance(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern double ampGetExif_DigitalZoomRatio(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_FocalLengthIn35mmFilm(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_SceneCaptureType(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_GainControl(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_Contrast(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_Saturation(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_Sharpness(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern int ampGetExif_SubjectDistanceRange(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_ImageUniqueID(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_CameraOwnerName(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_BodySerialNumber(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern void ampGetExif_LensSpecification(IntPtr obj, ref DECIMAL_VALUES values);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_LensMake(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_LensModel(IntPtr obj);

    [DllImport("AMPLIB64.DLL", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, ExactSpelling = true)]
    public static extern IntPtr ampGetExif_LensSerialNumber(IntPtr obj);

    #endregion

    private AmpLibAPI()
    {
    }

    #region amplib wrappers
    public static int ampReadOCR(ref IntPtr pWSrc, ref AmpLibAPI.ampOCRINFO OCRInfo)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(OCRInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(OCRInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampReadOCR_DLL(pWSrc, myBuffer);
        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            OCRInfo = ((AmpLibAPI.ampOCRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampOCRINFO))));
            handle.Free();
        }
        return iRet;
    }
    public static int ampReadCamera(ref IntPtr pWFront, ref IntPtr pWRear, string szInputOptions, ref string szMicrOutput, ref IntPtr pWFrontTIFF, ref IntPtr pWRearTIFF, ref ampCameraRes pCameraResult, ref ampMICRINFO pResultInfo)
    {

        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        int iRet, memsize;
        IntPtr ptrpChOut = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pCameraResult);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pResultInfo);
        IntPtr ptr1 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer1;
        myBuffer1 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pResultInfo, ptr1, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr1, myBuffer1, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr1);

        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pCameraResult);
        IntPtr ptr2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer2;
        myBuffer2 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pCameraResult, ptr2, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr2, myBuffer2, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr2);

        iRet = ampReadCamera_DLL(pWFront, pWRear, ref szInputOptions, ptrpChOut, pWFrontTIFF, pWRearTIFF, myBuffer2, myBuffer1);

        szMicrOutput = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrpChOut);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrpChOut);


        System.Runtime.InteropServices.GCHandle handleA = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer1, System.Runtime.InteropServices.GCHandleType.Pinned);
        pResultInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handleA.AddrOfPinnedObject(),
            typeof(AmpLibAPI.ampMICRINFO))));
        handleA.Free();

        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer2, System.Runtime.InteropServices.GCHandleType.Pinned);
        pCameraResult = ((AmpLibAPI.ampCameraRes)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(),
            typeof(AmpLibAPI.ampCameraRes))));
            
        handle.Free();

        return iRet;
    }

    public static int ampReadCameraEx(ref IntPtr pWFront, ref IntPtr pWRear, string szInputOptions, ref string szMicrOutput, ref IntPtr pWFrontTIFF, ref IntPtr pWRearTIFF, ref ampCameraRes2 pCameraResult2, ref ampMICRINFO pResultInfo, ref IntPtr pWFrontGray, ref IntPtr pWRearGray)
    {

        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        int iRet, memsize;
        IntPtr ptrpChOut = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pCameraResult2);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pResultInfo);
        IntPtr ptr1 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer1;
        myBuffer1 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pResultInfo, ptr1, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr1, myBuffer1, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr1);

        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pCameraResult2);
        IntPtr ptr2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer2;
        myBuffer2 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pCameraResult2, ptr2, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr2, myBuffer2, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr2);

        iRet = ampReadCameraEx_DLL(pWFront, pWRear, ref szInputOptions, ptrpChOut, pWFrontTIFF, pWRearTIFF, myBuffer2, myBuffer1, pWFrontGray, pWRearGray);

        szMicrOutput = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrpChOut);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrpChOut);

        System.Runtime.InteropServices.GCHandle handleA = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer1, System.Runtime.InteropServices.GCHandleType.Pinned);
        pResultInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handleA.AddrOfPinnedObject(), typeof(AmpLibAPI.ampMICRINFO))));
        handleA.Free();

        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer2, System.Runtime.InteropServices.GCHandleType.Pinned);
        pCameraResult2 = ((AmpLibAPI.ampCameraRes2)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampCameraRes2))));
        handle.Free();

        return iRet;
    }

    public static int ampReadScannerForChecks(ref IntPtr pWFront, ref IntPtr pWRear, string szInputOptions, ref string szMicrOutput, ref IntPtr pWFrontTIFF, ref IntPtr pWRearTIFF, ref ampCameraRes pScannerResult, ref ampMICRINFO pResultInfo)
    {
        System.Text.ASCIIEncoding ASCII = new System.Text.ASCIIEncoding();
        int iRet, memsize;
        IntPtr ptrpChOut = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pScannerResult);
        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pResultInfo);
        IntPtr ptr1 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer1;
        myBuffer1 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pResultInfo, ptr1, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr1, myBuffer1, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr1);

        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pScannerResult);
        IntPtr ptr2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer2;
        myBuffer2 = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pScannerResult, ptr2, false);
        System.Runtime.InteropServices.Marshal.Copy(ptr2, myBuffer2, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr2);

        iRet = ampReadScannerForChecks_DLL(pWFront, pWRear, ref szInputOptions, ptrpChOut, pWFrontTIFF, pWRearTIFF, myBuffer2, myBuffer1);

        szMicrOutput = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrpChOut);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrpChOut);

        System.Runtime.InteropServices.GCHandle handleA = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer1, System.Runtime.InteropServices.GCHandleType.Pinned);
        pResultInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handleA.AddrOfPinnedObject(),
            typeof(AmpLibAPI.ampMICRINFO))));
        handleA.Free();

        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer2, System.Runtime.InteropServices.GCHandleType.Pinned);
        pScannerResult = ((AmpLibAPI.ampCameraRes)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(),
            typeof(AmpLibAPI.ampCameraRes))));

        handle.Free();

        return iRet;
    }

    public static int ampReadMicr(ref IntPtr pWSrc, ref ampMICRINFO MicrInfo)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(MicrInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(MicrInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampReadMicr_DLL(pWSrc, myBuffer);
        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            MicrInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampMICRINFO))));
            handle.Free();
        }
        return iRet;
    }

    public static int ampReadMicrPage(ref IntPtr pWSrc, ref ampMICRINFO MicrInfo, ref int nRoiX, ref int nRoiY, ref int nRoiDX, ref int nRoiDY)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(MicrInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(MicrInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampReadMicrPage_DLL(pWSrc, myBuffer, ref nRoiX, ref nRoiY, ref nRoiDX, ref nRoiDY);

        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            MicrInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampMICRINFO))));
            handle.Free();
        }
        return iRet;
    }

    public static int ampReadMicrCamera(ref IntPtr pWSrc, ref ampMICRINFO MicrInfo)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(MicrInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(MicrInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampReadMicrCamera_DLL(pWSrc, myBuffer);
        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            MicrInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampMICRINFO))));
            handle.Free();
        }
        return iRet;
    }

    public static int ampReadMicrScanner(ref IntPtr pWSrc, ref ampMICRINFO MicrInfo)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(MicrInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(MicrInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampReadMicrScanner_DLL(pWSrc, myBuffer);
        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            MicrInfo = ((AmpLibAPI.ampMICRINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampMICRINFO))));
            handle.Free();
        }
        return iRet;
    }

    public static int ampPrepMicr(ref IntPtr pWSrc, ref IntPtr pWdest, ref ampPrepInfo PrepInfo)
    {
        int iRet;

        int size = System.Runtime.InteropServices.Marshal.SizeOf(PrepInfo);

        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);

        byte[] myBuffer;
        myBuffer = new byte[size - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(PrepInfo, ptr, false);

        System.Runtime.InteropServices.Marshal.Copy(ptr, myBuffer, 0, size);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

        iRet = ampPrepMicr_DLL(pWSrc, pWdest, myBuffer);
        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            PrepInfo = ((AmpLibAPI.ampPrepInfo)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampPrepInfo))));
            handle.Free();
        }
        return iRet;
    }

    public static int ampSobelEdgePrepEx(ref IntPtr pWSrc, ref IntPtr pWdest, ref ampPrepInfo PrepInfo, int nImageType, ref ampQUAD pVirtualCoord,
        int nMinDx, int nMinDy, int nMinGlyphs, int nTypeGlyphs, ref int pnFoundGlyphs, ref int pnGlyphX, ref int pnGlyphY, ref int pnGlyphDX,
        ref int pnGlyphDY, ref int pnStrengthLeftOut, ref int pnStrengthRightOut, ref int pnStrengthTopOut, ref int pnStrengthBottomOut)
    {
        int iRet;
        int nFoundGlyphs = 0, nGlyphX = 0, nGlyphY = 0, nGlyphDX = 0, nGlyphDY = 0;
        int nStrengthLeft = 0, nStrengthRight = 0, nStrengthTop = 0, nStrengthBottom = 0;
        byte[] myBufferPrepInfo;
        int sizePrepInfo = System.Runtime.InteropServices.Marshal.SizeOf(PrepInfo);
        IntPtr ptrPrepInfo = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizePrepInfo);
        myBufferPrepInfo = new byte[sizePrepInfo - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(PrepInfo, ptrPrepInfo, false);
        System.Runtime.InteropServices.Marshal.Copy(ptrPrepInfo, myBufferPrepInfo, 0, sizePrepInfo);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrPrepInfo);

        byte[] myBufferVirtualCoord;
        int sizeVirtualCoord = System.Runtime.InteropServices.Marshal.SizeOf(pVirtualCoord);
        IntPtr ptrVirtualCoord = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeVirtualCoord);
        myBufferVirtualCoord = new byte[sizeVirtualCoord - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pVirtualCoord, ptrVirtualCoord, false);
        System.Runtime.InteropServices.Marshal.Copy(ptrVirtualCoord, myBufferVirtualCoord, 0, sizeVirtualCoord);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrVirtualCoord);

        iRet = ampSobelEdgePrepEx_DLL(pWSrc, pWdest, myBufferPrepInfo, nImageType, myBufferVirtualCoord, nMinDx, nMinDy,
            nMinGlyphs, nTypeGlyphs, ref nFoundGlyphs, ref nGlyphX, ref nGlyphY, ref nGlyphDX, ref nGlyphDY,
            ref nStrengthLeft, ref nStrengthRight, ref nStrengthTop, ref nStrengthBottom);

        if (iRet == AmpLibAPI.ampERR_SUCCESS)
        {
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBufferPrepInfo, System.Runtime.InteropServices.GCHandleType.Pinned);
            PrepInfo = ((AmpLibAPI.ampPrepInfo)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampPrepInfo))));
            handle.Free();

            System.Runtime.InteropServices.GCHandle hGlyph = System.Runtime.InteropServices.GCHandle.Alloc(myBufferVirtualCoord, System.Runtime.InteropServices.GCHandleType.Pinned);
            pVirtualCoord = ((AmpLibAPI.ampQUAD)(System.Runtime.InteropServices.Marshal.PtrToStructure(hGlyph.AddrOfPinnedObject(), typeof(AmpLibAPI.ampQUAD))));
            hGlyph.Free();

            pnFoundGlyphs = nFoundGlyphs;
            pnGlyphX = nGlyphX;
            pnGlyphY = nGlyphY;
            pnGlyphDX = nGlyphDX;
            pnGlyphDY = nGlyphDY;
            pnStrengthLeftOut = nStrengthLeft;
            pnStrengthRightOut = nStrengthRight;
            pnStrengthTopOut = nStrengthTop;
            pnStrengthBottomOut = nStrengthBottom;
        }
        return iRet;
    }

    public static int ampFreeImage(ref IntPtr pWdest)
    {
        int iRet;
        iRet = ampFreeImage_DLL(pWdest);

        return iRet;
    }

    public static int ampGetFileVersion(ref string szName, ref int nMajor1, ref int nMajor2, ref int nMinor1, ref int nMinor2)
    {
        int iRet;
        nMajor1 = 0;
        nMajor2 = 0;
        nMinor1 = 0;
        nMinor2 = 0;
        IntPtr ptrMsg = System.Runtime.InteropServices.Marshal.AllocHGlobal(1000);
        try
        {
            iRet = ampGetFileVersion_DLL(ptrMsg, ref nMajor1, ref nMajor2, ref nMinor1, ref nMinor2);
            szName = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrMsg);

        }
        catch (Exception exc)
        {
            iRet = AMPLIB_WRAPPER_EXCEPTION;
            szName = "";
        }

        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrMsg);
        return iRet;
    }

    public static int ampGetLicenseInfo(ref int ExpDate, ref int licdata)
    {
        int iRet = 0; UInt32 ld = 0; int expD = 0;
        AmpLibAPI.ampLICENSEINFO ldata; ldata.LicData = null;
        ldata.Initialize();
        ldata.ZeroMemory();

        UInt32 bit;
        try
        {
            iRet = ampGetLicenseInfo_DLL(ref expD, ref ldata);
        }
        catch (Exception exc)
        {
            iRet = AMPLIB_WRAPPER_EXCEPTION;
        }
        ExpDate = expD;
        ld = 0;
        bit = 1;
        for (int i = 0; i < ldata.LicData.Length; i++)
        {
            if (ldata.LicData[i] > 0)
            {
                ld = ld + bit;
            }
            bit = bit * 2;
        }
        licdata = unchecked((int)ld);
        return iRet;
    }

    public static int ampTraceEnable(ref int state, ref string mStr)
    {
        int iRet = 0;
        try
        {
            iRet = ampTraceEnable_DLL(state, ref mStr);
        }
        catch (Exception exc)
        {
            iRet = AMPLIB_WRAPPER_EXCEPTION;
        }
        return iRet;
    }

    public static void ampTraceVB(ref string mStr)
    {
        ampTraceVB_DLL(ref mStr);
    }
    
    public static int ampCreateWorkImage(ref IntPtr pWorkImage, ref int MaxWidth, ref int MaxHeight)

    {
        int iRet;
        iRet = ampCreateWorkImage_DLL(ref pWorkImage, MaxWidth, MaxHeight);

        return iRet;
    }

    public static int ampCreateGrayWorkImage(ref IntPtr pWorkImage, ref int MaxWidth, ref int MaxHeight)

    {
        int iRet;
        iRet = ampCreateGrayWorkImage_DLL(ref pWorkImage, MaxWidth, MaxHeight);

        return iRet;
    }

    public static int ampLoadImage(ref IntPtr pWorkImage, ref string FileName, ref string szOpts, ref string szCtype , ref int imgnum)
    {
        int iRet;
        iRet = ampLoadImage_DLL(pWorkImage, ref FileName, ref szOpts, ref szCtype, imgnum);
        return iRet;
    }

    public static int ampLoadImageBuffer(ref IntPtr pWorkImage, string szOpts, string szCtype, int nIndex, ref IntPtr pbyBuffer, int nBufferSize)
    {
        int iRet;
        iRet = ampLoadImageBuffer_DLL(pWorkImage, ref szOpts, ref szCtype, nIndex, pbyBuffer, nBufferSize);
        return iRet;
    }

    public static int ampLoadDIBSectionHandle(ref IntPtr pWorkImage, ref IntPtr HBitmap, int nStyle, int nThreshold)
    {
        int iRet;
        iRet = ampLoadDIBSectionHandle_DLL(pWorkImage, HBitmap, nStyle, nThreshold);
        return iRet;
    }

    public static int ampCountImages(ref string FileName, ref string szOpts, ref string szCtype, ref int nImageCount)
    {
        int iRet;
        iRet = ampCountImages_DLL(ref FileName, ref szOpts, ref szCtype, ref nImageCount);
        return iRet;
    }

    public static int ampFreeAllImages()
    {
        int iRet;
        iRet = ampFreeAllImages_DLL();

        return iRet;
    }

    public static int ampSaveImage(ref IntPtr pWorkImage, ref string szFileName, ref string szOpts, ref string szCtype, ref int KDY)
    {
        int iRet;
        iRet = ampSaveImage_DLL(pWorkImage, szFileName, szOpts, szCtype, KDY);
        return iRet;
    }

    public static int ampSaveImageEx(ref IntPtr pWorkImage, string szFileName, string szOpts, string szCtype, int KDY, int nNoAscii)
    {
        int iRet;
        iRet = ampSaveImageEx_DLL(pWorkImage, ref szFileName, ref szOpts, ref szCtype, KDY, nNoAscii);
        return iRet;
    }

    public static int ampSaveImageBuffer(ref IntPtr pWorkImage, string szOpts, string szCtype, int KDY, IntPtr pbyBuffer, int nBufferSize, ref int nBufferUsed)
    {
        int iRet;
        iRet = ampSaveImageBuffer_DLL(pWorkImage, ref szOpts, ref szCtype, KDY, pbyBuffer, nBufferSize, ref nBufferUsed);
        return iRet;
    }

    public static int ampReadBar(ref IntPtr pWorkImage, ref ampBarArgs pBarArgs, ref IntPtr BarOutAddress, ref IntPtr BufferAddress, ref ampBarPageInfo pPage)
    {
        int iRet;
        iRet = ampReadBar_DLL(pWorkImage, ref pBarArgs, BarOutAddress, BufferAddress, ref pPage);

        return iRet;
    }
    public static int ampGetBarCodeData(ref IntPtr BarOutAddress, ref ampBarPageInfo pPage, ref int Number, ref int state, ref string szAscii, ref AmpLibAPI.ampBarCodeInfo pBarCodeInfo)
    {
        int iRet=0;
        IntPtr ptrMsg = System.Runtime.InteropServices.Marshal.AllocHGlobal(AmpLibAPI.BC_PDF417);
        try
        {
            iRet = ampGetBarCodeData_DLL(BarOutAddress, ref pPage, Number, state, ptrMsg, ref pBarCodeInfo);

        }
        catch (Exception exc)
        {
        }
        szAscii = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrMsg);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrMsg);
        return iRet;
    }

    public static int ampReadBarCode(ref IntPtr pWorkImage, ref ampBarArgs pBarArgs, ref ampBarPageInfo pBarPageInfo,
        ref ampBarCodeInfo pBarCodeInfo, ref int[] pnReturnCodes, ref string[] pstrBarValues)
    {
        int iRet;
        const int BarOutSize = 200;
        int i;
        int NumBars;
        IntPtr BarOutOffset;
        IntPtr DecodeBufferOffset;
        int AsciiOffset;
        IntPtr BarOutAddr;
        IntPtr DecodeBufferAddr;
        String szAscii = "";
        ampBarOut[] barout = new ampBarOut[2];        // When we allocate memory we need to know the size of output struct
        // We don't normally use this structure, so create a dummy array to get it's size
        AsciiOffset = BarOutSize * Strings.Len(barout[0]);

        // Allocate global memory for the bar code result array and the detected bar code area
        BarOutOffset = GlobalAlloc(AmpLibAPI.AmpNeutral, (UIntPtr)(uint)AsciiOffset);
        if (BarOutOffset == IntPtr.Zero) {
      return AmpLibAPI.ampERR_NOMEM;
    }
        DecodeBufferOffset = GlobalAlloc(AmpLibAPI.AmpNeutral, (UIntPtr)(uint)AmpLibAPI.BC_PDF417);
        if (DecodeBufferOffset == IntPtr.Zero) {
      GlobalUnlock(BarOutOffset);
      GlobalFree(BarOutOffset);
      return AmpLibAPI.ampERR_NOMEM;
    }
        DecodeBufferAddr = GlobalLock(DecodeBufferOffset);
        BarOutAddr = GlobalLock(BarOutOffset);

        // Call the barcode read api ampRead
        iRet = ampReadBar(ref pWorkImage, ref pBarArgs, ref BarOutAddr, ref DecodeBufferAddr, ref pBarPageInfo);
        if (iRet != AmpLibAPI.ampERR_SUCCESS) {
      GlobalUnlock(DecodeBufferOffset);
      GlobalUnlock(BarOutOffset);
      GlobalFree(DecodeBufferOffset);
      GlobalFree(BarOutOffset);
      return iRet;
    }
        NumBars = pBarPageInfo.BarsRead;
        if (NumBars == 0) {
      GlobalUnlock(DecodeBufferOffset);
      GlobalUnlock(BarOutOffset);
      GlobalFree(DecodeBufferOffset);
      GlobalFree(BarOutOffset);
      return AmpLibAPI.ampERR_SUCCESS;
    }
        pstrBarValues = new string[NumBars + 1];
        pnReturnCodes = new int[NumBars + 1];

        for (i = 0; i < NumBars; i++) {
      // Only extract the needed data. Details may be retrieved with the ampGetBarCodeData api if desired.
      int barNumber = i + 1;
      int state = 0;
      iRet = ampGetBarCodeData(ref BarOutAddr, ref pBarPageInfo, ref barNumber, ref state, ref szAscii, ref pBarCodeInfo);
      pnReturnCodes[i] = iRet;
      if (iRet != AmpLibAPI.ampERR_SUCCESS) {
        pstrBarValues[i] = "";
      } else {
        pstrBarValues[i] = Strings.Left(szAscii, pBarCodeInfo.TextLen);
      }
    }
        GlobalUnlock(DecodeBufferOffset);
        GlobalUnlock(BarOutOffset);
        GlobalFree(DecodeBufferOffset);
        GlobalFree(BarOutOffset);

        return iRet;
    }

    public static int ampFilterImage(ref IntPtr pWorkImage, ref IntPtr pDestImage, ref string szFilterName, ref string szSubcode, ref int threshold)
    {
        int iRet;

        // WARNING
        // This Advanced command is subject to change at any time. Do not use in production.

        iRet = ampFilterImage_DLL(pWorkImage, pDestImage, ref szFilterName, ref szSubcode, threshold);
        
        return iRet;
    }

    public static int ampConvertImage(ref IntPtr pSrcImage, ref IntPtr pDestImage, ref int nStyle, ref int nMode)
    {
        int iRet;
        iRet = ampConvertImage_DLL(pSrcImage, pDestImage, nStyle, nMode);
        return iRet;
    }

    public static int ampDynamicThreshold(System.IntPtr pSrcImage, System.IntPtr pDestImage, double dblPCS, int nAbsBlackThresh, int nHisto, int nLowPass)
    {
        int iRet;

        iRet = ampDynamicThreshold_DLL(pSrcImage, pDestImage, dblPCS, nAbsBlackThresh, nHisto, nLowPass);
        
        return iRet;
    }

    public static int ampCopyImage(ref IntPtr pWorkImage, ref IntPtr pDestImage)
    {
        int iRet;
        iRet = ampCopyImage_DLL(pWorkImage, pDestImage);
        return iRet;
    }

    public static int ampCreateImageAlias(ref IntPtr pWorkImage, ref IntPtr pDestImage)
    {
        // This function converts the workimage into an alias. It is an undocumented, experimental function.
        int iRet;

        iRet = ampCreateImageAlias_DLL(pWorkImage, ref pDestImage);

        return iRet;
    }

    public static int ampSetImageMetrics(ref System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix, ref int iy)
    {
        int iRet;
        iRet = ampSetImageMetrics_DLL(pWorkImage, dx, dy, ix, iy);
        return iRet;
    }

    public static int ampAnnotateImage(ref System.IntPtr pWorkImage, ref string pszData, ref string pszFont, ref string pszOpts, ref ampRECT annotateROI)
    {
        int iRet;
        iRet = ampAnnotateImage_DLL(pWorkImage, ref pszData, ref pszFont, ref pszOpts, ref annotateROI);
        return iRet;
    }
    
    public static int ampSaveClipboard(ref IntPtr pWorkImage, ref IntPtr hwnd)
    {
        int iRet;
        iRet = ampSaveClipboard_DLL(pWorkImage, hwnd);
        return iRet;
    }

    public static int ampLoadClipboard(ref IntPtr pWorkImage, ref IntPtr hwnd)
    {
        int iRet;
        iRet = ampLoadClipboard_DLL(pWorkImage, hwnd);
        return iRet;
    }

    public static object ampGetImageBlock(ref IntPtr pW, int dx, int dy, int x, int y, IntPtr idata)
    {
        int iRet;
        iRet = ampGetImageBlock_DLL(pW, dx, dy, x, y, idata);

        return iRet;
    }

    public static object ampGrayGetImageBlock(ref IntPtr pW, int dx, int dy, int x, int y, IntPtr idata)
    {
        int iRet;
        iRet = ampGrayGetImageBlock_DLL(pW, dx, dy, x, y, idata);

        return iRet;
    }

    public static int ampGetImageMetrics(ref System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix, ref int iy, ref int pitch, ref int height)
    {
        int iRet;
        iRet = ampGetImageMetrics_DLL(pWorkImage, ref dx, ref dy, ref ix, ref iy, ref pitch, ref height);
        return iRet;
    }

    public static int ampGetImageMetricsEx(ref System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix, ref int iy, ref int pitch, ref int height, ref int gdx, ref int gdy)
    {
        int iRet;
        iRet = ampGetImageMetricsEx_DLL(pWorkImage, ref dx, ref dy, ref ix, ref iy, ref pitch, ref height, ref gdx, ref gdy);
        return iRet;
    }

    public static int ampGetGrayImageMetrics(ref System.IntPtr pWorkImage, ref int dx, ref int dy, ref int ix, ref int iy, ref int pitch, ref int height, ref int bpp)
    {
        int iRet;
        iRet = ampGetGrayImageMetrics_DLL(pWorkImage, ref dx, ref dy, ref ix, ref iy, ref pitch, ref height, ref bpp);
        return iRet;
    }

    public static int ampGetXYImageAddress(ref IntPtr pWorkImage, ref System.IntPtr pdwAddr, ref int X, ref int Y)
    {
        int iRet;
        iRet = ampGetXYImageAddress_DLL(pWorkImage, ref pdwAddr, X, Y);
        return iRet;
    }

    public static int ampGetImageResolution(ref System.IntPtr pWorkImage, ref int Xres, ref int Yres)
    {
        int iRet;
        iRet = ampGetImageResolution_DLL(pWorkImage, ref Xres, ref Yres);
        return iRet;
    }

    public static int ampSetImageResolution(ref System.IntPtr pWorkImage, ref int Xres, ref int Yres)
    {
        int iRet;
        iRet = ampSetImageResolution_DLL(pWorkImage, Xres, Yres);
        return iRet;
    }

    public static object ampGetMessageText(int n, ref string szMsg)
    {
        IntPtr ptrMsg = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        int iRet = 0;
        try
        {
            ampGetMessageText_DLL(n, ptrMsg);

        }
        catch (Exception exc)
        {
            iRet = AMPLIB_WRAPPER_EXCEPTION;
        }
        szMsg = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrMsg);

        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrMsg);
        return iRet;
    }

    public static int ampGrayProcesses(ref IntPtr pWorkImage, ref int grayprocess)
    {
        int iRet;
        iRet = ampGrayProcesses_DLL(pWorkImage, grayprocess);

        return iRet;
    }

    public static int ampGreyImageProcess(ref IntPtr pWorkImage, ref int nStyle)
    {
        int iRet;
        iRet = ampGreyImageProcess_DLL(pWorkImage, nStyle);

        return iRet;
    }

    public static int ampClearImage(ref IntPtr pWorkImage)
    {
        int iRet;
        iRet = ampClearImage_DLL(pWorkImage);

        return iRet;
    }

    public static int ampGrayAdaptiveThreshold(ref IntPtr pWorkImage, ref int nEnhanceDetail)
    {
        int iRet;
        iRet = ampGrayAdaptiveThreshold_DLL(pWorkImage, nEnhanceDetail);

        return iRet;
    }

    public static int ampGrayInterpolate(ref System.IntPtr pWorkImage, ref System.IntPtr pDestImage)
    {
        int iRet;
        iRet = ampGrayInterpolate_DLL(pWorkImage, pDestImage);

        return iRet;
    }

    public static int ampCreateScaledDIB(ref System.IntPtr pWorkImage, ref IntPtr pHandle, ref ampRECT Rectangle)
    {
        int iRet;
        iRet = ampCreateScaledDIB_DLL(pWorkImage, ref pHandle, Rectangle);

        return iRet;
    }

    public static int ampScaleImage(ref System.IntPtr pWorkImage, ref System.IntPtr pDestImage, 
        ref int threshold, ref int x_in, ref int x_out, ref int y_in, ref int y_out)
    {
        int iRet;
        iRet = ampScaleImage_DLL(pWorkImage, pDestImage, threshold, x_in, x_out, y_in, y_out);

        return iRet;
    }

    public static int ampScaleWidthResolution(ref System.IntPtr pSourceWorkImage, ref System.IntPtr pDestImage, 
        int nXResolution, int nYResolution, double dblWidth)
    {
        int iRet;
        iRet = ampScaleWidthResolution_DLL(pSourceWorkImage, pDestImage, nXResolution, nYResolution, dblWidth);

        return iRet;
    }

    public static int ampGrayMirrorImage(ref IntPtr pWorkImage, byte axis)
    {
        int iRet;
        iRet = ampGrayMirrorImage_DLL(pWorkImage, axis);

        return iRet;
    }

    public static int ampInvertImage(ref IntPtr pWorkImage)
    {
        int iRet;
        iRet = ampInvertImage_DLL(pWorkImage);

        return iRet;
    }

    public static int ampCreateColorWorkImage(ref IntPtr pWorkImage, ref int MaxWidth, ref int MaxHeight, ref int NewParam)

    {
        int iRet;

        iRet = ampCreateColorWorkImage_DLL(ref pWorkImage, MaxWidth, MaxHeight, NewParam);

        return iRet;
    }

    public static int ampGetImageAddress(ref IntPtr pWorkImage, ref IntPtr pdwAddr)
    {
        int iRet;
        iRet = ampGetImageAddress_DLL(pWorkImage, ref pdwAddr);

        return iRet;
    }

    public static int ampGrayQuickScaleImage(ref IntPtr pSrcImage, ref IntPtr pDestImage)
    {
        int iRet;
        iRet = ampGrayQuickScaleImage_DLL(pSrcImage, pDestImage);
        return iRet;
    }
    
    public static int ampLoadDIBHandle(ref IntPtr pWorkImage, ref IntPtr HDIB, ref int lStyle, ref int lThreshold)
    {
        int iRet;
        iRet = ampLoadDIBHandle_DLL(pWorkImage, HDIB, lStyle, lThreshold);
        return iRet;
    }

    public static void ampFreeDIBHandle(ref IntPtr HDIB)
    {
        GlobalFree(HDIB);
    }

    public static int ampDeBackEx(IntPtr pWorkImage, IntPtr pDestImage, int threshold, int subcode, ref int pnRemoved)
    {
        int iRet;

        iRet = ampDeBackEx_DLL(pWorkImage, pDestImage, threshold, subcode, ref pnRemoved);

        return iRet;
    }

    public static int ampGrayImageFrameEx(IntPtr pWorkImage, IntPtr pDestImage, int minDx, int minDy)
    {
        int iRet;
        iRet = ampGrayImageFrameEx_DLL(pWorkImage, pDestImage, minDx, minDy);
        return iRet;
    }

    public static int ampAssembleMICR(string szAuxOnUs, string szEPC, string szRoute, string szOnUs, string szAmount, string szTranslation, ref string szOutputMICR)
    {
        int iRet;
        IntPtr ptrMicr = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        iRet = ampAssembleMICR_DLL(ref szAuxOnUs, ref szEPC, ref szRoute, ref szOnUs, ref szAmount, ref szTranslation, ptrMicr);
        szOutputMICR = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrMicr);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrMicr);
        return iRet;
    }

    public static int ampFormatMICRFields(string szSource, int nFilter, string szTranslate, ref string szOutput, 
        ref string szAuxOnUs, ref string szEPC, ref string szRoute, ref string szOnUs, ref string szAmount)
    {
        int iRet;
        IntPtr ptrOne = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr ptrTwo = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr ptrThree = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr ptrFour = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr ptrFive = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr ptrSix = System.Runtime.InteropServices.Marshal.AllocHGlobal(304);
        IntPtr nullPtr = (IntPtr) 0;

        if (szTranslate.Length == 0) {
          iRet = ampFormatMICRFields_DLL(ref szSource, nFilter, nullPtr, ptrOne, ptrTwo, ptrThree, ptrFour, ptrFive, ptrSix);
        } else {
          iRet = ampFormatMICRFields_DLL(ref szSource, nFilter, ref szTranslate, ptrOne, ptrTwo, ptrThree, ptrFour, ptrFive, ptrSix);
        }

        szOutput = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrOne);
        szAuxOnUs = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrTwo);
        szEPC = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrThree);
        szRoute = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrFour);
        szOnUs = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrFive);
        szAmount = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ptrSix);

        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrOne);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrTwo);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrThree);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrFour);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrFive);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrSix);
        return iRet;
    }

    public static int ampRotateImage(IntPtr pWorkImage, IntPtr pDestImage, int Angle)
    {
        int iRet;
        iRet = ampRotateImage_DLL(pWorkImage, pDestImage, Angle);
        return iRet;
    }

    public static int ampFieldVerify(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, 
        ref ampFIELDCONFIDENCE pConfidenceMinInput, ref ampFIELDCONFIDENCE pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence)
    {
        int iRet, memsize;

        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pConfidenceMinOutput);
        IntPtr ptrConfidenceMinOutput = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer;
        myBuffer = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pConfidenceMinOutput, ptrConfidenceMinOutput, false);
        System.Runtime.InteropServices.Marshal.Copy(ptrConfidenceMinOutput, myBuffer, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrConfidenceMinOutput);

        iRet = ampFieldVerify_DLL(pWorkImage, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo, ref pConfidenceMinInput, myBuffer,
            ref engineLevel, ref minTotalConfidence);

        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
        pConfidenceMinOutput = ((AmpLibAPI.ampFIELDCONFIDENCE)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampFIELDCONFIDENCE))));
        handle.Free();

        return iRet;
    }

    public static int ampFieldVerifyIrd(IntPtr pWorkImage, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo, 
        ref ampFIELDCONFIDENCE pConfidenceMinInput, ref ampFIELDCONFIDENCE pConfidenceMinOutput, ref int engineLevel, ref int minTotalConfidence)
    {
        int iRet, memsize;

        memsize = System.Runtime.InteropServices.Marshal.SizeOf(pConfidenceMinOutput);
        IntPtr ptrConfidenceMinOutput = System.Runtime.InteropServices.Marshal.AllocHGlobal(memsize);
        byte[] myBuffer;
        myBuffer = new byte[memsize - 1 + 1];
        System.Runtime.InteropServices.Marshal.StructureToPtr(pConfidenceMinOutput, ptrConfidenceMinOutput, false);
        System.Runtime.InteropServices.Marshal.Copy(ptrConfidenceMinOutput, myBuffer, 0, memsize);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrConfidenceMinOutput);

        iRet = ampFieldVerifyIrd_DLL(pWorkImage, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo, ref pConfidenceMinInput, myBuffer,
            ref engineLevel, ref minTotalConfidence);

        System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(myBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
        pConfidenceMinOutput = ((AmpLibAPI.ampFIELDCONFIDENCE)(System.Runtime.InteropServices.Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(AmpLibAPI.ampFIELDCONFIDENCE))));
        handle.Free();

        return iRet;
    }

    public static int ampVoteMICRRepair(IntPtr pwSource, IntPtr pwDest, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo)
    {
        return ampVoteMicrRepair_DLL(pwSource, pwDest, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo);
    }
    
    public static int ampVoteMICRRetry(IntPtr pwSource, IntPtr pwDest, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo)
    {
        return ampVoteMicrRetry_DLL(pwSource, pwDest, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo);
    }

    public static int ampVoteIrdRepair(IntPtr pwSource, IntPtr pwDest, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo)
    {
        return ampVoteIrdRepair_DLL(pwSource, pwDest, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo);
    }
    
    public static int ampVoteIrdRetry(IntPtr pwSource, IntPtr pwDest, ref ampMICRINFO pMicrPInfo, ref ampMICRINFO pMicrPHInfo, ref ampMICRINFO pMicrPRInfo)
    {
        return ampVoteIrdRetry_DLL(pwSource, pwDest, ref pMicrPInfo, ref pMicrPHInfo, ref pMicrPRInfo);
    }

    public static int ampReadMicrRemit(IntPtr pWorkImage, ref ampMICRINFO pampMI, ref ampCARINFO pCarInfo, ref int pXRoi, ref int pYRoi, ref int pDXRoi, ref int pDYRoi)
    {
        return  ampReadMicrRemit_DLL(pWorkImage, ref pampMI, ref pCarInfo, ref pXRoi, ref pYRoi, ref pDXRoi, ref pDYRoi);
    }

    public static int ampReadMicrRemitEx(IntPtr pWorkImage, ref ampMICRINFO pampMI, ref ampCARINFO pCarInfo, int nRetry, ref int pXRoi, ref int pYRoi, ref int pDXRoi, ref int pDYRoi)
    {
        return ampReadMicrRemitEx_DLL(pWorkImage, ref pampMI, ref pCarInfo, nRetry, ref pXRoi, ref pYRoi, ref pDXRoi, ref pDYRoi);
    }

    public static int ampReadMicrAutoRedact(IntPtr pWorkImage, ref ampMICRINFO pampMI, ref ampREDACTINFO pRedactInfo, int nStyle, ref int nRedactCount)
    {
        return ampReadMicrAutoRedact_DLL(pWorkImage, ref pampMI, ref pRedactInfo, nStyle, ref nRedactCount);
    }
 
    public static int ampForceToChangePoint(IntPtr pWorkImage)
    {
        return ampForceToChangePoint_DLL(pWorkImage);
    }

    public static int ampSecurityEnableAppsFile(string fileName, int ProdNum, string UserDefName, uint dwP1, uint dwP2)
    {
        // New for version 5.6 - Use the file passed here rather than the one on the default path.
        return ampSecurityEnableAppsFile_DLL(ref fileName, ProdNum, ref UserDefName, dwP1, dwP2);
    }

    public static int ampSecurityEnableAppsFileWc(string foldername, int ProdNum, string UserDefName, uint dwP1, uint dwP2)
    {
        // New for version 5.6
        return ampSecurityEnableAppsFileWc_DLL(foldername, ProdNum, ref UserDefName, dwP1, dwP2);
    }

    public static int ampThresholdImage(IntPtr pWorkImage, IntPtr pDestImage, int nDestRes, double dblInchesWidth, 
        double dblInchesHeight, int nType)
    {
        return ampThresholdImage_DLL(pWorkImage, pDestImage, nDestRes, dblInchesWidth, dblInchesHeight, nType);
    }

    public static int ampParseMicr(ref ampMICRINFO pInput, ref ampMICRINFO pOutput)
    {
        return ampParseMicr_DLL(ref pInput, ref pOutput);
    }
    
    public static int ampCheckDLLThreadAttach()
    {
        return ampCheckDLLThreadAttach_DLL();
    }

    public static int ampDetectCoupon(IntPtr pFrontImage, IntPtr pBackImage, int nForceResolution, int nFieldsCount, ref int pnDetected,
        ref int pnRotated180, ref int pnSide, int nFieldType1, int dwSymbologyMask1, int bChecksum1, int nMinLength1,
        int nMaxLength1, int nFieldType2, int dwSymbologyMask2, int bCheckSum2, int nMinLength2, int nMaxLength2,
        ref int pnLengthField1, ref int pnLengthField2, ref byte[] pbyFieldResults1, ref byte[] pbyFieldResults2,
        ref int pnDx1, ref int pnDy1, ref int pnX1, ref int pnY1, ref int pnDx2, ref int pnDy2, ref int pnX2, ref int pnY2)
    {
        int iRet = 0;
        int nBufferSize = 0;
        int nLengthField1 = 0, nLengthField2 = 0;
        IntPtr pTempResults1 = System.Runtime.InteropServices.Marshal.AllocHGlobal(200);
        IntPtr pTempResults2 = System.Runtime.InteropServices.Marshal.AllocHGlobal(200);

        iRet = ampDetectCoupon_DLL(pFrontImage, pBackImage, nForceResolution, nFieldsCount, ref pnDetected, 
            ref pnRotated180, ref pnSide, nFieldType1, dwSymbologyMask1, bChecksum1, nMinLength1, nMaxLength1, 
            nFieldType2, dwSymbologyMask2, bCheckSum2, nMinLength2, nMaxLength2, ref pnLengthField1, ref pnLengthField2,
            pTempResults1, pTempResults2, ref pnDx1, ref pnDy1, ref pnX1, ref pnY1, ref pnDx2, ref pnDy2, ref pnX2, ref pnY2);
        nBufferSize = 200;
        nLengthField1 = pnLengthField1;
        if (nLengthField1 > nBufferSize) {
            nLengthField1 = nBufferSize;
        }
        System.Runtime.InteropServices.Marshal.Copy(pTempResults1, pbyFieldResults1, 0, nLengthField1);
        nLengthField2 = pnLengthField2;
        if (nLengthField2 > nBufferSize) {
            nLengthField2 = nBufferSize;
        }
        System.Runtime.InteropServices.Marshal.Copy(pTempResults2, pbyFieldResults2, 0, nLengthField2);

        System.Runtime.InteropServices.Marshal.FreeHGlobal(pTempResults1);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(pTempResults2);

        return iRet;
    }

    public static int ampGetRunsInfo(ref IntPtr pW, ref AmpLibAPI.ampRUNSINFO @params)
    {
        return ampGetRunsInfo_DLL(pW, ref @params);
    }

    public static int ampCheckImageQuality(IntPtr pWorkImage, ref AmpLibAPI.ampQUALITYINFO pQInfo)
    {
        // memory allocated here must be freed after
        IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(pQInfo));
        System.Runtime.InteropServices.Marshal.StructureToPtr(pQInfo, ptr, false);
        int iRet = ampCheckImageQuality_DLL(pWorkImage, ptr);
        pQInfo = ((AmpLibAPI.ampQUALITYINFO)(System.Runtime.InteropServices.Marshal.PtrToStructure(ptr,
            typeof(AmpLibAPI.ampQUALITYINFO))));
        System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
        ptr = System.IntPtr.Zero;
        return iRet;
    }

    #endregion
}
}
