/*
 * Exposes an X9 file library to COM clients by wrapping one inner IX9Lib object created in the
 * constructor and forwarding most properties and calls to it. The wrapper stores no state of its
 * own: every property reads or writes the inner object, so settings made here shape the operations
 * called afterwards. Across the boundary it uses only COM-friendly types. Bool settings and flags
 * become ints through axConvert, library enums are cast to and from int, and each X9Result is
 * returned as its int value. Out parameters are passed straight through, except where an enum or
 * bool out value must first land in a typed local and then be cast.
 */
using System;
using System.Runtime.InteropServices;
using MelsaRia.Tools;
using MelsaRia.Licensing;

namespace MelsaRia.X9Lib
{
	/// <summary>
	/// COM registration: the fixed Guid is the class id and the ProgId is the name late-bound
	/// clients create it by, so changing either breaks clients that are already registered.
	/// ClassInterfaceType.None means no class interface is generated, so COM callers see only the
	/// members of IX9LibClassic.
	/// </summary>
	[ProgId("MelsaRia.X9LibClassic"),
	ClassInterface(ClassInterfaceType.None),
	Guid("B6C600F2-C281-4BDA-99A2-82CE1843D632"),
	ComVisible(true)]
	public sealed class X9LibClassic : IX9LibClassic
	{
		/// <summary>
		/// The single inner object that every member dereferences. Because the field is public, a
		/// caller can swap the implementation; setting it to null makes every later property or
		/// call throw NullReferenceException.
		/// </summary>
		public IX9Lib ax9;

		/// <summary>
		/// COM activation through the ProgId needs a public parameterless constructor. The inner
		/// library is built here, so each COM instance gets its own independent set of settings.
		/// </summary>
		public X9LibClassic()
		{
			ax9 = new X9Lib();
		}

		#region Properties
		/// <summary>
		/// Each property below is a pass-through with no caching. A value set through another
		/// reference to the same ax9 object is therefore visible here at once.
		/// </summary>
		public string WorkingDirectory
		{
		    get
		    {
		    	return ax9.WorkingDirectory;
		    }
		    set
		    {
						ax9.WorkingDirectory = value;
		    }
		}

