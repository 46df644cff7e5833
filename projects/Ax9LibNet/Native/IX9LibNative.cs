using Microsoft.Win32.SafeHandles;
using System;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;
using MelsaRia.Licensing;

namespace MelsaRia.X9Lib.Native
{
    /// <summary>
    /// interface defines methods used when talking to the native x9 library
    /// x9java.dll, for example
    /// </summary>
    interface IX9LibNative
    {
        /// <summary>
        /// return the version number of an arbitrary file
        /// it looks for a version resource in the file, which includes the ever
        /// changing version number
        /// </summary>
        /// <param name="name">file to examine</param>
        /// <param name="ax9major1">first part of version (eg 4 in 4.0.51b)</param>
        /// <param name="ax9major2">2nd part of version (eg 0 in 4.0.51b)</param>
        /// <param name="ax9minor1">3rd part of version (eg 51 in 4.0.51b)</param>
        /// <param name="ax9minor2">4th part of version (eg 2 in 4.0.51b) is 1 if a is appended, 2 for b</param>
        /// <returns>0 for success</returns>
        int ax9GetFileVersion(ref string name, ref int ax9major1, ref int ax9major2, ref int ax9minor1, ref int ax9minor2);

        /// <summary>
        /// return the version number of the amplibdll file inside x9java.dll
        /// it's similar to ax9GetFileVersion, but specific to amplibdll file
        /// </summary>
        /// <param name="name">file to examine</param>
        /// <param name="ax9major1">first part of version (eg 4 in 4.0.51b)</param>
        /// <param name="ax9major2">2nd part of version (eg 0 in 4.0.51b)</param>
        /// <param name="ax9minor1">3rd part of version (eg 51 in 4.0.51b)</param>
        /// <param name="ax9minor2">4th part of version (eg 2 in 4.0.51b) is 1 if a is appended, 2 for b</param>
        /// <returns>0 for success</returns>
        int ax9GetAmplibFileVersionInfo(ref string name, ref int ax9major1, ref int ax9major2, ref int ax9minor1, ref int ax9minor2);

        /// <summary>
        /// not used anymore -- we rely on our own licensing
        /// </summary>
        /// <param name="ax9expirationDate"></param>
        /// <param name="licData"></param>
        /// <returns></returns>
        int ax9GetLicenseInfo(ref int ax9expirationDate, out int[] licData);

        /// <summary>
        /// not used anymore -- we rely on our own licensing
        /// </summary>
        /// <param name="licData"></param>
        /// <returns></returns>
        int ax9GetAmplibLicenseInfo(out int[] licData);

