/*
 * Declares the dual COM interface through which clients drive the X9 library. Configuration is
 * held in read/write properties, and operations are methods that each take file names and
 * addressing values and return an X9Result. A few members return something else: MicrMatch returns
 * a MicrMatchResult and CurrentModules returns a string array. Extra results come back through out
 * parameters, and the outcome of the latest operation stays readable through the get-only
 * LastProcessTime, LastMessage and LastResult. Options use typed enums and Boolean where
 * IX9LibClassic uses plain int, so the two interfaces describe overlapping operations in different
 * shapes.
 */
namespace MelsaRia.X9Lib
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using MelsaRia.Licensing;

    [SuppressMessage("ReSharper", "InconsistentNaming")]

    [ComVisible(true)]
    [Guid("34C04CE1-771F-4EB5-BFF5-61E14921F6AC")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IX9Lib
    {
        /// <summary>
        /// Each property takes a getter slot and a setter slot in the COM vtable, in declaration
        /// order, so inserting a property shifts every later member's slot.
        /// </summary>
        string WorkingDirectory { get; set; }

        string EndorseFontStyle { get; set; }

        /// <summary>
        /// Record 61 versions are plain ints, while the record 68 versions below use the
        /// X9Record68Format enum. Source and destination are separate properties, so they can be
        /// set to different values.
        /// </summary>
        int VersionSourceRecord61 { get; set; }

        int VersionDestRecord61 { get; set; }

        X9Record68Format VersionSourceRecord68 { get; set; }

        X9Record68Format VersionDestRecord68 { get; set; }

        string AccountNumber { get; set; }

        string DestinationFile { get; set; }

        string PickFile { get; set; }

        string ReportFile { get; set; }

        int RepairThreshold { get; set; }

        /// <summary>
        /// This is Boolean here, whereas the matching IX9LibClassic property is an int.
        /// </summary>
        Boolean RepairImages { get; set; }

        int MaxImageSize { get; set; }

        int MaxBundleItems { get; set; }

        string AuxillaryFile { get; set; }

        string CashLetterID { get; set; }

        string CreatorDate { get; set; }

        string CreatorRouting { get; set; }

        string SequenceNumber { get; set; }

        string DestinationRouting { get; set; }

        string DestinationDescription { get; set; }

        Boolean FederalFormat { get; set; }

        string AnalysisFile { get; set; }

        Boolean UpdateCreditImage { get; set; }

        Boolean IncludeMicrOnCreditImage { get; set; }

        Boolean Add26ForCredit { get; set; }

        Boolean Add28ForCredit { get; set; }

        string DepositorDate { get; set; }

        string DepositorName { get; set; }

        string DepositorRouting { get; set; }

        /// <summary>
        /// This is typed as X9ProgressStatus, whereas IX9LibClassic carries the same-named property
        /// as an int.
        /// </summary>
        X9ProgressStatus ProgressStatus { get; set; }

        string LogFile { get; set; }

        Boolean EnableLogging { get; set; }

        Boolean EnableVerboseLogging { get; set; }

        string SourcePickFile { get; set; }

        /// <summary>
        /// The obsolete StartProgressDialog and StopProgressDialog methods point callers to this
        /// flag and to ProgressCallback.
        /// </summary>
        Boolean ShowProgressDialog { get; set; }

        /// <summary>
        /// This property is of delegate type X9ProgressDelegate and has both get and set, so a
        /// caller can replace or read back the callback.
        /// </summary>
        X9ProgressDelegate ProgressCallback { get; set; }

        /// <summary>
        /// This property and the next two are get-only, so clients can read the state of the last
        /// call but cannot assign it through this interface.
        /// </summary>
        TimeSpan LastProcessTime { get; }

        string LastMessage { get; }

        X9Result LastResult { get; }

        /// <summary>
        /// There are six independent X/Y int pairs, one per field name. The interface places no
        /// range or unit on them.
        /// </summary>
        int XDepositorRouting { get; set; }

        int YDepositorRouting { get; set; }

        int XAccountNumber { get; set; }

        int YAccountNumber { get; set; }

        int XDepositorName { get; set; }

        int YDepositorName { get; set; }

        int XDepositorDate { get; set; }

        int YDepositorDate { get; set; }

        int XAmount { get; set; }

        int YAmount { get; set; }

        int XItemCount { get; set; }

        int YItemCount { get; set; }

        /// <summary>
        /// There are three separate totaling schemes, for credit items, credit images and credit
        /// amount, and all three share the X9TotalingScheme enum.
        /// </summary>
        X9TotalingScheme CreditItemTotalScheme { get; set; }

        X9TotalingScheme CreditImageTotalScheme { get; set; }

        X9TotalingScheme CreditAmountTotalScheme { get; set; }

        /// <summary>
        /// This gives a text form and an int form of the days left. Both are get-only.
        /// </summary>
        string LicenseDaysLeftText { get; }

        int LicenseDaysLeft { get; }

        string VersionText { get; }

        // Methods
        X9Result WriteReturn(string fileName, string listFileName, string creatorRouting, string creatorDate, string sequence);
        /// <summary>
        /// The record, field and occurrence triple is the same addressing that FindPick, GetField,
        /// SetField and the obsolete WriteReturnToForwardFindList take.
        /// </summary>
        X9Result WriteReturnFindList(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, int record, int field, int occurrence);
        X9Result WriteReturnAll(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, string returnCode, int occurrence);
        /// <summary>
        /// This takes no auxFileName. It addresses one item by the cashLetter, bundle and item
        /// indices, in contrast to the list-based WriteReturn variants.
        /// </summary>
        X9Result WriteReturnItem(string fileName, string creatorRouting, string creatorDate, string returnCode, int cashLetter, int bundle, int item, string sequence);
        X9Result WriteReturnToForward(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence);
        /// <summary>
        /// Obsolete only produces compiler warnings for .NET callers. COM clients see no warning,
        /// and the member keeps its vtable slot.
        /// </summary>
        [Obsolete("WriteReturnToForwardFindList has been deprecated, and is now obsolete. Use WriteReturnFindList instead.")]
        X9Result WriteReturnToForwardFindList(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, int record, int field, int occurrence);
        [Obsolete("WriteReturnToForwardAll has been deprecated, and is now obsolete. Use WriteReturnAll instead.")]
        X9Result WriteReturnToForwardAll(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, string returnCode, int occurrence);
        X9Result WriteReturnToForwardItem(string fileName, string creatorRouting, string creatorDate, string returnCode, int cashLetter, int bundle, int item, string sequence);
        /// <summary>
        /// The three enum parameters have the same types as the out values of GetFileType, so a
        /// caller can pass that method's results straight in.
        /// </summary>
        X9Result ConvertFromCsv(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder);
        X9Result ConvertToCsvSit(string fileName);
        /// <summary>
        /// The List variants take an auxFileName, and the Item variants take a cashLetter, bundle
        /// and item position instead.
        /// </summary>
        X9Result ListCopy(string fileName, string auxFileName);
        X9Result ItemCopy(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result ListDelete(string fileName, string auxFileName);
        X9Result ItemDelete(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result Split(string fileName);
        X9Result SplitCashLetter(string fileName);
        /// <summary>
        /// The Csv and 937 append and prepend methods share one signature: a target file, an aux
        /// file and a cashLetter, bundle and item position.
        /// </summary>
        X9Result AppendCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result PrependCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result Append937(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result Prepend937(string fileName, string auxFileName, int cashLetter, int bundle, int item);
        X9Result TestBalance(string fileName);
        X9Result Balance(string fileName);
        /// <summary>
        /// GetField and SetField take the same seven addressing arguments and differ only in
        /// whether data comes out or goes in. SetAllFields drops the cashLetter, bundle, item and
        /// occurrence values.
        /// </summary>
        X9Result GetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, out string data);
        X9Result SetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, string data);
        X9Result SetAllFields(string fileName, int record, int field, string data);
        X9Result SelectList937(string fileName, string auxFileName);
        X9Result SelectItem937(string fileName, int cashLetter, int bundle, int item);
        X9Result SelectItemCsv(string fileName, int cashLetter, int bundle, int item);
        X9Result SelectListCsv(string fileName, string auxFileName);
        X9Result Sort(string fileName, int fileSetIndex);
        X9Result SortBofd(string fileName, int fileSetIndex, string auxFileName);
        X9Result SortBofdAccount(string fileName, int fileSetIndex, string auxFileName);
        X9Result SortPayor(string fileName, int fileSetIndex, string auxFileName);
        /// <summary>
        /// TestDup and TestAddDup share one signature. Both take a history file name and return
        /// text through data.
        /// </summary>
        X9Result TestDup(string fileName, string histName, out string data);
        X9Result TestAddDup(string fileName, string histName, out string data);
        X9Result Template(string fileName, string destinationRouting, string creatorRouting, int cashLetter, int bundle, int item, int record, int field, string data, int fileSetIndex);
        /// <summary>
        /// This reports encoding and two byte orders as out values. It does not read any property
        /// set on this interface.
        /// </summary>
        X9Result GetFileType(string fileName, out X9CharType encoding, out X9ByteOrder byteOrder, out X9ByteOrder tifByteOrder);
        X9Result CutterSort(string fileName, int nUp);
        X9Result ConvertToNsfSit(string fileName);
        [Obsolete("ConvertToNsfMit is not implemented and currently creates an NsfSit formatted file. Use ConvertToNsfSit instead.")]
        X9Result ConvertToNsfMit(string fileName);
        X9Result ConvertFromNsf(string fileName, string destinationRouting, string creatorRouting, string sequence, Boolean fed, X9CharType srcEncoding, X9ByteOrder srcByteOrder);
        X9Result FindPick(string fileName, string auxFileName, int record, int field, int occurrence);
        X9Result ConvertToCsvBlob(string fileName);
        X9Result ConvertToCatalyst(string fileName);
        X9Result ConvertToNsfBlob(string fileName);
        X9Result ConvertFrom937(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder, Boolean convertImages, Boolean nonABAtoCredit);
        X9Result ConvertTo180(string fileName, Boolean nonABAtoCredit);
        /// <summary>
        /// TestPrintReady, TestExchangeReady and TestDebug return their text together with a
        /// separate int length.
        /// </summary>
        X9Result TestPrintReady(string fileName, out string data, out int dataLength);
        X9Result TestExchangeReady(string fileName, out string data, out int dataLength);
        X9Result Verify937ToNsfBlob(string fileName, X9VerifyMode mode, int processes);
        X9Result MergeCashLetters(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder, Boolean convertImages, Boolean nonABAtoCredit);
        X9Result MergeBundles(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder, Boolean convertImages, Boolean nonABAtoCredit);
        X9Result LimitBundles(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder, Boolean convertImages, Boolean nonABAtoCredit);
        /// <summary>
        /// A COM type library has no overloading, so exported overloads such as this MergeFiles
        /// pair, GetLicenseInfo and UsersAvailable are renamed in the exported type library.
        /// </summary>
        [Obsolete("MergeFiles with X9CharType and X9ByteOrder has been deprecated, and is now obsolete.")]
        X9Result MergeFiles(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, Boolean convertImages, Boolean nonABAtoCredit);
        X9Result MergeFiles(string fileName, Boolean convertImages, Boolean nonABAtoCredit);
        X9Result Merge(string fileName);
        /// <summary>
        /// This has the same parameters as ConvertFrom937, plus an inputData string passed in and
        /// an outputData string and its length returned.
        /// </summary>
        X9Result ConvertFrom937Ex(string fileName, X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder, Boolean convertImages, Boolean nonABAtoCredit, string inputData, out string outputData, out int outputDataLength);
        /// <summary>
        /// This turns any X9Result, for example LastResult, into message text.
        /// </summary>
        X9Result GetMessage(X9Result result, out string message);
        X9Result GetLicense(out string expirationDate, out int x937, out int speed3, out int speed4, out int speed5);
        X9Result GetLicenseEx(out string expirationDate, out int x9TQ, out int ampLib, out uint ampLicenseBits, out int spare1, out int spare2);
        X9Result GetLicenseInfo(out string expirationDate, out uint LicData);
        /// <summary>
        /// This overload reports the authorizations as a Boolean array whose length the interface
        /// does not fix.
        /// </summary>
        X9Result GetLicenseInfo(out Boolean isTemporary, out string sExpDate, out Boolean[] auth);
        X9Result GetLicenseInfo(out X9LicenseInfo info);
        [Obsolete("StartProgressDialog has been deprecated, and is now obsolete. Use ShowProgressDialog=true and/or ProgressCallback instead.")]
        X9Result StartProgressDialog(IntPtr hWnd, int hst, string title);
        [Obsolete("StopProgressDialog has been deprecated, and is now obsolete. Use ShowProgressDialog=false and/or ProgressCallback instead.")]
        X9Result StopProgressDialog();
        X9Result CreateNotCorrectableList(string fileName);
        X9Result CreateNotCorrectableListEx(string fileName, X9CorrectType correctType);
        [Obsolete("GetCOMVersion has been deprecated, and is now obsolete. Use GetVersion instead.")]
        X9Result GetCOMVersion(out string version, out int major1, out int major2, out int minor1, out int minor2);
        X9Result GetVersion(out string version, out int major1, out int major2, out int minor1, out int minor2);
        X9Result GetAmpLibVersion(out string version, out int major1, out int major2, out int minor1, out int minor2);
        X9Result ConvertToSOP(string fileName);
        X9Result TestDebug(string fileName, out string textResult, out int length);
        /// <summary>
        /// SecurityEnableAppsFile and SecurityEnableAppsFileWc have the same signature. Both take
        /// two 64-bit unsigned values, p1 and p2.
        /// </summary>
        X9Result SecurityEnableAppsFile(string fileName, int productCode, string userDefinitionName, ulong p1, ulong p2);
        X9Result SecurityEnableAppsFileWc(string fileName, int productCode, string userDefinitionName, ulong p1, ulong p2);
        X9Result ConvertFromMal(string fileName);
        X9Result ConvertToMal(string fileName);
        X9Result SetEndorseDimensions(double endorseTextBoxWidth, double endorseTextBoxHeight, double endorseRightOffset, double endorseBottomOffset);
        X9Result SetEndorseOptions(X9EndorseType endorseType, string endorseFont, string endorseDrawingOptions);
        X9Result Endorse937(string fileName, string bankRouting, string bankName, string depositorAccountNumber, string depositorName);
        X9Result CanadianEndorse937(string fileName, string bankName);
        X9Result ConvertToUCD(string fileName);
        /// <summary>
        /// disableAmount is a Boolean here. The count found comes back through duplicateCount
        /// alongside the X9Result.
        /// </summary>
        X9Result SortDetectDups(string fileName, Boolean disableAmount, int startItem, out int duplicateCount);
        /// <summary>
        /// There are five independent X9SortOrder values, one each for route, account, check
        /// number, amount and special, plus a putData string.
        /// </summary>
        X9Result SortMicrFields(string fileName, X9SortOrder routeSortOrder, X9SortOrder accountSortOrder, X9SortOrder checkSortOrder, X9SortOrder amountSortOrder, X9SortOrder specialSortOrder, string putData);
        X9Result GetHeaderInFile(string fileName, out string immedDestRouting, out string immedOrigRouting, out string immedDestName, out string immedOrigName, out string fileCreationDate, out string fileCreationTime, out string fileIDModifier);
        /// <summary>
        /// amount is a long, so a total above the 32-bit int range still fits.
        /// </summary>
        X9Result GetItemsInFile(string fileName, out int items, out int cashLetters, out int records, out long amount);
        X9Result GroupAccount(string fileName, int fileSetIndex, string auxFileName);
        [Obsolete("StartProgressDialogEx has been deprecated, and is now obsolete. Use ShowProgressDialog=true and/or ProgressCallback instead.")]
        X9Result StartProgressDialogEx(IntPtr hWnd, int hst, string strTitle);
        [Obsolete("StopProgressDialogEx has been deprecated, and is now obsolete. Use ShowProgressDialog=false and/or ProgressCallback instead.")]
        X9Result StopProgressDialogEx();
        [Obsolete("UpdateProgressDialog has been deprecated, and is now obsolete. Use ShowProgressDialog=true and/or ProgressCallback instead.")]
        X9Result UpdateProgressDialog(IntPtr hWnd, int hst, int totalItems, int currentItem, int totalStages, int currentStage, string stageDescription);
        [Obsolete("EnableTrace has been deprecated, and is now obsolete. Use EnableVerboseLogging instead.")]
        X9Result EnableTrace(string traceFile, Boolean traceEnableFlag);
        [Obsolete("OutputTraceMessage has been deprecated, and is now obsolete. Use LogMessage() instead.")]
        X9Result OutputTraceMessage(string traceMessage);
        X9Result LogMessage(string message);
        X9Result LogErrorMessage(string message);
        X9Result ConvertFromUCD(string fileName);
        X9Result ParseAccount(string formatData, string inAuxOnUs, string inOnUs, out string outAuxOnUs, out string outOnUs, out string outAccount, out string outNotAccount, out int accountType);
        X9Result ParseAccountCheckTrans(string auxOnUs, string onUs, out string account, out string checknum, out string transcode);
        /// <summary>
        /// This uses the LicProductCode and LicAvailability types from MelsaRia.Licensing, where
        /// IX9LibClassic passes plain ints.
        /// </summary>
        X9Result GetLicenseAvailability(LicProductCode productCode, out LicAvailability availability, out string msg);
        X9Result MicrParse(string source, string char_translator, out string auxOnus, out string epc, out string route, out string onus, out string amount);
        X9Result SortItems(string fileName, int record, int field);
        /// <summary>
        /// The count and pointer returned by LoadTOC are exactly the tocCount and pToc inputs that
        /// GetFieldTOC takes. UnLoadTOC accepts the same pointer back, so the three are used in
        /// that order.
        /// </summary>
        X9Result LoadTOC(string fileName, out int tocCount, out UIntPtr pToc);
        X9Result UnLoadTOC(UIntPtr pToc);
        X9Result GetFieldTOC(int tocCount, UIntPtr pToc, string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, out string data);
        X9Result BadCharCorrection(string fileName);
        X9Result ConvertFromImages(string folder, Boolean recursive);
        /// <summary>
        /// The two overloads differ only in whether a LicProductCode is given.
        /// </summary>
        X9Result UsersAvailable(LicProductCode productCode, out Boolean concurrentEnvironment, out int available);
        X9Result UsersAvailable(out Boolean concurrentEnvironment, out int available);
        X9Result MicrCorrection(string fileName, string auxFileName);
        /// <summary>
        /// This is one of the few methods that returns a result type other than X9Result. It works
        /// on an in-memory image byte array, not a file.
        /// </summary>
        MicrMatchResult MicrMatch(MicrFields micrFields, MicrFieldsConfidence minConfidences, int minCharConfidence, byte[] image);
        /// <summary>
        /// char_translator is an optional parameter, so .NET callers may omit it.
        /// </summary>
        X9Result MicrRead(byte[] image, out string auxOnus, out string epc, out string route, out string onus, out string amount, out int confidence, string char_translator = "");
        X9Result Delete61Items(string from937File, X9CharType encoding, X9ByteOrder byteOrder, X9ByteOrder tiffByteOrder);
        /// <summary>
        /// This returns a string array directly, with no X9Result, and ampOnly selects the subset.
        /// </summary>
        string[] CurrentModules(bool ampOnly);
    }
}