		/// <summary>
		/// Ints pass through unchanged, with no range check at this layer; validation, if any, is
		/// left to the inner library.
		/// </summary>
		public int VersionSourceRecord61
		{
		    get
		    {
		    	return ax9.VersionSourceRecord61;
		    }
		    set
		    {
		    	ax9.VersionSourceRecord61 = value;
		    }
		}
		public int VersionDestRecord61
		{
		    get
		    {
		    	return ax9.VersionDestRecord61;
		    }
		    set
		    {
		    	ax9.VersionDestRecord61 = value;
		    }
		}
		public string AccountNumber
		{
		    get
		    {
		    	return ax9.AccountNumber;
		    }
		    set
		    {
		    	ax9.AccountNumber = value;
		    }
		}
		public string DestinationFile
		{
		    get
		    {
		    	return ax9.DestinationFile;
		    }
		    set
		    {
		    	ax9.DestinationFile = value;
		    }
		}
		public string PickFile
		{
		    get
		    {
		    	return ax9.PickFile;
		    }
		    set
		    {
		   		ax9.PickFile = value;
		    }
		}
		public string ReportFile
		{
		    get
		    {
		    	return ax9.ReportFile;
		    }
		    set
		    {
		    	ax9.ReportFile = value;
		    }
		}
		public int RepairThreshold
		{
		    get
		    {
		    	return ax9.RepairThreshold;
		    }
		    set
		    {
		    	ax9.RepairThreshold = value;
		    }
		}
		/// <summary>
		/// The inner property is a bool, but COM callers see an int. axConvert.BoolToInt and
		/// IntToBool decide the mapping, so the int a caller reads back may differ from the one it
		/// wrote.
		/// </summary>
		public int RepairImages
		{
		    get
		    {
		    	return axConvert.BoolToInt(ax9.RepairImages);
		    }
		    set
		    {
		    	ax9.RepairImages = axConvert.IntToBool(value);
		    }
		}
		public int MaxImageSize
		{
		    get
		    {
		    	return ax9.MaxImageSize;
		    }
		    set
		    {
		    	ax9.MaxImageSize = value;
		    }
		}
		public int MaxBundleItems
		{
		    get
		    {
		    	return ax9.MaxBundleItems;
		    }
		    set
		    {
		    	ax9.MaxBundleItems = value;
		    }
		}
		public string AuxillaryFile
		{
		    get
		    {
		    	return ax9.AuxillaryFile;
		    }
		    set
		    {
		    	ax9.AuxillaryFile = value;
		    }
		}
		public string CashLetterID
		{
		    get
		    {
		    	return ax9.CashLetterID;
		    }
		    set
		    {
		    	ax9.CashLetterID = value;
		    }
		}
		/// <summary>
		/// The lower-case name differs only in casing from the inner CreatorDate. Both name the
		/// same stored value, which operations such as WriteReturn can also take as an explicit
		/// argument.
		/// </summary>
		public string creatorDate
		{
		    get
		    {
		    	return ax9.CreatorDate;
		    }
		    set
		    {
		    	ax9.CreatorDate = value;
		    }
		}
		public string creatorRouting
		{
		    get
		    {
		    	return ax9.CreatorRouting;
		    }
		    set
		    {
				ax9.CreatorRouting = value;
		    }
		}
		public string SequenceNumber
		{
		    get
		    {
		    	return ax9.SequenceNumber;
		    }
		    set
		    {
		    	ax9.SequenceNumber = value;
		    }
		}
		public string destinationRouting
		{
		    get
		    {
		    	return ax9.DestinationRouting;
		    }
		    set
		    {
		    	ax9.DestinationRouting = value;
		    }
		}
		/// <summary>
		/// This is the same inner LogFile that EnableTrace overwrites, so whichever of the two is
		/// set last wins.
		/// </summary>
		public string LogFile
		{
		    get
		    {
		    	return ax9.LogFile;
		    }
		    set
		    {
		    	ax9.LogFile = value;
		    }
		}
		/// <summary>
		/// FederalFormat uses the same int-to-bool conversion as RepairImages.
		/// </summary>
		public int FederalFormat
		{
		    get
		    {
		    	return axConvert.BoolToInt(ax9.FederalFormat);
		    }
		    set
		    {
		    	ax9.FederalFormat = axConvert.IntToBool(value);
		    }
		}

		public string AnalysisFile
		{
		    get
		    {
		    	return ax9.AnalysisFile;
		    }
		    set
		    {
		    	ax9.AnalysisFile = value;
		    }
		}

		/// <summary>
		/// Casting an int to X9ProgressStatus does not validate it in C#, so an int outside the
		/// defined members is stored as an unnamed enum value rather than rejected.
		/// </summary>
		public int ProgressStatus
		{
			get
			{
				return (int)ax9.ProgressStatus;
			}
			set
			{
				ax9.ProgressStatus = (X9ProgressStatus)value;
			}
		}

		/// <summary>
		/// EnableLogging is a separate inner flag from EnableVerboseLogging, which only EnableTrace
		/// sets.
		/// </summary>
		public int EnableLogging
		{
			get
			{
				return axConvert.BoolToInt(ax9.EnableLogging);
			}
			set
			{
				ax9.EnableLogging = axConvert.IntToBool(value);
			}
		}

		public string SourcePickFile
		{
			get
			{
				return ax9.SourcePickFile;
			}
			set
			{
				ax9.SourcePickFile = value;
			}
		}

		#endregion