        /// <summary>
        /// returns a summary of the file in terms of displayable lines of text
        /// i.e. something you might show a user
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9PrintReady(string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// returns a hard-coded literal string depending on value passed 
        /// in for ax9messageNumber
        /// </summary>
        /// <param name="ax9messageNumber"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9MessageText(int ax9messageNumber, ref X9Parameters param);
        /// <summary>
        /// Writes the file out as CSV; X9Parameters.eCsvOn and eTiffOutput choose whether CSV or
        /// NSF data goes at each bundle header and how images are written as TIFF.
        /// </summary>
        int ax9Read937WriteCsv(string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// write out a text file TEXT file either in name or name.text
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9ExchangeReady(string fileName, ref X9Parameters param, ref X9Parameters2 param2);

        /// <summary>
        /// returns count of records in the file in the ax9items, ax9cashLetters,
        /// ax9records and amount outputs
        /// </summary>
        /// <param name="param"></param>
        /// <param name="fileName"></param>
        /// <param name="ax9items"></param>
        /// <param name="ax9cashLetters"></param>
        /// <param name="ax9records"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        int ax9ItemsInFile(ref X9Parameters param, string fileName, ref int ax9items, ref int ax9cashLetters, ref int ax9records, ref double amount);
        
        /// <summary>
        /// the workhorse function for converting NSF records to x9
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="conversions"></param>
        /// <returns></returns>
        int ax9ReadNsfSitWrite937(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        
        /// <summary>
        /// modifies the x9 header and file fields in a x9 file, called from several 
        /// different file headers to fix or distinguish files
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9SetAll(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        
        /// <summary>
        /// take all pics out of a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9FindPick(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        
        /// <summary>
        /// convert x9 files to fixed length text
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9Read937WriteFixedLengthText(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        
        /// <summary>
        /// convert x9 to an NSF blob
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Read937WriteNsfBlob(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// convert x.9 file per X9Conversions to another x.9 format
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <param name="conversions"></param>
        /// <returns></returns>
        int ax9Read937Write937(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);
        
        /// <summary>
        /// convert a MAL to x9
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9ReadMalWrite937(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// convert x9 to a MAL
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Read937WriteMal(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// convert 181 to 180
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Read937Write180(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// pass back a bunch of stuff from the file
        /// </summary>
        /// <param name="param"></param>
        /// <param name="fileName"></param>
        /// <param name="testFileIndicator"></param>
        /// <param name="immediateDestinationRouting"></param>
        /// <param name="immediateOriginRouting"></param>
        /// <param name="immediateDestinationName"></param>
        /// <param name="immediateOriginName"></param>
        /// <param name="fileCreationDate"></param>
        /// <param name="fileCreationTime"></param>
        /// <param name="fileIdModifier"></param>
        /// <returns></returns>
        int ax9HeaderInFile(ref X9Parameters param, string fileName, ref string testFileIndicator, ref string immediateDestinationRouting, ref string immediateOriginRouting
            , ref string immediateDestinationName, ref string immediateOriginName, ref string fileCreationDate, ref string fileCreationTime, ref string fileIdModifier);
        
        /// <summary>
        /// compute subsets and their amounts and return that data in an output file 
        /// named param.szAuxFileName
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9BalanceFile(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        /// <summary>
        /// Like ax9BalanceFile, this takes the same file and parameter set.
        /// </summary>
        int ax9TestBalanceFile(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        /// <summary>
        /// The return family all take X9Conversions, which tells the library which byte order and
        /// character set to write.
        /// </summary>
        int ax9ReturnList(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9Return(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnItem(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnFindList(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnToForwardList(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnToForward(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnToForwardItem(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9ReturnToForwardFindList(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        /// <summary>
        /// The only CSV reader here; it takes both parameter structs plus conversions, and
        /// X9Parameters.szReportFileName names its report file.
        /// </summary>
        int ax9ReadCsvWrite937(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);
        /// <summary>
        /// Split and merge take only X9Parameters, so output location and limits come from that
        /// struct alone.
        /// </summary>
        int ax9SplitBundle(string fileName, ref X9Parameters param);
        int ax9SplitCashLetter(string fileName, ref X9Parameters param);
        int ax9Merge(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// output a new file that is sorted by micr
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        int ax9CutterSortEx(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        
        /// <summary>
        /// convert x9 to 100 byte per item NSF record
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Read937WriteNsfSit(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// convert x9 to 7 byte per item image only NSF record
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Read937WriteNsfMit(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// make a copy of a bundle containing param.nItem, save to param.szWorkingDir + "_output" + ".x9"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9CopyList(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// copy an item at param.nItem, save to param.szWorkingDir + "_output" + ".x9"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9CopyItem(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// delete a bundle at param.nItem, save to param.szWorkingDir + "_output" + ".x9"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9DeleteList(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// delete an item at param.nItem, save to param.szWorkingDir + "_output" + ".x9"
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9DeleteItem(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// The append and prepend pairs differ only in whether the second input goes after or
        /// before the file's contents, as their names say; the input is passed through
        /// X9Parameters.
        /// </summary>
        int ax9Append937(string fileName, ref X9Parameters param);
        int ax9Prepend937(string fileName, ref X9Parameters param);
        int ax9AppendCsv(string fileName, ref X9Parameters param);
        int ax9PrependCsv(string fileName, ref X9Parameters param);
        /// <summary>
        /// Reads or writes one field chosen by X9Parameters.nRecord, nField and nOccurrence, with
        /// the value in szData and its length in nDataLength.
        /// </summary>
        int ax9GetField(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        int ax9SetField(string fileName, ref X9Parameters param, ref X9Parameters2 param2);
        
        /// <summary>
        /// output bundle at param.nItem
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9SelectList937(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// output item at param.nItem
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9SelectItem937(string fileName, ref X9Parameters param);
        /// <summary>
        /// CSV versions of the select calls above, again choosing the item or bundle with
        /// param.nItem.
        /// </summary>
        int ax9SelectItemCsv(string fileName, ref X9Parameters param);
        int ax9SelectListCsv(string fileName, ref X9Parameters param);
        int ax9Sort(string fileName, ref X9Parameters param);
        /// <summary>
        /// Takes a separate history file name; the Add variant is paired with it and takes the same
        /// arguments.
        /// </summary>
        int ax9DupFileTest(string fileName, string histName, ref X9Parameters param);
        int ax9DupFileTestAdd(string fileName, string histName, ref X9Parameters param);
        int ax9TypeTest(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        /// <summary>
        /// The two merge variants differ only in their name suffix and share the full parameter
        /// set.
        /// </summary>
        int ax9Read937Write937MergeCL(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);
        int ax9Read937Write937MergeBU(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);
        /// <summary>
        /// Endorsement text and placement come from X9EndorseParameters: the width, height and
        /// offset doubles size the text box and place it from the right and bottom edges.
        /// </summary>
        int ax9Read937Endorse(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions);
        int ax9Read937WriteSOP(string fileName, ref X9Parameters param);
        int ax9SortPayor(string fileName, ref X9Parameters param);
        int ax9SortBofd(string fileName, ref X9Parameters param);
        int ax9SortBofdAccount(string fileName, ref X9Parameters param);
        int ax9GroupAccount(string fileName, ref X9Parameters param);
        /// <summary>
        /// X9MicrSortOrder gives one int per MICR field, setting the order in which the fields are
        /// tried.
        /// </summary>
        int ax9SortMicr(string fileName, ref X9Parameters param, ref X9MicrSortOrder sort);
        /// <summary>
        /// duplicateCount is written back by the native side; startItem sets where the scan starts,
        /// and X9ParametersExtra carries a second pick file name.
        /// </summary>
        int ax9SortDups(string fileName, ref X9Parameters param, ref int duplicateCount, int startItem, ref X9ParametersExtra extra);
        int ax9SortDupsWithoutAmount(string fileName, ref X9Parameters param, ref int duplicateCount, int startItem, ref X9ParametersExtra extra);
        int ax9Read937Write937LimitBU(string fileName, ref X9Parameters param, ref X9Conversions conversions);
        int ax9MergeFiles(string fileName, ref X9Parameters param);
        int ax9NotCorrectablePickList(string fileName, ref X9Parameters param);
        
        /// <summary>
        /// turn logging on/off
        /// </summary>
        /// <param name="state"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        int x9TraceEnable(bool state, string fileName);
        /// <summary>
        /// Takes a separate log file name next to the input file.
        /// </summary>
        int ax9TemplateEx(string fileName, string logFileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9Conversions conversions);
        
        /// <summary>
        /// verify images in file X9Conversions + special code
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="mode"></param>
        /// <param name="processes"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        int ax9Verify937WriteNsfBlob(string fileName, int mode, int processes, ref X9Parameters param);
        /// <summary>
        /// Same as ax9NotCorrectablePickList plus an int chosen by the caller for the correction
        /// type.
        /// </summary>
        int ax9NotCorrectablePickListEx(string fileName, ref X9Parameters param, int correctType);
        /// <summary>
        /// The two 64-bit values are passed by value as ulong, matching a native unsigned 64-bit
        /// type.
        /// </summary>
        int ax9SecurityEnableAppsFile(string fileName, int product, string userDefName, ulong p1, ulong p2);
        int ax9SecurityEnableAppsFileWc(string fileName, int product, string userDefName, ulong p1, ulong p2);
        /// <summary>
        /// The Ex variant adds X9ExchangeParameters, the image size, darkness, compression-size and
        /// MICR-confidence limits used when checking items.
        /// </summary>
        int ax9ExchangeReadyEx(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9ExchangeParameters toughparam);
        /// <summary>
        /// Overload of ax9ItemsInFile that returns the amount as a long rather than a double, so
        /// the amount comes back in an integer form.
        /// </summary>
        int ax9ItemsInFile(ref X9Parameters param, string fileName, ref int items, ref int cashletters, ref int records, ref long amount);
        /// <summary>
        /// Writes one message to the trace log that x9TraceEnable turns on.
        /// </summary>
        int x9TraceMessage(string traceMessage);
        int x9TraceError(string traceMessage);
        /// <summary>
        /// Splits the on-us and aux on-us fields into account and non-account parts; accountType is
        /// written back as an int.
        /// </summary>
        int ax9AccountParse(ref X9Parameters param, ref string onUs, ref string auxOnUs, ref string account, ref string notAccount, ref int accountType);
        int ax9GetLicenseAvailability(int product, ref LicAvailability infoType, ref string info);
        /// <summary>
        /// char_translator is passed in alongside the MICR line; the five MICR fields come back
        /// through the ref strings.
        /// </summary>
        int ax9MicrParse(string source, string char_translator, ref string auxOnus, ref string epc, ref string route, ref string onus, ref string amount);
        int ax9SortItems(string fileName, ref X9Parameters param);
        /// <summary>
        /// hTocData is a native handle from ax9LoadTOC; it must be released with ax9UnLoadTOC
        /// exactly once and not used after that.
        /// </summary>
        int ax9GetFieldTOC(string fileName, ref X9Parameters param, ref X9Parameters2 param2, int tocCount, UIntPtr hTocData);
        /// <summary>
        /// tocCount and hTocData are filled in by the native side; the handle stays valid until it
        /// is passed to ax9UnLoadTOC.
        /// </summary>
        int ax9LoadTOC(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref int tocCount, ref UIntPtr hTocData);
        /// <summary>
        /// Releases the table loaded by ax9LoadTOC; calling it twice on the same handle is not
        /// guarded here.
        /// </summary>
        int ax9UnLoadTOC(UIntPtr hTocData);
        int ax9BadCharCorrection(string fileName, ref X9Parameters param, ref X9Parameters2 param2, ref X9EndorseParameters endorse, ref X9Conversions conversions);
        /// <summary>
        /// Sets the working directory for later calls.
        /// </summary>
        int ax9SetWorkDir(string workingDir);
        /// <summary>
        /// roamingEnvironment and available are both written back for the given product.
        /// </summary>
        int ax9RoamingUsersAvailable(int product, ref bool roamingEnvironment, ref int available);
        /// <summary>
        /// Maps a format code to its base format and returns it as an int.
        /// </summary>
        int x9BaseFormat(int inFormat);
        /// <summary>
        /// The image is passed as a byte array with its length given separately in nImageLen, which
        /// must not exceed the array length. The corrected MICR fields come back through the newX
        /// strings, and the confidence values through the ref ints.
        /// </summary>
        int ax9MicrMatch(string auxOnus, string epc, string route, string onus, string amount, byte[] image, int nImageLen, ref X9ExchangeParameters toughParams
            , ref MicrFieldsConfidence conf, ref int minConfidenceInput, ref int minTotalConfidence, ref int nReportAsterisk, ref int corrected
            , ref string newAuxOnus, ref string newEpc, ref string newRoute, ref string newOnus, ref string newAmount);
        /// <summary>
        /// The same array-plus-length contract as ax9MicrMatch; micrLine, X9CameraRes and
        /// X9MicrInfo come back filled in.
        /// </summary>
        int ax9ReadCamera(byte[] image, int nImageLen, string options, ref string micrLine, ref X9CameraRes camera, ref X9MicrInfo micr);
        /// <summary>
        /// The native side fills X9MicrInfo, so its fixed-size arrays must be allocated at their
        /// declared sizes before the call.
        /// </summary>
        int ax9ReadMicr(byte[] image, int nImageLen, ref X9MicrInfo micr);
        /// <summary>
        /// Splits the on-us fields into account, check number and transaction code.
        /// </summary>
        int ax9AccountCheckTransParse(string onusField, string auxOnusField, ref string account, ref string checknum, ref string transcode);
        /// <summary>
        /// SuppressUnmanagedCodeSecurity skips the runtime security stack walk on each call; it is
        /// placed on this interface method rather than on an extern declaration.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        bool SetDllDirectory(string path);
        /// <summary>
        /// Takes a format code and answers whether that format carries credit images.
        /// </summary>
        bool FormatHasCreditImages(int format);
    } // interface IX9LibNative

    /// <summary>
    /// for callbacks from the native library. pattern begins at the native world
    /// and is pinned in memory here.  Calls to X9Lib result in the dll calling
    /// callback so that people who call us can get progress information
    /// </summary>
    /// <param name="totalItems"></param>
    /// <param name="currentItems"></param>
    /// <param name="totalStages"></param>
    /// <param name="currentStages"></param>
    /// <param name="stageDescription"></param>
    /// <returns></returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    delegate int NativeProgressDelegate(int totalItems, int currentItems, int totalStages, int currentStages, [MarshalAs(UnmanagedType.LPStr)] string stageDescription);

    /// <summary>
    /// tell the native library to output CSV over NSF records
    /// </summary>
    enum X9CsvNsfType
    {
        /// <summary>
        /// Values are the sum of two flags, CSV = 1 and NSF = 2, so 3 means both.
        /// </summary>
        NoCsvNoNsf = 0,     // neither CSV nor NSF Data is to be included @ bundle header
        YesCsvNoNsf = 1,    // only CSV data is to be included @ bundle header
        NoCsvYesNsf = 2,    // only NSF data is to be included @ bundle header
        YesCsvYesNsf = 3    // both CSV and NSF Data are to be included @ bundle header
    } // enum X9CsvNsfType

    /// <summary>
    /// instruct the library to use banner or single image tiff format
    /// </summary>
    enum X9TiffType
    {
        /// <summary>
        /// The numeric values are passed straight to the native library and must not be renumbered.
        /// </summary>
        NoTiff = 0,         // no TIFF data is to be output (front/back images are discarded)
        SingleImageTiff = 1,// output a single image TIFF (one image per file)
        MultiImageTiff = 2  // output as many images as possible into a single TIFF
    } // enum X9TiffType

    // ax9lib.h

    /// <summary>
    /// holds information that can be reported back as singleton data
    /// per foo files
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9Parameters
    {
        /// <summary>
        /// Every string field is marshaled as a pointer to an ANSI C string, so the struct holds
        /// only a pointer per string and the native side must not keep it past the call.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDestinationRouting;         // [out] routing number for destination o file, format is updated in tool
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCreatorRouting;             // [out] routing number of file creator
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCreatorDate;                // [out]
        [MarshalAs(UnmanagedType.LPStr)]
        public string szWorkingDir;                 // [out]
        [MarshalAs(UnmanagedType.LPStr)]
        public string szData;                       // [in/out] per the call (ax9Sort c#)
        [MarshalAs(UnmanagedType.LPStr)]
        public string szAuxFileName;                // [in] name of the report file -- output of balance file, for example
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDestFileName;               // [in]
        [MarshalAs(UnmanagedType.LPStr)]
        public string szPickFileName;               // [in/out] ax9NotCorrectablePick, ax9FindPick, ax9DupFileAdd, X9AddGlb
        [MarshalAs(UnmanagedType.LPStr)]
        public string szReportFileName;             // [in] ax9balancefile, ax9ReadCsvWrite937
        [MarshalAs(UnmanagedType.LPStr)]
        public string szCashLetterID;               // [out] ax9PrintReady, ax9Login
        /// <summary>
        /// The delegate is marshaled as a raw function pointer; the caller must keep a live
        /// reference to the delegate object until the native call returns, or the garbage collector
        /// can collect it while the library still calls it.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public NativeProgressDelegate callback;     // [in] callback to notify of progress
        public X9CsvNsfType eCsvOn;                 // [in] ax9Read937WriteCsv
        public int nCashLetter;                     // [out]
        public int nBundle;                         // [out]
        public int nItem;                           // [out]
        public int nRecord;                         // [out]
        public int nField;                          // [in]
        public int nDataLength;                     // [in]
        public int nFileSet;                        // [out] ax9ItemsInFile
        public X9TiffType eTiffOutput;              // [in] ax9Read937WriteCsv
        /// <summary>
        /// UnmanagedType.Bool marshals as a 4-byte Win32 BOOL, not one byte, so every bool in these
        /// structs takes four bytes in the native layout and field offsets depend on that.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool bRepair;                        // [in] ax9Read937WriteMal, ax9Read937Write180
        public int nUp;                             // [in]
        public int nOccurrence;                     // [in]
        [MarshalAs(UnmanagedType.Bool)]
        public bool bLogging;                       // [in] all external functions keep from usual level of logging
        [MarshalAs(UnmanagedType.Bool)]
        public bool bTiffVerify;                    // [in] ax9Read937WriteNsfBlob
        [MarshalAs(UnmanagedType.Bool)]
        public bool bFed;                           // [in] handle side effects with unnamed pads for FBF files per 068colc fbf doc
        /// <summary>
        /// ByValArray embeds the bytes inline in the struct, so the managed array must be allocated
        /// with exactly 16 elements before the struct is passed, or marshaling throws.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] arSequence;
        public int nVersion61Sour;
        public int nVersion61Dest;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bConvertImages;
        /// <summary>
        /// Embedded inline as 21 bytes: 20 digits plus the terminating zero. A 20-digit account
        /// leaves no spare byte, so a longer value cannot fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] arAccount;                    // 20 digits + \0
        [MarshalAs(UnmanagedType.Bool)]
        public bool bNonABAtoCredit;                // write non-ABA items as 61 record types
        public int nMaxBundleItems;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bRepairImages;
        public int nRepairThreshold;
        public int nMaxImageSize;
        /// <summary>
        /// The 100-int reserved block keeps the struct the size the native header expects (400
        /// bytes of padding); new fields must come out of this block, not be appended, or the
        /// native side reads past the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] Reserved;
    } // struct X9Parameters
    
    /// <summary>
    /// Sequential layout mirrors the native struct field by field, so the order of fields here must
    /// match the native header exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9Parameters2
    {
        public X9Record68Format Version68Sour;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bUpdateCreditImage;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDepositorDate;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDepositorName;
        public int nXAccountNumber;
        public int nYAccountNumber;
        public int nXDepositorName;
        public int nYDepositorName;
        public int nXDepositorDate;
        public int nYDepositorDate;
        public int nXAmount;
        public int nYAmount;
        public int nXItemCount;
        public int nYItemCount;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDepositorRouting;
        public int nXDepositorRouting;
        public int nYDepositorRouting;
        public X9Record68Format Version68Dest;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bAdd26ForCredit;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bAdd28ForCredit;
        [MarshalAs(UnmanagedType.Bool)]
        public bool bCorrectMicr;
        public X9TotalingScheme CreditItemTotalScheme;
        public X9TotalingScheme CreditImageTotalScheme;
        public X9TotalingScheme CreditAmountTotalScheme;
        /// <summary>
        /// This field is internal while its neighbours are public; marshaling ignores access
        /// modifiers, so the field still takes its place in the native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        internal bool IsFixedLengthText;
        [MarshalAs(UnmanagedType.Bool)]
        public bool IncludeMicrOnCreditImage;
        /// <summary>
        /// Reserved ints (102 of them, 408 bytes) pad the struct to the size the native side
        /// expects; new fields must take space from here to keep the total size unchanged.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 102)]
        public int[] Reserved;
    } // struct X9Parameters2

    // ax9lib.h

    /// <summary>
    /// holds extra information that can be reported back on a per item basis for x9 files
    /// per the ax9CutterSortEx, ax9SortDups calls
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9ParametersExtra
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string szPickFileTwo;
    } // struct X9ParametersExtra

    /// <summary>
    /// The three enum fields marshal as their underlying integer type, so the native side sees
    /// three consecutive ints.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9Conversions
    {
        public X9ByteOrder convertToByte;
        public X9CharType convertToChar;
        public X9ByteOrder convertTiffToByte;
    } // struct X9Conversions

    /// <summary>
    /// The doubles are 8 bytes each and sit between pointer and enum fields, so alignment padding
    /// follows the platform's default packing; adding or reordering fields moves every later
    /// offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9EndorseParameters
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string szBankRouting;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szBankName;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDepositorAccountNumber;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szDepositorName;
        public double dTextBoxWidth;
        public double dTextBoxHeight;
        public double dRightOffset;
        public double dBottomOffset;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szFont;
        [MarshalAs(UnmanagedType.LPStr)]
        public string szOptions;
        public X9EndorseType eEndorseType;
    } // struct X9EndorseParameters

    /// <summary>
    /// passed straight off to the underlying library to do its magic.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9ExchangeParameters
    {
        public double dblMinWidth;
        public double dblMinHeight;
        public double dblMaxWidth;
        public double dblMaxHeight;
        public double dblFrontBackDiffMaxWidth;
        public double dblFrontBackDiffMaxHeight;
        public double dblFrontMinDark;
        public double dblFrontMaxDark;
        public double dblBackMinDark;
        public double dblBackMaxDark;
        public int nFrontCompressedMinSize;
        public int nFrontCompressedMaxSize;
        public int nBackCompressedMinSize;
        public int nBackCompressedMaxSize;
        public int nRouteMinConfidence;
        public int nAmountMinConfidence;
        public int nAccountMinConfidence;
        public int nCheckMinConfidence;
        /// <summary>
        /// The file name is passed as a pointer to an ANSI string and is only valid for the
        /// duration of the call.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string szAnalysisFileName;
        public int nUsageMask;
        public int nUsageMaskIqa;
        public int nPickCount;
        public int nTestDecompression;
        public X9ByteOrder eShouldBeByte;
        public X9CharType eShouldBeChar;
        public int nFrontSpotSizeWidth;
        public int nFrontSpotSizeHeight;
        public int nFrontSpotsPerInch;
        public int nBackSpotSizeWidth;
        public int nBackSpotSizeHeight;
        public int nBackSpotsPerInch;
        public double dblFrontSkew;
        public double dblBackSkew;
        public double dblFrontCornerUpperLeft;
        public double dblFrontCornerLowerLeft;
        public double dblFrontCornerUpperRight;
        public double dblFrontCornerLowerRight;
        public double dblBackCornerUpperLeft;
        public double dblBackCornerLowerLeft;
        public double dblBackCornerUpperRight;
        public double dblBackCornerLowerRight;
        public double dblMinWidthPersonal;
        public double dblMinHeightPersonal;
        public double dblMaxWidthPersonal;
        public double dblMaxHeightPersonal;
        public int nTreatNonABAasPersonal;
        public int nIrdMicrMatchOnly;
        public int nTestAllItems;
        public int nMinMicrConfidence;
        public int nTestMicrUpSideDown;
    } // struct X9ExchangeParameters

    /// <summary>
    /// order in which to attempt searches in strings based upon relative confidence
    /// in each source
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9MicrSortOrder
    {
        public int nSortOrderRoute;
        public int nSortOrderAccount;
        public int nSortOrderCheck;
        public int nSortOrderAmount;
        public int nSortOrderSpecial;
    } // struct X9MicrSortOrder

    /// <summary>
    /// c# callers layer allocates this from memory and passes it down across the interop
    /// s.t. the native stuff can read and write to it, then we read it back when the call
    /// returns, for example
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9MicrInfo
    {
        /// <summary>
        /// Private fields are never read or written from managed code, but they still have to stay
        /// in place so that the public arrays that follow land at the native offsets.
        /// </summary>
        private int lastchar;
        /// <summary>
        /// Each ByValArray here has a fixed element count; the arrays must be allocated at exactly
        /// these sizes before the struct is handed to the native code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] resultchar;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public byte[] bestchar;
        /// <summary>
        /// Unlike the byte arrays next to it, this block holds ints, so it takes 400 bytes, not
        /// 100.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] percent;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] infile;           // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] outfile;          // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public byte[] translator;       // not used, guess
        private int Dorepair;           // not used, guess
        private int Do180;              // not used, guess
        private int DoneRepair;         // not used, guess
        private int Done180;            // not used, guess
        private int Filter;             // not used, guess
        private int Resolution;         // not used, guess
        private int Code;               // not used, guess
        private int NoBlanks;           // not used, guess
        private int UseTranslator;      // not used, guess
        private int NoRules;            // not used, guess
        private int Rules;              // not used, guess
        private int MinCon;             // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] char_x;            // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arRoute;          
        /// <summary>
        /// The account buffer is 21 bytes while route, check, amount and EPC are 20, matching the
        /// 20-digits-plus-terminator size used for arAccount in X9Parameters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 21)]
        public byte[] arAccount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arCheck;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arAmount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arEpc;
        private int DoImageRepair;      // not used, guess
        private int MaxTime;            // not used, guess
        private int StartTime;          // not used, guess
        /// <summary>
        /// A double after an odd run of ints may be preceded by alignment padding under the default
        /// packing, so reordering the ints above it can shift its offset.
        /// </summary>
        private double skew;
    }

    /// <summary>
    /// returned by ax9ReadCamera -- contains image health information
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct X9CameraRes
    {
        /// <summary>
        /// Only the MICR status ints and the three fixed-size MICR byte arrays are public; the
        /// image status ints after them are private but must stay to keep the native layout.
        /// </summary>
        public int MICROK;                          // not used, guess
        public int MICRCONF;                        // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arAuxOnUs;                    // not used, guess
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] arRoute;                      // not used, guess
        /// <summary>
        /// The on-us buffer is 25 bytes, longer than the 20-byte aux on-us and route buffers beside
        /// it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public byte[] arOnUs;                       // not used, guess
        private int IMAGESOK;                       // not used, guess
        private int IMG2DARK;                       // not used, guess
        private int IMG2LIGHT;                      // not used, guess
        private int IMGNOTSIZE;                     // not used, guess
        private int IMGTOOLOWRESOLUTION;            // not used, guess
        private int REARMISSING;                    // not used, guess
        private int FRONTMISSING;                   // not used, guess
        private int ORIGINX;                        // not used, guess
        private int ORIGINY;                        // not used, guess
        private int CHECKWIDTH;                     // not used, guess
        private int CHECKHEIGHT;                    // not used, guess
    }
} // namespace MelsaRia.X9Lib.Native
