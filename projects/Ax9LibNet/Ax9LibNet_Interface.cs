/*
 * Declares the contract for a file-processing library and the integer codes that go with it;
 * nothing here has a body, so these types only fix names, signatures and numeric values that
 * callers and implementations must agree on. IX9LibClassicCpp is exposed to COM as a dual
 * interface: its properties carry settings such as directories, file names, routing and date
 * strings and limits, and every one of its methods returns an int. IX9qLib extends IX9Lib with
 * quality-check settings whose methods return X9Result instead. The enums name the integers passed
 * through these signatures, and several give two names to one value.
 */
using System;
using System.Runtime.InteropServices;

namespace MelsaRia.X9Lib {
    /// <summary>
    /// The fixed GUID is this interface's COM identity, and COM clients bind to slots in
    /// declaration order, so changing the GUID, or adding, removing or reordering members below,
    /// breaks callers built against the current layout.
    /// </summary>
    [Guid("FE88AF1F-87A5-4167-99AE-5A59D36A0B16")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IX9LibClassicCpp {
        /// <summary>
        /// Each property becomes a separate get and put accessor on the COM interface, and each
        /// accessor takes its own slot in the order listed, ahead of the methods.
        /// </summary>
        string WorkingDirectory { get; set; }
        int VersionSourceRecord61 { get; set; }
        int VersionDestRecord61 { get; set; }
        string AccountNumber { get; set; }
        string DestinationFile { get; set; }
        string PickFile { get; set; }
        string ReportFile { get; set; }
        int RepairThreshold { get; set; }
        int RepairImages { get; set; }
        int MaxImageSize { get; set; }
        int MaxBundleItems { get; set; }
        string AuxillaryFile { get; set; }
        string CashLetterID { get; set; }
        string Test { get; set; }
        string CreatorDate { get; set; }
        string CreatorRouting { get; set; }
        string SequenceNumber { get; set; }
        string DestinationRouting { get; set; }
        string LogFile { get; set; }
        int FederalFormat { get; set; }
        string AnalysisFile { get; set; }
        int ProgressStatus { get; set; }
        int EnableLogging { get; set; }
        string SourcePickFile { get; set; }
        /// <summary>
        /// Without PreserveSig, each int-returning method is exposed to COM as an HRESULT call with
        /// the int moved to a trailing [out, retval] parameter, so a failing HRESULT surfaces as an
        /// exception rather than as the int.
        /// </summary>
        int WriteReturn(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence);
        int WriteReturnItem(string fileName, string creatorRouting, string creatorDate, string returnCode, int cashLetter, int bundle, int item, string sequence);
        int ConvertFromCsv(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder);
        int ConvertToCsvSit(string fileName);
        int ListCopy(string fileName, string auxFileName);
        int ItemCopy(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int ListDelete(string fileName, string auxFileName);
        int ItemDelete(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int Split(string fileName);
        int SplitCashLetter(string fileName);
        int AppendCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int PrependCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int Append937(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int Prepend937(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        int TestBalance(string fileName);
        int Balance(string fileName);
        /// <summary>
        /// Out string parameters are marshalled to COM as BSTRs by default: the callee allocates
        /// the string and the interop layer frees it after copying it into a managed string.
        /// </summary>
        int GetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, out string data);
        int SetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, string data);
        int SelectList937(string fileName, string auxFileName);
        int SelectItem937(string fileName, int cashLetter, int bundle, int item);
        int SelectItemCsv(string fileName, int cashLetter, int bundle, int item);
        int SelectListCsv(string fileName, string auxFileName);
        int Sort(string fileName, int fileSetIndex);
        int Merge(string fileName);
        int TestDup(string fileName, string histName, out string data);
        int TestAddDup(string fileName, string histName, out string data);
        int Template(string outFile, string destinationRouting, string creatorRouting, int cashLetter, int bundle, int item, int record, int field, string data, int fileSetIndex);
        int GetFileType(string fileName, out int encodg, out int byteOrder, out int tifByteOrder);
        int CutterSort(string fileName, int nUp);
        /// <summary>
        /// The version comes back both as a string and as four separate ints, so callers can
        /// compare the parts numerically without parsing the string.
        /// </summary>
        int GetVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2);
        int ConvertToNsfSit(string fileName);
        /// <summary>
        /// Unlike the int arguments used elsewhere, this bool is marshalled to COM as a
        /// VARIANT_BOOL by default, a two-byte value in which true is -1.
        /// </summary>
        int ConvertFromNsf(string fileName, string destinationRouting, string creatorRouting, string sequence, bool fed, int srcEncoding, int srcByteOrder);
        int SetAllFields(string fileName, int record, int field, string data);
        int FindPick(string fileName, string auxFileName, int record, int field, int occurrence);
        int WriteReturnFindList(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, int record, int field, int occurrence);
        int ConvertToCsvBlob(string fileName);
        int ConvertToNsfBlob(string fileName);
        int ConvertFrom937(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit);
        int ConvertTo180(string fileName, int nonABAtoCredit);
        int TestPrintReady(string fileName, out string textResult, out int length);
        int TestExchangeReady(string fileName, out string textResult, out int length);
        int Verify937ToNsfBlob(string fileName, int IRDMode, int processes);
        int MergeCashLetters(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit);
        int MergeBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit);
        int LimitBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit);
        int MergeFiles(string fileName, int srcEncoding, int srcByteOrder, int convertImages, int nonABAtoCredit);
        int ConvertFrom937Ex(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit, string putData, out string outputData, out int outputDataLength);
        int GetMessage(int rcVal, out string strMessage);
        int GetLicense(out string strExpDate, out int X937, out int speed3, out int speed4, out int speed5);
        /// <summary>
        /// hWnd is an IntPtr, so the handle stays pointer-sized in both 32-bit and 64-bit
        /// processes.
        /// </summary>
        int StartProgressDialog(IntPtr hWnd, int hst, string strTitle);
        /// <summary>
        /// PreserveSig keeps the int as the literal native return value, so it gets no HRESULT
        /// translation: a nonzero result comes back as a number and never raises an exception,
        /// unlike the other methods here.
        /// </summary>
        [PreserveSig] int StopProgressDialog();
        int SortBoFD(string fileName, int fileSetIndex, string auxFileName);
        /// <summary>
        /// The license bits are a uint, so a set top bit reads as a large positive number rather
        /// than a negative one.
        /// </summary>
        int GetLicenseEx(out string strExpDate, out int X9TQ, out int AmpLib, out uint pAmpLicenseBits, out int pSpare1, out int pSpare2);
        int CreateNotCorrectableList(string fileName);
        int GetCOMVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2);
        int GetAmpLibVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2);
        int CreateNotCorrectableListEx(string fileName, int nType);
        int ConvertToSOP(string fileName);
        int TestDebug(string fileName, out string textResult, out int length);
        int SecurityEnableAppsFile(string fileName, int product, string userDefName, ulong p1, ulong p2);
        int ConvertFromMal(string fileName);
        int ConvertToMal(string fileName);
        int WriteReturnAll(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, string data, int occurrence);
        int SetEndorseDimensions(double dblEndorseTextBoxWidth, double dblEndorseTextBoxHeight, double dblEndorseRightOffset, double dblEndorseBottomOffset);
        int SetEndorseOptions(int nEndorseType, string EndorseFont, string EndorseDrawgOptions);
        int Endorse937(string fileName, string BankRouting, string BankName, string DepositorAccountNumber, string DepositorName);
        int ConvertToUCD(string fileName);
        int SortDetectDups(string fileName, int disableAmount, int startItem, out int pnDuplicateCount);
        int SortMicrFields(string fileName, int routeSortOrder, int accountSortOrder, int checkSortOrder, int amountSortOrder, int specialSortOrder, string putData);
        int GetHeaderInFile(string fileName, out string immedDestRouting, out string immedOrigRouting, out string immedDestName, out string immedOrigName, out string fileCreationDate, out string fileCreationTime, out string fileIDModifier);
        /// <summary>
        /// nAmount is an Int64, so a total above Int32.MaxValue (2,147,483,647) still fits without
        /// overflow.
        /// </summary>
        int GetItemsInFile(string fileName, out int nItems, out int nCashLetters, out int nRecords, out Int64 nAmount);
        int GroupAccount(string fileName, int fileSetIndex, string auxFileName);
        int SortPayor(string fileName, int fileSetIndex, string auxFileName);
        int StartProgressDialogEx(IntPtr hWnd, int hst, string strTitle);
        /// <summary>
        /// Like StopProgressDialog, this returns its raw int untouched by HRESULT-to-exception
        /// translation.
        /// </summary>
        [PreserveSig] int StopProgressDialogEx();
        int UpdateProgressDialog(IntPtr hWnd, int hst, int nTotalItems, int nCurrentItem, int nTotalStages, int nCurrentStage, string strStageDescription);
        int EnableTrace(string traceFile, int traceEnableFlag);
        int OutputTraceMessage(string traceMessage);
        int ConvertFromUCD(string fileName);
        int ParseAccount(string formatData, string auxOnUsField, string onUsField, out string outAuxOnUs, out string outOnUs, out string outAccount, out string outNotAccount, out int accountType);
        int GetLicenseAvailability(int productCode, out int infoType, out string info);
        int GetLicenseInfo(out string expirationDate, out uint ax9LicenseBits);
    }

    /// <summary>
    /// An implementer must also provide every IX9Lib member. These setters return X9Result rather
    /// than a bare int, so callers can compare against named codes. The interface carries no Guid
    /// or InterfaceType attribute of its own.
    /// </summary>
    public interface IX9qLib : IX9Lib {
        int MinMicrConfidence { get; set; }
        bool DepositSlipAsPCSize { get; set; }
        bool EnableTestAllItems { get; set; }
        bool EnableTestMicrUpsideDown { get; set; }
        bool EnableIRDMicrMatch { get; set; }
        int ConvertOptions { get; set; }
        int NotOriginallyPaperThreshold { get; set; }
        /// <summary>
        /// Minimum and maximum values are passed separately for front and back. The interface
        /// enforces no ordering between them, so any check that a minimum does not exceed its
        /// maximum belongs to the implementation.
        /// </summary>
        X9Result SetQACompressionSizeParams(Int32 nFrontCompressedMinSize, Int32 nFrontCompressedMaxSize, Int32 nBackCompressedMinSize, Int32 nBackCompressedMaxSize);
        X9Result SetQAConfidenceParams(Double dblConfMinAuxOnUs, Double dblConfMinRoute, Double dblConfMinOnUs, Double dblConfMinAmount);
        X9Result SetQADarknessParams(Double dblDarkMinFront, Double dblDarkMaxFront, Double dblDarkMinBack, Double dblDarkMaxBack);
        X9Result SetQADimensionParams(Double dblMinWidth, Double dblMinHeight, Double dblMaxWidth, Double dblMaxHeight, Double dblMaxHeightDelta, Double dblMaxWidthDelta);
        X9Result SetQAPCDimensionParams(Double dblMinWidth, Double dblMinHeight, Double dblMaxWidth, Double dblMaxHeight);
        X9Result SetQACornerParams(Double dblUpperLeftFront, Double dblLowerLeftFront, Double dblUpperRightFront, Double dblLowerRightFront, Double dblUpperLeftBack, Double dblLowerLeftBack, Double dblUpperRightBack, Double dblLowerRightBack);
        X9Result SetQASkewParams(Double dblFrontSkew, Double dblBackSkew);
        X9Result SetQASpotParams(Int32 nFrontSpotSizeWidth, Int32 nFrontSpotSizeHeight, Int32 nFrontSpotsPerInch, Int32 nBackSpotSizeWidth, Int32 nBackSpotSizeHeight, Int32 nBackSpotsPerInch);
        X9Result SetQATypeParams(Int32 nByteOrder, Int32 nEncoding);
        X9Result TIFFCorrect(string SourceFile, string DestFile, Int32 nPage);
        /// <summary>
        /// Besides the X9Result status, results come back through three out parameters: a pick
        /// count, a text result and that text's length.
        /// </summary>
        X9Result TestExchangeReadyEx(string fileName, Int32 nStyle, Int32 nUsageMask, Int32 nQAUsageMask, out Int32 pnPickCount, out string textResult, out Int32 lengthResult);
        X9Result TIFFImageCorrect(string SourceFile, string DestFile, Int32 nPage);
    }
    
    #region Enum and structs

    /// <summary>
    /// The callback receives a total count, a current count and a description, and its return value
    /// is an X9ProgressStatus; only 0 and 0x10 have names in that enum.
    /// </summary>
    public delegate X9ProgressStatus X9ProgressDelegate(
        int totalItems, int currentItems, string description
    );

    /// <summary>
    /// Amplify is assigned from AmpLib, so both are 101 and compare equal. The values are sparse
    /// (101, 103, 104, 105, 107, 108), so casting an arbitrary int can yield a value with no name.
    /// </summary>
    public enum LicProductCode {
        AmpLib = 101,
        AmpLibOEM = 103,
        Amplify = AmpLib,
        Ax9Lib = 104,
        LicenseServer = 107,
        XipPrint = 105,
        AmpSql = 108,
    }

    /// <summary>
    /// A value type holding five strings: a default instance has every field null, and assigning it
    /// copies all five references at once.
    /// </summary>
    public struct MicrFields {
        public String Routing;

        public String Amount;

        public String OnUs;

        public String AuxOnUs;

        public String Epc;
    }

    /// <summary>
    /// A default instance has all four ints at 0. The members match MicrFields except that there is
    /// no Epc entry.
    /// </summary>
    public struct MicrFieldsConfidence {
        public int Routing;
        public int Amount;
        public int OnUs;
        public int AuxOnUs;
    }

    /// <summary>
    /// Unknown and NotSpecified share 0, which is also default(X9ByteOrder), so an unset value
    /// reads as either name, and a switch can list only one of them.
    /// </summary>
    public enum X9ByteOrder {
        Unknown = 0,
        NotSpecified = 0,
        Intel = 1,
        Motorola = 2
    }

    /// <summary>
    /// Same layout as X9ByteOrder: 0 has two names and is the default, and 1 and 2 are the only
    /// other named values.
    /// </summary>
    public enum X9CharType {
        Unknown = 0,
        NotSpecified = 0,
        Ebcdic = 1,
        Ascii = 2
    }

    public enum X9CorrectType {
        /// <summary>Default, corrects only V1.00 to V1.81</summary>
        Only100To181 = 0,
        TiffTags = 1,
        Image = 2
    }

    /// <summary>
    /// Members are numbered 0 through 6 without gaps, so default(X9EndorseType) is DepositorPayee.
    /// </summary>
    public enum X9EndorseType {
        DepositorPayee = 0,
        BankTransit = 1,
        BankOfFirstDeposit = 2,
        HorizontalBox = 3,
        VerticalBox = 4,
        Credit = 5,
        Canadian = 6
    }

    /// <summary>
    /// Stop is 0x10 (16), not 1, so a test that compares a status against 1 never matches it.
    /// </summary>
    public enum X9ProgressStatus {
        Go = 0,
        Stop = 0x10
    }

    /// <summary>
    /// The values are sparse (0, 1, 4, 5, 10, 14), so a default instance is Unknown and casting
    /// other ints gives unnamed values.
    /// </summary>
    public enum X9Record68Format {
        Unknown = 0,
        Default937 = 1,
        Default180 = 4,
        WellsFargo = 5,
        Format10 = 10,
        Format14 = 14
    }

    /// <summary>
    /// Being internal, this enum is visible only inside its assembly and is not part of the public
    /// or COM surface. The numbers 5, 7 and 13 each carry two names, so ToString on those values
    /// may return either one. MalMICR at -1 is the only negative value.
    /// </summary>
    internal enum X9RecordFormat {
        Unknown = 0,
        MalMICR = -1,
        AmpVersion1 = 1,
        AmpVersion2 = 2,
        AmpVersion3 = 3,
        AmpVersion4 = 4,
        WellsFargo936 = 5,
        AmpVersion5 = 5,
        WellsFargo937 = 6,
        AmpVersion2b = 7,
        Wachovia = 7,
        SVPCO = 8,
        FRB = 9,
        BofA = 10,
        RDM = 11,
        Zion = 12,
        AmpVersion4b = 13,
        Fiserv = 13,
        JPMCARC = 14,
        UCD = 15,
        ECP = 16,
        WachoviaRICL = 17,
        Credit25 = 18,
        WellsFargo936Bundle = 25,
        WellsFargo937Bundle = 26,
        WacoviaBundle = 27,
        RegionsBundle = 33,
        Credit25Bundle = 38,
        WellsFargoCashLetter = 45,
        WacoviaCashLetter = 47,
        BofACashLetter = 50,
        Credit25CashLetter = 58,
        EasternWausau = 82,
        Canadian = 101,
        NFCU = 102
    }

    /// <summary>
    /// Values fall into bands: 0 for success, 1 to 179 for the low codes, the 4000s for wrapper
    /// errors and the 5000s for tool errors. Members without an initializer take the previous value
    /// plus one: VersonError 70, LicenseFailed 104, WrongLicenseFile 117, ClickCountExhausted 129,
    /// NoImageRecord through InvalidCharsInSourceFileOrBarcode 132–136, RecordsNotBalanced 138,
    /// TooManyItemsForLicense 159, PageFileExceeded 160, InvalidArgCreatorRouting through
    /// InvalidArgBankName 171–178, so inserting a member shifts them. Names sharing a number (1,
    /// 32, 64, 70, 87, 89, 169, 170, 4002) cannot all appear in one switch, and ToString may return
    /// either.
    /// </summary>
    public enum X9Result {
        // Success
        Success = 0,
        // General Error
        Error = 1,
        // Not implemented
        NotImplemented = 4001,
        // Random failure in Ax9Lib.Net
        [System.Obsolete("Use NetInternalError instead")] ExceptionError = 4002,
        // Random failure in Ax9Lib.Net
        NetInternalError = 4002,
        // Input data parameter too long
        InputDataTooLong = 4003,
        // Return reason parameter too long
        ReturnReasonTooLong = 4004,
        // Failed to find Ax9Lib.dll
        MissingAx9LibDLL = 4005,
        // Invalid return reason
        ReturnReasonInvalid = 4006,
        // MICR fields not set
        MicrFieldsNotSet = 4007,
        // Working dir not set
        WorkingDirectoryNotSet = 4020,
        // Aux file not set
        AuxillaryFileNotSet = 4021,
        // Should use the source file 61 over the destination file 61 when the source do not match
        UseSource61InsteadOfDest61 = 4022,
        // Should use the source file 68 over the destination file 68 when the source do not match
        UseSource68InsteadOfDest68 = 4023,
        // File IO error
        NetFileAccessError = 4092,

        // Error from Ax9Lib.exe
        ToolsGeneralError = 5000,
        // Error from Ax9Lib.exe
        ToolsErrorWithCommandLine = 5001,
        // Error from Ax9Lib.exe
        ToolsInternalError = 5002,
        // Error from Ax9Lib.exe
        ToolsErrorWithIniFile = 5003,
        // Error from Ax9Lib.exe
        ToolsUnknownCommand = 5005,

        // -- The following are the integer codes from Inet.h --

        /// <summary>X9_NO_MEMORY</summary>
        NoMemory = 1,
        /// <summary>X9_NO_IMAGE</summary>
        NoImage = 3,
        /// <summary>X9_ALREADY_IN_USE</summary>
        AlreadyInUse = 4,
        /// <summary>X9_NOT_PRIMARY_IMAGE</summary>
        NotPrimaryImage = 6,
        /// <summary>X9_TOO_MANY_TASKS</summary>
        TooManyTasks = 10,
        /// <summary>X9_INTERNAL_ERROR</summary>
        InternalError = 11,
        /// <summary>X9_IMAGE_BOUNDS_EXCEEDED</summary>
        ImageBoundsExceeded = 12,
        /// <summary>X9_IMG_METRICS_ERROR</summary>
        ImageMetricsError = 13,
        /// <summary>X9_WINAPI_ERROR</summary>
        WinAPIError = 14,
        /// <summary>X9_BAD_HANDLE</summary>
        BadHandle = 15,
        /// <summary>X9_USER_INTERRUPT_OR_TIMEOUT</summary>
        UserInterruptOrTimeout = 16,
        /// <summary>X9_TEMPLATE applied to ampLib</summary>
        AmpLibCallError = 19,
        /// <summary>X9_NO_SIZE</summary>
        NoSize = 20,
        /// <summary>X9_NO_XOPERATIONS_ALLOWED</summary>
        NoXOperationsAllowed = 21,
        /// <summary>X9_INCOMPATIBLE_IMG_SIZES</summary>
        IncompatibleImageSizes = 22,
        /// <summary>X9_BAD_FILE_NAME</summary>
        BadFileName = 23,
        /// <summary>X9_IO_ERROR</summary>
        IOError = 24,
        /// <summary>X9_NO_TRACE_FILE</summary>
        NoTraceFile = 25,
        /// <summary>X9_COMPRESSION</summary>
        InvalidCompressionType = 26,
        /// <summary>X9_TIFF_INTERNAL</summary>
        IternalTiffError = 27,
        /// <summary>X9_TIFF_TAG_MISSING</summary>
        TiffTagMissing = 28,
        /// <summary>X9_IMAGE_ORGANIZATION_ERROR</summary>
        ImageOrganizationError = 29,
        /// <summary>X9_BOARD_NOT_ENABLED</summary>
        BoardNotEnabled = 30,
        /// <summary>X9_TIFF_OPEN_ERROR</summary>
        TiffOpenError = 31,
        /// <summary>X9_IMAGE_NOT_FOUND</summary>
        ImageNotFound = 32,
        /// <summary>X9_IMAGE_NOT_FOUND</summary>
        TiffImageNotFound = 32,
        /// <summary>X9_TIFF_DIR_ERROR</summary>
        TiffDirError = 33,
        /// <summary>X9_BAD_KDY</summary>
        BadOrMissingKDY = 34,
        /// <summary>X9_ASSERTION_ERROR</summary>
        AssertionError = 35,
        /// <summary>X9_NO_REGION_SELECTED</summary>
        NoRegionSelected = 36,
        /// <summary>X9_BAD_IMAGE_MODE</summary>
        BadImageMode = 37,
        /// <summary>X9_INVALID_RESOLUTION</summary>
        InvalidResolution = 40,
        /// <summary>X9_INVALID_PAGE_SIZE</summary>
        InvalidPageSize = 41,
        /// <summary>X9_INVALID_OPERATION</summary>
        InvalidOperation = 42,
        /// <summary>X9_INVALID_MODE</summary>
        InvalidMode = 43,
        /// <summary>X9_INVALID_SCALE_RATIO</summary>
        InvalidScaleRatio = 46,
        /// <summary>X9_INVALID_ARGUMENT</summary>
        InvalidArgument = 47,
        /// <summary>X9_ERROR_CREATING_FILE</summary>
        ErrorCreatingFile = 48,
        /// <summary>X9_INVALID_SCANNER_MARGINS</summary>
        InvalidScannerMargins = 49,
        /// <summary>X9_NO_FILE_SPECIFICATION</summary>
        NoFileSpecification = 51,
        /// <summary>X9_NO_INDEX</summary>
        NoIndex = 52,
        /// <summary>X9_HUGE_ITEM_NOT_SUPPORTED</summary>
        HugeItemNotSupported = 53,
        /// <summary>X9_EMPTY_CLIPBOARD</summary>
        EmptyClipboard = 54,
        /// <summary>X9_GENERAL_ERROR</summary>
        GeneralError = 55,
        /// <summary>X9_DOWNLOAD_FAILURE</summary>
        DownloadFailure = 56,
        /// <summary>X9_PRINTER_FAILURE</summary>
        PrinterFailure = 60,
        /// <summary>X9_TIFF_BAD_TAG</summary>
        TiffBadTag = 62,
        /// <summary>X9_TIFF_INVALID_FILE_HDR</summary>
        TiffInvalidFileHeader = 64,
        /// <summary>X9_TIFF_INVALID_FILE_HDR</summary>
        InvalidFileHeader = 64,
        /// <summary>X9_PRINT_TO_SCALE_ERROR</summary>
        PrintToScaleError = 65,
        /// <summary>X9_SAME_SOURCE_AND_DEST_IMAGES</summary>
        SameSourceAndDestImages = 66,
        /// <summary>X9_TIME_OUT_ERROR</summary>
        TimeOutError = 67,
        /// <summary>X9_CALLBACK_ERROR</summary>
        CallbackError = 68,
        /// <summary>X9_APPLICATION_IN_LOCKOUT</summary>
        ApplicationLockOutError = 69,
        /// <summary>use VersionError</summary>
        [System.Obsolete("VersonError was renamed to VersionError")]
        VersonError,
        /// <summary>X9_INVALID_VERSION</summary>
        VersionError = 70,
        /// <summary>X9_INVALID_FILE_TYPE</summary>
        InvalidFileType = 71,
        /// <summary>X9_INVALID_IMAGE_INDEX</summary>
        InvalidImageIndex = 72,
        /// <summary>X9_INVALID_MARGINS</summary>
        InvalidMargins = 73,
        /// <summary>X9_TIFF_TAG_ALREADY_EXISTS</summary>
        TiffTagAlreadyExists = 74,
        /// <summary>X9_INVALID_OPTIKA_HEADER</summary>
        InvalidOptikaHeader = 75,
        /// <summary>X9_UNSUPPORTED_FILE_FORMAT</summary>
        UnsupportedFileFormat = 76,
        /// <summary>X9_NO_ENSIGNS_DEFINED_OR_ALLOWED</summary>
        NoEnsignsDefinedOrAllowed = 83,
        /// <summary>X9_MODCA_BAD_RECORD_ID</summary>
        ModcaBadRecordID = 84,
        /// <summary>X9_MODCA_IBM_MMR_NOT_SUPPORTED</summary>
        ModcaIbmMmrNotSupported = 85,
        /// <summary>X9_MODCA_COMPRESSION_TYPE_NOT_SUPPORTED</summary>
        ModcaCompressionTypeNoSupported = 86,
        /// <summary>X9_MODCA_DECOMPRESSION_ERROR</summary>
        ModcaDecompressionError = 87,
        /// <summary>X9_DECOMPRESSION_ERROR</summary>
        DecompressionError = 87,
        /// <summary>X9_MODCA_OR_IOCA_FILE_FORMAT_ERR</summary>
        ModcaOrIocaFileFormatError = 88,
        /// <summary>X9_MODCA_COMPRESSION_ERROR</summary>
        ModcaCompressionError = 89,
        /// <summary>X9_COMPRESSION_ERROR</summary>
        CompressionError = 89,
        /// <summary>X9_THREAD_ALREADY_ATTACHED</summary>
        ThreadAlreadyAttached = 90,
        /// <summary>X9_DISK_FULL</summary>
        DiskFull = 91,
        /// <summary>X9_FILE_ACCESS_ERROR</summary>
        FileAccessError = 92,
        /// <summary>X9_TOO_MANY_FILES_OPEN</summary>
        TooManyFilesOpen = 93,
        /// <summary>X9_FILE_ALREADY_EXISTS</summary>
        FileAlreadyExists = 94,
        /// <summary>X9_BAD_FILE_HANDLE</summary>
        BadFileHandle = 95,
        /// <summary>X9_FILE_OR_DIR_DOES_NOT_EXIST</summary>
        FileOrDirDoesNotExist = 96,
        /// <summary>X9_THREAD_NOT_ATTACHED</summary>
        ThreadNotAttached = 98,
        /// <summary>X9_NO_OBJECTS_IN_IMAGE_BLOCK</summary>
        NoObjecsInImageBlock = 101,
        /// <summary>X9_MISSING_DLL</summary>
        MissingDll = 102,
        /// <summary>X9_MISSING_ENTRY_POINT</summary>
        MissingEntryPoint = 103,
        /// <summary>X9_LICENSE_FAILED</summary>
        LicenseFailed,
        /// <summary>X9_LICENSE_DATE_ROLLBACK</summary>
        LicenseDateRollback = 105,
        /// <summary>X9_LICENSE_EXPIRED</summary>
        LicenseExpired = 106,
        /// <summary>X9_LICENSE_REQUIRED</summary>
        LicenseRequired = 107,
        /// <summary>X9_ZERO_IMAGE</summary>
        ZeroImage = 108,
        /// <summary>X9_SCAN_RESET_REQUIRED</summary>
        ScanResetRequired = 109,
        /// <summary>X9_SOFTWARE_ONLY</summary>
        SoftwareOnly = 113,
        /// <summary>X9_NOT_PDF</summary>
        NotPDF = 114,
        /// <summary>X9_PDF_PARSING</summary>
        PDFParsingError = 115,
        /// <summary>X9_STORAGE_LOAD_ERROR</summary>
        StorageLoadError = 116,
        /// <summary>X9_WRONG_LICENSE_FILE</summary>
        WrongLicenseFile,
        /// <summary>X9_OPEN_LICENSE_ERROR</summary>
        OpenLicenseError = 118,
        /// <summary>X9_SRC_OPEN_ERROR</summary>
        ScannerOpenError = 119,
        /// <summary>X9_SRC_ERROR_READING_PAPER_SENSOR</summary>
        ErrorReadingPaperSensor = 120,
        /// <summary>X9_SCANNER_TIMEOUT</summary>
        ScannerTimeout = 121,
        /// <summary>X9_UNKNOWN_SCANNER</summary>
        UnknownScanner = 122,
        /// <summary>X9_ERROR_SCANNING_PAGE</summary>
        ErrorScanningPage = 123,
        /// <summary>X9_WARP_IMG_ERROR</summary>
        WarpImageError = 124,
        /// <summary>X9_DATA_MATRIX_ERROR</summary>
        DataMatrixError = 125,
        /// <summary>X9_JBIG_INVALID_HDR</summary>
        InvalidJbigHeader = 126,
        /// <summary>X9_JBIG_DECOMPRESSION_ERR</summary>
        JbigDecompressionError = 127,
        /// <summary>X9_ROTATE_IMAGE_ERROR</summary>
        RotateImageError = 128,
        /// <summary>X9_CLICK_COUNT_EXHAUSTED</summary>
        ClickCountExhausted,
        /// <summary>X9_NO_AMPLIFY</summary>
        NoXipPrint = 130,
        /// <summary>X9_NO_MICR_FILE</summary>
        NoMicrFile = 131,
        /// <summary>X9_NO_IMAGE_RECORD</summary>
        NoImageRecord,
        /// <summary>X9_NO_MICR_BATCH_OR_BARCODE</summary>
        NoMicrBatchOrBarcode,
        /// <summary>X9_MICR_VERIFY_OR_BARCODE_ERROR</summary>
        MicrVerifyOrBarcodeError,
        /// <summary>X9_INVALID_RECORDS_IN_SRC_OR_BARCODE</summary>
        InvalidRecordsInSourceFileOrBarcode,
        /// <summary>X9_INVALID_CHARS_IN_SRC_OR_BARCODE</summary>
        InvalidCharsInSourceFileOrBarcode,
        /// <summary>X9_WORKDIR_ERROR</summary>
        WorkingDirError = 137,
        /// <summary>X9_RECORDS_NOT_BALANCED</summary>
        RecordsNotBalanced,
        /// <summary>X9_ITEM_NOT_FOUND</summary>
        ItemNotFound = 139,
        /// <summary>X9_READING_BEYOND_EOF</summary>
        ReadingBeyondEOF = 140,
        /// <summary>X9_FIELD_NOT_WIDE_ENOUGH</summary>
        FieldNotWideEnough = 141,
        /// <summary>X9_NO_TOC_ENTRIES</summary>
        NoTOCEntries = 142,
        /// <summary>X9_DUPLICATE_FILE</summary>
        DuplicateFile = 143,
        /// <summary>X9_CORRUPT_RECORD</summary>
        CorruptRecordReadingBeyondEOF = 144,
        /// <summary>X9_FILE_TRUNCATED</summary>
        FileTruncatedReadingBeyondEOF = 145,
        /// <summary>X9_INVALID_937 - Was X9_NOT_X937 prior to 7.2</summary>
        Invalid937File = 146,
        /// <summary>X9_INVALID_RECORD_NUMBER</summary>
        InvalidRecordNumber = 147,
        /// <summary>X9_INCOMPLETE_FUNCTION</summary>
        IncompleteFunction = 148,
        /// <summary>X9_NSF_NOT_WELL_FORMED</summary>
        NsfFileNotWellFormed = 149,
        /// <summary>X9_CANNOT_PRINT</summary>
        CannotPrint = 150,
        /// <summary>X9_NON_CONFORMING</summary>
        NonConforming = 151,
        /// <summary>X9_NOT_BALANCED</summary>
        NotBalanced = 152,
        /// <summary>X9_NO_MICR_BATCH</summary>
        NoMicrBatch = 153,
        /// <summary>X9_MICR_VERIFY_ERROR</summary>
        MicrVerifyError = 154,
        /// <summary>X9_INVALID_RECORDS_IN_SRC</summary>
        InvalidRecordsInSourceFile = 155,
        /// <summary>X9_INVALID_CHARS_IN_SRC</summary>
        InvalidCharsInSourceFile = 156,
        /// <summary>X9_NO_AMPLIB</summary>
        NoAmpLib = 157,
        /// <summary>X9_NSF_TRANSLATION_ERROR</summary>
        NsfTranslationError = 158,
        /// <summary>X9_TOO_MANY_ITEMS_FOR_LICENSE</summary>
        TooManyItemsForLicense,
        /// <summary>X9_PAGE_FILE_EXCEEDED</summary>
        PageFileExceeded,
        /// <summary>X9_UNMATCHED_FILE_TYPES</summary>
        UnMatchedFileType = 161,
        /// <summary>X9_CSV_SOURCE_FORMAT_ERROR</summary>
        CsvSourceFormatError = 162,
        /// <summary>X9_MEMORY_MAP_ERROR</summary>
        MemoryMapError = 163,
        /// <summary>X9_TOO_FEW_FILES_SPECIFIED</summary>
        TooFewFilesSpecified = 164,
        /// <summary>X9_BAD_68_RECORD</summary>
        Invalid68Record = 165,
        /// <summary>X9_FILE_NOT_SET</summary>
        DestinationFileNotSet = 166,
        /// <summary>X9_WELLS_REQUIRED</summary>
        WellsFileRequired = 167,
        /// <summary>X9_WELLS_FILE</summary>
        WellsFileNotAllowed = 168,
        /// <summary>Use X9_INVALID_ARG_FIELD_TYPE</summary>
        [System.Obsolete("Use InvalidArgFieldType instead")]
        InvalidFieldType = 169,
        /// <summary>Use X9_INVALID_ARG_INPUT_DATA</summary>
        [System.Obsolete("Use InvalidArgInputData instead")]
        InvalidInputData = 170,
        /// <summary>X9_INVALID_ARG_FIELD_TYPE</summary>
        InvalidArgFieldType = 169,
        /// <summary>X9_INVALID_ARG_INPUT_DATA</summary>
        InvalidArgInputData = 170,
        /// <summary>X9_INVALID_ARG_CREATOR_ROUTING</summary>
        InvalidArgCreatorRouting,
        /// <summary>X9_INVALID_ARG_CREATOR_DATE</summary>
        InvalidArgCreatorDate,
        /// <summary>X9_INVALID_FIELD_WIDTH_INPUT_DATA</summary>
        InvalidFieldWidthInputData,
        /// <summary>X9_INVALID_FIELD_WIDTH_SEQUENCE</summary>
        InvalidFieldWidthSequence,
        /// <summary>X9_AUX_FILE_DOES_NOT_EXIST</summary>
        AuxFileDoesNotExist,
        /// <summary>X9_PICKLIST_ERROR</summary>
        PickListError,
        /// <summary>X9_UNKNOWN_CORRECTION_TYPE</summary>
        UnknownCorrectionType,
        /// <summary>X9_INVALID_ARG_BANK_NAME</summary>
        InvalidArgBankName,
        /// <summary>X9_FIELD_INVALID</summary>
        FieldInvalid = 179,
    }

    /// <summary>
    /// The sign encodes direction: -1 sorts low to high, 1 high to low, and 0 not at all. Because
    /// NoSort is 0, it is also default(X9SortOrder).
    /// </summary>
    public enum X9SortOrder {
        /// <summary>X9_LTOH</summary>
        LowToHigh = -1,
        /// <summary>X9_NOSORT</summary>
        NoSort = 0,
        /// <summary>default - X9_HTOL</summary>
        HighToLow = 1
    }

    /// <summary>
    /// The values are 0, 1 and 2, so an unset field of this type is Default.
    /// </summary>
    public enum X9TotalingScheme {
        Default = 0,
        IncludeInTotals = 1,
        ExcludeInTotals = 2
    }

    /// <summary>
    /// There are only two values, so any int other than 0 or 1 cast to this type has no name.
    /// </summary>
    public enum X9VerifyMode {
        Default = 0,
        IRD = 1
    }
    #endregion
}