		#region Exposed Functions
		/// <summary>
		/// Each operation below returns the inner X9Result cast to int. A caller can pass that int
		/// to GetMessage to get the text that goes with it.
		/// </summary>
		public int WriteReturn(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence)
		{
			return (int)ax9.WriteReturn(fileName, auxFileName, creatorRouting, creatorDate, sequence);
		}
		public int WriteReturnItem(string fileName, string creatorRouting, string creatorDate, string returnCode, int cashLetter, int bundle, int item, string sequence)
		{
			return (int)ax9.WriteReturnItem(fileName, creatorRouting, creatorDate, returnCode, cashLetter, bundle, item, sequence);
		}
		/// <summary>
		/// The three ints are cast straight to X9CharType and X9ByteOrder with no range check.
		/// Callers must send the numeric values of those enums, such as the ones GetFileType
		/// reports.
		/// </summary>
		public int ConvertFromCsv(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder)
		{
			return (int)ax9.ConvertFromCsv(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder);
		}
		public int ConvertToCsvSit(string fileName)
		{
			return (int)ax9.ConvertToCsvSit(fileName);
		}
		public int ListCopy(string fileName, string auxFileName)
		{
			return (int)ax9.ListCopy(fileName, auxFileName);
		}
		public int ItemCopy(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.ItemCopy(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int ListDelete(string fileName, string auxFileName)
		{
			return (int)ax9.ListDelete(fileName, auxFileName);
		}
		public int ItemDelete(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.ItemDelete(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int Split(string fileName)
		{
			return (int)ax9.Split(fileName);
		}
		public int SplitCashLetter(string fileName)
		{
			return (int)ax9.SplitCashLetter(fileName);
		}
		public int AppendCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.AppendCsv(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int PrependCsv(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.PrependCsv(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int Append937(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.Append937(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int Prepend937(string fileName, string auxFileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.Prepend937(fileName, auxFileName, cashLetter, bundle, item);
		}
		public int TestBalance(string fileName)
		{
			return (int)ax9.TestBalance(fileName);
		}
		public int Balance(string fileName)
		{
			return (int)ax9.Balance(fileName);
		}
		/// <summary>
		/// The out string comes straight from the inner call, and the returned code says whether it
		/// holds a field value.
		/// </summary>
		public int GetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, out string data)
		{
			return (int)ax9.GetField(fileName, cashLetter, bundle, item, record, field, occurrence, out data);
		}
		public int SetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, string data)
		{
			return (int)ax9.SetField(fileName, cashLetter, bundle, item, record, field, occurrence, data);
		}
		public int SelectList937(string fileName, string auxFileName)
		{
			return (int)ax9.SelectList937(fileName, auxFileName);
		}
		public int SelectItem937(string fileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.SelectItem937(fileName, cashLetter, bundle, item);
		}
		public int SelectItemCsv(string fileName, int cashLetter, int bundle, int item)
		{
			return (int)ax9.SelectItemCsv(fileName, cashLetter, bundle, item);
		}
		public int SelectListCsv(string fileName, string auxFileName)
		{
			return (int)ax9.SelectListCsv(fileName, auxFileName);
		}
		public int Sort(string fileName, int fileSetIndex)
		{
			return (int)ax9.Sort(fileName, fileSetIndex);
		}
		public int Merge(string fileName)
		{
			return (int)ax9.Merge(fileName);
		}
		/// <summary>
		/// TestDup and TestAddDup share one signature, and each hands back both a result code and
		/// the out text produced by the inner call.
		/// </summary>
		public int TestDup(string fileName, string histName, out string data)
		{
			return (int)ax9.TestDup(fileName, histName, out data);
		}
		public int TestAddDup(string fileName, string histName, out string data)
		{
			return (int)ax9.TestAddDup(fileName, histName, out data);
		}
		public int Template(string outFile, string destinationRouting, string creatorRouting, int cashLetter, int bundle, int item, int record, int field, string data, int fileSetIndex)
		{
			return (int)ax9.Template(outFile, destinationRouting, creatorRouting, cashLetter, bundle, item, record, field, data, fileSetIndex);
		}

		/// <summary>
		/// A C# out argument must match the parameter type exactly, so the enum results cannot bind
		/// to the int outs directly. They land in typed locals first, and the initial new() values
		/// are overwritten by the call.
		/// </summary>
		public int GetFileType(string fileName, out int encoding, out int byteOrder, out int tifByteOrder)
		{
			X9CharType x9CharType=new X9CharType();
			X9ByteOrder x9ByteOrder=new X9ByteOrder();
			X9ByteOrder x9TifByteOrder=new X9ByteOrder();

			X9Result result = ax9.GetFileType(fileName, out x9CharType, out x9ByteOrder, out x9TifByteOrder);

			// These casts give the numeric enum values, which callers can feed back as
			// srcEncoding, srcByteOrder and tifByteOrder to the conversion methods.
			encoding = (int)x9CharType;
			byteOrder = (int)x9ByteOrder;
			tifByteOrder = (int)x9TifByteOrder;

			return (int)result;
		}

		public int CutterSort(string fileName, int nUp)
		{
			return (int)ax9.CutterSort(fileName, nUp);
		}

		/// <summary>
		/// Version data from the inner library is passed through unchanged in both the string and
		/// the four numeric parts.
		/// </summary>
		public int GetVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
		{
			return (int)ax9.GetVersion(out strVersion, out major1, out major2, out minor1, out minor2);
		}

		public int ConvertToNsfSit(string fileName)
		{
			return (int)ax9.ConvertToNsfSit(fileName);
		}

		/// <summary>
		/// Unlike most flags here, fed is already a bool and is passed unconverted, while the
		/// encoding and byte order are cast to enums as in ConvertFromCsv.
		/// </summary>
		public int ConvertFromNsf(string fileName, string destinationRouting, string creatorRouting, string sequence, bool fed, int srcEncoding, int srcByteOrder)
		{
			return (int)ax9.ConvertFromNsf(fileName, destinationRouting, creatorRouting, sequence, fed, (X9CharType)srcEncoding, (X9ByteOrder) srcByteOrder);
		}

		public int SetAllFields(string fileName, int record, int field, string data)
		{
			return (int)ax9.SetAllFields(fileName, record, field, data);
		}

		public int FindPick(string fileName, string auxFileName, int record, int field, int occurrence)
		{
			return (int)ax9.FindPick(fileName, auxFileName, record, field, occurrence);
		}

		public int WriteReturnFindList(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, int record, int field, int occurrence)
		{
			return (int)ax9.WriteReturnFindList(fileName, auxFileName, creatorRouting, creatorDate, sequence, record, field, occurrence);
		}

		public int ConvertToCsvBlob(string fileName)
		{
			return (int)ax9.ConvertToCsvBlob(fileName);
		}

		public int ConvertToNsfBlob(string fileName)
		{
			return (int)ax9.ConvertToNsfBlob(fileName);
		}

		/// <summary>
		/// The two int flags go through IntToBool and the three ints are cast to enums before the
		/// call. MergeCashLetters, MergeBundles and LimitBundles below follow the same pattern.
		/// </summary>
		public int ConvertFrom937(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
		{
			return (int)ax9.ConvertFrom937(fileName, (X9CharType)srcEncoding, (X9ByteOrder) srcByteOrder, (X9ByteOrder) tifByteOrder,
				axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
		}

		public int ConvertTo180(string fileName, int nonABAtoCredit)
		{
			return (int)ax9.ConvertTo180(fileName, axConvert.IntToBool(nonABAtoCredit));
		}
	
		public int TestPrintReady(string fileName, out string textResult, out int length)
		{
			return (int)ax9.TestPrintReady(fileName, out textResult, out length);
		}

		public int TestExchangeReady(string fileName, out string textResult, out int length)
		{
			return (int)ax9.TestExchangeReady(fileName, out textResult, out length);
		}

		/// <summary>
		/// IRDMode is cast to X9VerifyMode without validation, and processes is passed unchanged.
		/// </summary>
		public int Verify937ToNsfBlob(string fileName, int IRDMode, int processes)
		{
			return (int)ax9.Verify937ToNsfBlob(fileName, (X9VerifyMode) IRDMode, processes);
		}

		public int MergeCashLetters(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
		{
			return (int)ax9.MergeCashLetters(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder,
				axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
		}

		public int MergeBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
		{
			return (int)ax9.MergeBundles(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder,
				axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
		}

		public int LimitBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
		{
			return (int)ax9.LimitBundles(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder,
				axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
		}

		/// <summary>
		/// Only convertImages and nonABAtoCredit are converted with IntToBool and sent along with
		/// fileName.
		/// </summary>
		public int MergeFiles(string fileName, int srcEncoding, int srcByteOrder, int convertImages, int nonABAtoCredit)
		{
			return (int)ax9.MergeFiles(fileName, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
		}

		/// <summary>
		/// Same conversions as ConvertFrom937. In addition, putData goes in and outputData with its
		/// length come back through the out parameters.
		/// </summary>
		public int ConvertFrom937Ex(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit,
			string putData, out string outputData, out int outputDataLength)
		{
			return (int)ax9.ConvertFrom937Ex(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder,
				axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit), putData, out outputData, out outputDataLength);
		}

		/// <summary>
		/// rcVal is cast back to X9Result, so a code returned by any method of this class can be
		/// turned into its message text.
		/// </summary>
		public int GetMessage(int rcVal, out string strMessage)
		{
			return (int)ax9.GetMessage((X9Result)rcVal, out strMessage);
		}

		/// <summary>
		/// License details come back through the out parameters. The return value is the result
		/// code of the query itself.
		/// </summary>
		public int GetLicense(out string strExpDate, out int X937, out int speed3, out int speed4, out int speed5)
		{
			return (int)ax9.GetLicense(out strExpDate, out X937, out speed3, out speed4, out speed5);
		}

		/// <summary>
		/// The window handle and hst are forwarded as given. StopProgressDialog is the matching
		/// call to end the dialog started here.
		/// </summary>
		public int StartProgressDialog(IntPtr hWnd, int hst, string strTitle)
		{
			return (int)ax9.StartProgressDialog(hWnd, hst, strTitle);
		}

		public int StopProgressDialog()
		{
			return (int)ax9.StopProgressDialog();
		}

		/// <summary>
		/// The inner method is spelled SortBofd; only the COM-facing name uses BoFD.
		/// </summary>
		public int SortBoFD(string fileName, int fileSetIndex, string auxFileName)
		{
			return (int)ax9.SortBofd(fileName, fileSetIndex, auxFileName);
		}

		/// <summary>
		/// pAmpLicenseBits is a uint so that all 32 bits come through without a sign.
		/// </summary>
		public int GetLicenseEx(out string strExpDate, out int X9TQ, out int AmpLib, out uint pAmpLicenseBits, out int pSpare1, out int pSpare2)
		{
			return (int)ax9.GetLicenseEx(out strExpDate, out X9TQ, out AmpLib, out pAmpLicenseBits, out pSpare1, out pSpare2);
		}

		public int CreateNotCorrectableList(string fileName)
		{
			return (int)ax9.CreateNotCorrectableList(fileName);
		}

		public int GetCOMVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
		{
			return (int)ax9.GetCOMVersion(out strVersion, out major1, out major2, out minor1, out minor2);
		}

		public int GetAmpLibVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
		{
			return (int)ax9.GetAmpLibVersion(out strVersion, out major1, out major2, out minor1, out minor2);
		}

		/// <summary>
		/// nType is cast to X9CorrectType with the same unchecked enum cast used elsewhere.
		/// </summary>
		public int CreateNotCorrectableListEx(string fileName, int nType)
		{
			return (int)ax9.CreateNotCorrectableListEx(fileName, (X9CorrectType)nType);
		}

		public int ConvertToSOP(string fileName)
		{
			return (int)ax9.ConvertToSOP(fileName);
		}

		public int TestDebug(string fileName, out string textResult, out int length)
		{
			return (int)ax9.TestDebug(fileName, out textResult, out length);
		}

		/// <summary>
		/// The two UInt64 values are passed through unchanged; how they are interpreted is up to
		/// the inner library.
		/// </summary>
		public int SecurityEnableAppsFile(string fileName, int product, string userDefName, UInt64 p1, UInt64 p2)
		{
			return (int)ax9.SecurityEnableAppsFile(fileName, product, userDefName, p1, p2);
		}

		public int ConvertFromMal(string fileName)
		{
			return (int)ax9.ConvertFromMal(fileName);
		}

		public int ConvertToMal(string fileName)
		{
			return (int)ax9.ConvertToMal(fileName);
		}

		public int WriteReturnAll(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence, string data, int occurrence)
		{
			return (int)ax9.WriteReturnAll(fileName, auxFileName, creatorRouting, creatorDate, sequence, data, occurrence);
		}


		/// <summary>
		/// The four doubles are forwarded as given, and this layer applies no unit conversion or
		/// bounds. They are presumably consumed together with SetEndorseOptions when Endorse937
		/// runs, but that ordering is not enforced here.
		/// </summary>
		public int SetEndorseDimensions(double dblEndorseTextBoxWidth,
												double dblEndorseTextBoxHeight,
												double dblEndorseRightOffset,
												double dblEndorseBottomOffset)
		{
			return (int)ax9.SetEndorseDimensions(dblEndorseTextBoxWidth, dblEndorseTextBoxHeight, dblEndorseRightOffset, dblEndorseBottomOffset);
		}

		/// <summary>
		/// endorseType is cast to X9EndorseType, and both strings are forwarded unchanged.
		/// </summary>
		public int SetEndorseOptions(int endorseType, string endorseFont, string endorseDrawgOptions)
		{
			return (int)ax9.SetEndorseOptions((X9EndorseType)endorseType, endorseFont, endorseDrawgOptions);
		}

		public int Endorse937(string fileName, string BankRouting, string BankName, string DepositorAccountNumber, string DepositorName)
		{
			return (int)ax9.Endorse937(fileName, BankRouting, BankName, DepositorAccountNumber, DepositorName);
		}

		public int ConvertToUCD(string fileName)
		{
			return (int)ax9.ConvertToUCD(fileName);
		}

		/// <summary>
		/// disableAmount becomes a bool through IntToBool, and the duplicate count comes back in
		/// the out parameter.
		/// </summary>
		public int SortDetectDups(string fileName, int disableAmount, int startItem, out int pnDuplicateCount)
		{
			return (int)ax9.SortDetectDups(fileName, axConvert.IntToBool(disableAmount), startItem, out pnDuplicateCount);
		}

		/// <summary>
		/// Each of the five sort-order ints is cast separately to X9SortOrder, and putData is
		/// passed as is.
		/// </summary>
		public int SortMicrFields(string fileName, int routeSortOrder, int accountSortOrder, int checkSortOrder, int amountSortOrder, int specialSortOrder,
			string putData)
		{
			return (int)ax9.SortMicrFields(fileName, (X9SortOrder)routeSortOrder, (X9SortOrder)accountSortOrder, (X9SortOrder)checkSortOrder,
				(X9SortOrder)amountSortOrder, (X9SortOrder)specialSortOrder, putData);
		}

		/// <summary>
		/// All seven header values are out strings filled by the inner call.
		/// </summary>
		public int GetHeaderInFile(string fileName, 
									out string immedDestRouting,
									out string immedOrigRouting,
									out string immedDestName,
									out string immedOrigName,
									out string fileCreationDate,
									out string fileCreationTime,
									out string fileIDModifier)
		{
			return (int)ax9.GetHeaderInFile(fileName, out immedDestRouting, out immedOrigRouting, out immedDestName, out immedOrigName, out fileCreationDate, out fileCreationTime, out fileIDModifier);
		}

		/// <summary>
		/// nAmount is a long rather than an int because a total amount across a whole file can
		/// exceed the int range.
		/// </summary>
		public int GetItemsInFile(string fileName, out int nItems, out int nCashLetters, out int nRecords, out long nAmount)
		{
			return (int)ax9.GetItemsInFile(fileName, out nItems, out nCashLetters, out nRecords, out nAmount);
		}

		public int GroupAccount(string fileName, int fileSetIndex, string auxFileName)
		{
			return (int)ax9.GroupAccount(fileName, fileSetIndex, auxFileName);
		}

		public int SortPayor(string fileName, int fileSetIndex, string auxFileName)
		{
			return (int)ax9.SortPayor(fileName, fileSetIndex, auxFileName);
		}

		/// <summary>
		/// The Ex dialog calls take the same arguments as the plain ones. UpdateProgressDialog
		/// reports item and stage counters between the start and stop calls.
		/// </summary>
		public int StartProgressDialogEx(IntPtr hWnd, int hst, string strTitle)
		{
			return (int)ax9.StartProgressDialogEx(hWnd, hst, strTitle);
		}
		
		public int StopProgressDialogEx()
		{
			return (int)ax9.StopProgressDialogEx();
		}
		
		public int UpdateProgressDialog(IntPtr hWnd, int hst, int nTotalItems, int nCurrentItem, int nTotalStages, int nCurrentStage, string strStageDescription)
		{
			return (int)ax9.UpdateProgressDialog(hWnd, hst, nTotalItems, nCurrentItem, nTotalStages, nCurrentStage, strStageDescription);
		}
		
		/// <summary>
		/// Tracing reuses the inner logging settings: it turns on EnableVerboseLogging and points
		/// LogFile at traceFile. Nothing here can fail, so it always returns 0.
		/// </summary>
		public int EnableTrace(string traceFile, int traceEnableFlag)
		{
			ax9.EnableVerboseLogging = axConvert.IntToBool(traceEnableFlag);
			ax9.LogFile = traceFile;
			return 0;
		}

		/// <summary>
		/// The message is written through the inner LogMessage, so it goes to whatever LogFile is
		/// set at the time of the call.
		/// </summary>
		public int OutputTraceMessage(string traceMessage)
		{
			return (int)ax9.LogMessage(traceMessage);
		}
		
		
		public int ConvertFromUCD(string fileName)
		{
			return (int)ax9.ConvertFromUCD(fileName);
		}
		
		/// <summary>
		/// The three input strings are forwarded unchanged, and the five outputs, including the
		/// account type as an int, come straight from the inner call.
		/// </summary>
		public int ParseAccount(string strFormatData, 
									string strAuxOnUsField,
									string strOnUsField,
									out string strOutAuxOnUs, 
									out string strOutOnUs, 
									out string strOutAccount, 
									out string strOutNotAccount, 
									out int pnAccountType)
		{
			return (int)ax9.ParseAccount(strFormatData, 
										strAuxOnUsField,
										strOnUsField,
										out strOutAuxOnUs, 
										out strOutOnUs, 
										out strOutAccount, 
										out strOutNotAccount, 
										out pnAccountType);
		}
		
		/// <summary>
		/// The availability comes back as a LicAvailability enum, so it is received into a typed
		/// local and cast to int afterwards; the same out-binding reason as in GetFileType applies.
		/// productCode is cast to LicProductCode without validation.
		/// </summary>
		public int GetLicenseAvailability(int productCode, out int infoType, out string info)
		{
			LicAvailability licAvailability;
			X9Result result = ax9.GetLicenseAvailability((LicProductCode)productCode, out licAvailability, out info);
			infoType = (int)licAvailability;

			return (int)result;
		}

		/// <summary>
		/// pAX9LicenseBits is a uint, like the license bits in GetLicenseEx.
		/// </summary>
		public int GetLicenseInfo(out string strExpDate, out uint pAX9LicenseBits)
		{
			return (int)ax9.GetLicenseInfo(out strExpDate, out pAX9LicenseBits);
		}

		#endregion
	}
}
