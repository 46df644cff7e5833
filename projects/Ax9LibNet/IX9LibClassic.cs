/*
 * Declares an older dual COM interface for the same library in integer form. Every method returns
 * a plain int, options that IX9Lib types as enums or Boolean are passed as int, and string
 * parameters are mostly marked explicitly for BSTR marshaling. As with IX9Lib, properties hold the
 * settings and methods carry out the operations, but there are fewer properties here and all of
 * them have both get and set. Late-bound callers reach members by name through IDispatch, while
 * early-bound callers depend on the Guid, the member order and these exact signatures. Two stop
 * methods are marked PreserveSig, which changes how their int result reaches the COM caller.
 */
namespace MelsaRia.X9Lib
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[SuppressMessage("ReSharper", "InconsistentNaming")]

	[ComVisible(true)]
	[Guid("002361A0-C20A-452C-A133-906B576E05DF")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IX9LibClassic
	{
		string WorkingDirectory { get; set; }

		int VersionSourceRecord61 { get; set; }

		int VersionDestRecord61 { get; set; }

		string AccountNumber { get; set; }

		string DestinationFile { get; set; }

		string PickFile { get; set; }

		string ReportFile { get; set; }

		int RepairThreshold { get; set; }

		/// <summary>
		/// RepairImages is an int here. Callers pass a numeric flag where IX9Lib takes a Boolean.
		/// </summary>
		int RepairImages { get; set; }

		int MaxImageSize { get; set; }

		int MaxBundleItems { get; set; }

		string AuxillaryFile { get; set; }

		string CashLetterID { get; set; }

		/// <summary>
		/// These three lowercase names differ from the capitalized properties in IX9Lib, so
		/// early-bound code written against one interface does not compile against the other
		/// unchanged.
		/// </summary>
		string creatorDate { get; set; }

		string creatorRouting { get; set; }

		string SequenceNumber { get; set; }

		string destinationRouting { get; set; }

		string LogFile { get; set; }

		/// <summary>
		/// FederalFormat, ProgressStatus and EnableLogging are ints here. The IX9Lib counterparts
		/// use Boolean or X9ProgressStatus.
		/// </summary>
		int FederalFormat { get; set; }

		string AnalysisFile { get; set; }

		int ProgressStatus { get; set; }

		int EnableLogging { get; set; }

		string SourcePickFile { get; set; }

		/// <summary>
		/// [In] with BStr means each string is converted to a BSTR for the call and not copied back
		/// afterward.
		/// </summary>
		int WriteReturn(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName,
			[In] [MarshalAs(UnmanagedType.BStr)]
			string creatorRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string creatorDate, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string sequence);

		/// <summary>
		/// String is the same type as string. The parameter order matches IX9Lib.WriteReturnItem.
		/// </summary>
		int WriteReturnItem(
			[In][MarshalAs(UnmanagedType.BStr)]
			String fileName,
			[In][MarshalAs(UnmanagedType.BStr)]
			String creatorRouting,
			[In][MarshalAs(UnmanagedType.BStr)]
			String creatorDate,
			[In][MarshalAs(UnmanagedType.BStr)]
			String returnCode,
			int cashLetter,
			int bundle,
			int item,
			[In][MarshalAs(UnmanagedType.BStr)]
			String sequence);

		/// <summary>
		/// The encoding and byte orders arrive as raw ints, so the numeric value of the caller's
		/// enum member is what crosses the interface.
		/// </summary>
		int ConvertFromCsv(
			[In] [MarshalAs(UnmanagedType.BStr)]
			string fileName,
			[In] int srcEncoding,
			[In] int srcByteOrder,
			[In] int tifByteOrder);

		int ConvertToCsvSit([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int ListCopy(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		int ItemCopy(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int ListDelete(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		int ItemDelete(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int Split([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int SplitCashLetter([In] [MarshalAs(UnmanagedType.BStr)]
			string fileName);

		int AppendCsv(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int PrependCsv(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int Append937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int Prepend937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int TestBalance([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int Balance([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// For an [Out] BStr the callee supplies the BSTR, and the interop marshaler turns it into
		/// the managed string for data.
		/// </summary>
		int GetField(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item, 
			[In] int record, 
			[In] int field, 
			[In] int occurrence, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string data);

		int SetField(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item, 
			[In] int record, 
			[In] int field, 
			[In] int occurrence, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string data);

		int SelectList937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		int SelectItem937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int SelectItemCsv(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item);

		int SelectListCsv(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		/// <summary>
		/// Sort and Merge take the same shapes as in IX9Lib, with only the return narrowed to int.
		/// </summary>
		int Sort(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int fileSetIndex);

		int Merge([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int TestDup(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string histName, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string data);

		int TestAddDup(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string histName, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string data);

		int Template(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string outFile, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string destinationRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string creatorRouting, 
			[In] int cashLetter, 
			[In] int bundle, 
			[In] int item, 
			[In] int record, 
			[In] int field, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string data, 
			[In] int fileSetIndex);

		/// <summary>
		/// The three int outs are in the same order as the int parameters of ConvertFromCsv, so
		/// they can be passed straight through.
		/// </summary>
		int GetFileType(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[Out] out int encodg, 
			[Out] out int byteOrder, 
			[Out] out int tifByteOrder);

		int CutterSort(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int nUp);

		/// <summary>
		/// This returns the version as text plus four separate int parts.
		/// </summary>
		int GetVersion(
			[Out][MarshalAs(UnmanagedType.BStr)]
			out string strVersion,
			[Out] out int major1,
			[Out] out int major2,
			[Out] out int minor1,
			[Out] out int minor2);

		int ConvertToNsfSit([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// fed is marshaled as UnmanagedType.Bool, a 4-byte Win32 BOOL where zero is false and
		/// nonzero is true, rather than the 2-byte VARIANT_BOOL used by default for COM.
		/// </summary>
		int ConvertFromNsf(
			string fileName,
			[In] [MarshalAs(UnmanagedType.BStr)]
			string destinationRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string creatorRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string sequence, 
			[In, MarshalAs(UnmanagedType.Bool)] 
			bool fed, 
			[In] int srcEncoding, 
			[In] int srcByteOrder);

		/// <summary>
		/// This writes one data value for the given record and field and takes no cashLetter,
		/// bundle or item position.
		/// </summary>
		int SetAllFields(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int record, 
			[In] int field, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string data);

		int FindPick(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] int record, 
			[In] int field, 
			[In] int occurrence);

		/// <summary>
		/// This has the same addressing triple as FindPick, preceded by the same creator and
		/// sequence strings that WriteReturn takes.
		/// </summary>
		int WriteReturnFindList(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string creatorRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string creatorDate, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string sequence, 
			[In] int record, 
			[In] int field, 
			[In] int occurrence);

		int ConvertToCsvBlob([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int ConvertToNsfBlob([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// convertImages and nonABAtoCredit are ints here, whereas IX9Lib declares both as Boolean.
		/// </summary>
		int ConvertFrom937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int tifByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit);

		int ConvertTo180(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int nonABAtoCredit);

		/// <summary>
		/// The length comes back in its own out int next to the textResult BSTR.
		/// </summary>
		int TestPrintReady(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string textResult, 
			[Out] out int length);

		int TestExchangeReady(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string textResult, 
			[Out] out int length);

		/// <summary>
		/// IRDMode is the int form of the X9VerifyMode value that IX9Lib.Verify937ToNsfBlob takes.
		/// </summary>
		int Verify937ToNsfBlob(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int IRDMode, 
			[In] int processes);

		int MergeCashLetters(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int tifByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit);

		int MergeBundles(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int tifByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit);

		int LimitBundles(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int tifByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit);

		/// <summary>
		/// Only this MergeFiles form exists here. It has encoding and byte order but no
		/// tifByteOrder.
		/// </summary>
		int MergeFiles(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit);

		/// <summary>
		/// putData is passed in as a BSTR, and outputData and its length come back through separate
		/// outs.
		/// </summary>
		int ConvertFrom937Ex(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName,
			[In] int srcEncoding, 
			[In] int srcByteOrder, 
			[In] int tifByteOrder, 
			[In] int convertImages, 
			[In] int nonABAtoCredit, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string putData, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string outputData, 
			[Out] out int outputDataLength);

		/// <summary>
		/// rcVal takes the int code that any method of this interface returned.
		/// </summary>
		int GetMessage(
			[In] int rcVal, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string strMessage);

		int GetLicense(
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string strExpDate, 
			[Out] out int X937, 
			[Out] out int speed3, 
			[Out] out int speed4, 
			[Out] out int speed5);

		/// <summary>
		/// hWnd is pointer-sized. hst and strTitle pass through as an int and a BSTR.
		/// </summary>
		int StartProgressDialog(
			[In] IntPtr hWnd, 
			[In] int hst, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string strTitle);

		/// <summary>
		/// With PreserveSig the int is used as the COM HRESULT itself instead of being returned as
		/// an [out, retval] value. Returning 0 reads as S_OK to the caller, and a negative value
		/// reads as a failure HRESULT. CA1716 is silenced because Stop matches a keyword in Visual
		/// Basic.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
		int StopProgressDialog();

		/// <summary>
		/// The parameters match IX9Lib.SortBofd, although the name is spelled SortBoFD here.
		/// </summary>
		int SortBoFD(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int fileSetIndex, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		/// <summary>
		/// The license bits are a uint, and the two spare values are ints.
		/// </summary>
		int GetLicenseEx(
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string strExpDate, 
			[Out] out int X9TQ, 
			[Out] out int AmpLib, 
			[Out] out uint pAmpLicenseBits, 
			[Out] out int pSpare1, 
			[Out] out int pSpare2);

		int CreateNotCorrectableList([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int GetCOMVersion(
			[Out] [MarshalAs(UnmanagedType.BStr)]
			out string strVersion, 
			[Out] out int major1, 
			[Out] out int major2, 
			[Out] out int minor1, 
			[Out] out int minor2);

		int GetAmpLibVersion(
			[Out] [MarshalAs(UnmanagedType.BStr)]
			out string strVersion,
			[Out] out int major1, 
			[Out] out int major2, 
			[Out] out int minor1, 
			[Out] out int minor2);

		/// <summary>
		/// nType is the int form of the X9CorrectType value that IX9Lib.CreateNotCorrectableListEx
		/// takes.
		/// </summary>
		int CreateNotCorrectableListEx(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int nType);

		int ConvertToSOP([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int TestDebug(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string textResult, 
			[Out] out int length);

		/// <summary>
		/// Only this form exists here. p1 and p2 are 64-bit unsigned values, and product is an int.
		/// </summary>
		int SecurityEnableAppsFile(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int product, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string userDefName, 
			[In] ulong p1, 
			[In] ulong p2);

		int ConvertFromMal([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		int ConvertToMal([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// The string data takes the position where IX9Lib.WriteReturnAll takes returnCode.
		/// </summary>
		int WriteReturnAll(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string creatorRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string creatorDate, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string sequence, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string data, 
			[In] int occurrence);

		/// <summary>
		/// These parameters have no MarshalAs attributes, so the four doubles pass as 8-byte
		/// floating-point values.
		/// </summary>
		int SetEndorseDimensions(
			double dblEndorseTextBoxWidth, 
			double dblEndorseTextBoxHeight, 
			double dblEndorseRightOffset, 
			double dblEndorseBottomOffset);

		/// <summary>
		/// nEndorseType is the int form of the X9EndorseType value used by IX9Lib.
		/// </summary>
		int SetEndorseOptions(
			int nEndorseType, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			String EndorseFont, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string EndorseDrawgOptions);

		int Endorse937(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string BankRouting, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string BankName, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string DepositorAccountNumber, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string DepositorName);

		int ConvertToUCD([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// disableAmount is an int flag here, and the duplicate count comes back through a plain
		/// out int.
		/// </summary>
		int SortDetectDups(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			int disableAmount, 
			int startItem, 
			out int pnDuplicateCount);

		/// <summary>
		/// The five sort orders are ints, taking the place of the X9SortOrder values in IX9Lib.
		/// </summary>
		int SortMicrFields(
			[In] [MarshalAs(UnmanagedType.BStr)]
			string fileName, 
			int routeSortOrder, 
			int accountSortOrder, 
			int checkSortOrder, 
			int amountSortOrder, 
			int specialSortOrder, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string putData);

		/// <summary>
		/// This returns seven separate BSTR outs, all read from the named file in one call.
		/// </summary>
		int GetHeaderInFile(
			[In] [MarshalAs(UnmanagedType.BStr)] string fileName
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string immedDestRouting
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string immedOrigRouting
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string immedDestName
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string immedOrigName
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string fileCreationDate
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string fileCreationTime
				, [Out] [MarshalAs(UnmanagedType.BStr)] out string fileIDModifier);

		/// <summary>
		/// nAmount is a long, so an amount total above the 32-bit int range still fits.
		/// </summary>
		int GetItemsInFile(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[Out] out int nItems, 
			[Out] out int nCashLetters, 
			[Out] out int nRecords, 
			[Out] out long nAmount);

		/// <summary>
		/// GroupAccount and SortPayor take the same fileName, fileSetIndex and auxFileName shape as
		/// SortBoFD.
		/// </summary>
		int GroupAccount(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int fileSetIndex, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		int SortPayor(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName, 
			[In] int fileSetIndex, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string auxFileName);

		/// <summary>
		/// This has the same parameters as StartProgressDialog, and StopProgressDialogEx is its
		/// counterpart.
		/// </summary>
		int StartProgressDialogEx(
			[In] IntPtr hWnd, 
			[In] int hst, 
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string strTitle);

		/// <summary>
		/// This has the same PreserveSig handling as StopProgressDialog: the int is the HRESULT the
		/// COM caller receives.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int StopProgressDialogEx();

		/// <summary>
		/// This takes the same hWnd and hst pair as the Start methods, plus item and stage counters
		/// and a description.
		/// </summary>
		int UpdateProgressDialog(
			[In] IntPtr hWnd, 
			[In] int hst, 
			[In] int nTotalItems, 
			[In] int nCurrentItem, 
			[In] int nTotalStages, 
			[In] int nCurrentStage,
			[In] [MarshalAs(UnmanagedType.BStr)]
			String strStageDescription);

		/// <summary>
		/// traceEnableFlag is an int, whereas IX9Lib uses a Boolean for the same position.
		/// </summary>
		int EnableTrace(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			String traceFile, 
			[In] int traceEnableFlag);

		int OutputTraceMessage([In] [MarshalAs(UnmanagedType.BStr)] 
			string traceMessage);

		int ConvertFromUCD([In] [MarshalAs(UnmanagedType.BStr)] 
			string fileName);

		/// <summary>
		/// This returns five outputs from three inputs, with accountType as a plain int.
		/// </summary>
		int ParseAccount(
			[In] [MarshalAs(UnmanagedType.BStr)] 
			string formatData, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string auxOnUsField, 
			[In] [MarshalAs(UnmanagedType.BStr)]
			string onUsField, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string outAuxOnUs, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string outOnUs,
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string outAccount, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string outNotAccount, 
			[Out] out int accountType);

		/// <summary>
		/// UnmanagedType.I4 makes the product code an explicit 32-bit int. infoType and info stand
		/// in for the typed LicAvailability and message of IX9Lib.
		/// </summary>
		int GetLicenseAvailability(
			[In] [MarshalAs(UnmanagedType.I4)] int productCode, 
			[Out] out int infoType, 
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string info);

		/// <summary>
		/// This is the only GetLicenseInfo form here. It matches the IX9Lib overload that takes an
		/// expiration date and a uint.
		/// </summary>
		int GetLicenseInfo(
			[Out] [MarshalAs(UnmanagedType.BStr)] 
			out string expirationDate, 
			[Out] out uint ax9LicenseBits);
	}
}
