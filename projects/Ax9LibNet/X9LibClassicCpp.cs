/*
 * Exposes the X9 library to COM clients such as classic C++ by wrapping one IX9Lib instance and
 * forwarding each property and method to it. COM callers here work with plain ints, strings and
 * out parameters, so the wrapper does three conversions: it turns bool settings and flags into
 * ints through axConvert, casts incoming ints to the library's enums, and returns each X9Result as
 * an int code. All members act on the same ax9 object, so values set through the properties stay
 * on that object for later calls on this instance. Multi-value results come back through out
 * parameters, and enum-typed outputs pass through local variables before being cast to int.
 */
using System;
using System.Runtime.InteropServices;
using MelsaRia.Licensing;
using MelsaRia.Tools;

namespace MelsaRia.X9Lib
{
    /// <summary>
    /// COM-visible version of the X9Lib class for classic C++ clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("MelsaRia.X9LibClassicCpp")]
    [Guid("ADDA0289-29D2-40BC-88F8-6863A23E8C6B")]
    public sealed class X9LibClassicCpp : IX9LibClassicCpp
    {
        /// <summary>
        /// Created once per wrapper, so each COM object has its own library state, and every member
        /// below reads or changes this instance. The field is public and assignable, so replacing
        /// it sends all later calls to the new object and leaves the old object's settings out of
        /// reach.
        /// </summary>
        public IX9Lib ax9 = new X9Lib();
 
        /// <summary>
        /// Properties like this one store nothing on the wrapper: the getter returns whatever ax9
        /// currently holds, so a value changed through another reference to the same ax9 shows up
        /// here too.
        /// </summary>
        public string WorkingDirectory
        {
            get { return ax9.WorkingDirectory; }
            set { ax9.WorkingDirectory = value; }
        }

        public int VersionSourceRecord61
        {
            get { return ax9.VersionSourceRecord61; }
            set { ax9.VersionSourceRecord61 = value; }
        }

        public int VersionDestRecord61
        {
            get { return ax9.VersionDestRecord61; }
            set { ax9.VersionDestRecord61 = value; }
        }

        public string AccountNumber
        {
            get { return ax9.AccountNumber; }
            set { ax9.AccountNumber = value; }
        }

        public string DestinationFile
        {
            get { return ax9.DestinationFile; }
            set { ax9.DestinationFile = value; }
        }

        public string PickFile
        {
            get { return ax9.PickFile; }
            set { ax9.PickFile = value; }
        }

        public string ReportFile
        {
            get { return ax9.ReportFile; }
            set { ax9.ReportFile = value; }
        }

        public int RepairThreshold
        {
            get { return ax9.RepairThreshold; }
            set { ax9.RepairThreshold = value; }
        }

        /// <summary>
        /// The library keeps this as a bool, and COM clients see an int converted by axConvert in
        /// both directions. What is read back is the stored bool converted again, not the int that
        /// was written.
        /// </summary>
        public int RepairImages
        {
            get { return axConvert.BoolToInt(ax9.RepairImages); }
            set { ax9.RepairImages = axConvert.IntToBool(value); }
        }

        public int MaxImageSize
        {
            get  { return ax9.MaxImageSize;  }
            set  { ax9.MaxImageSize = value;  }
        }

        public int MaxBundleItems
        {
            get  { return ax9.MaxBundleItems;  }
            set  { ax9.MaxBundleItems = value;  }
        }

        public string AuxillaryFile
        {
            get  { return ax9.AuxillaryFile;  }
            set  { ax9.AuxillaryFile = value;  }
        }

        public string CashLetterID
        {
            get  { return ax9.CashLetterID;  }
            set  { ax9.CashLetterID = value;  }
        }

        public string CreatorDate
        {
            get  { return ax9.CreatorDate;  }
            set  { ax9.CreatorDate = value;  }
        }

        /// <summary>
        /// Reads and writes the same ax9.CreatorDate value as the CreatorDate property, so setting
        /// either one changes what both return.
        /// </summary>
        public string Test
        {
            get { return ax9.CreatorDate; }
            set { ax9.CreatorDate = value; }
        }

        public string CreatorRouting
        {
            get  { return ax9.CreatorRouting;  }
            set  { ax9.CreatorRouting = value;  }
        }

        public string SequenceNumber
        {
            get { return ax9.SequenceNumber; }
            set { ax9.SequenceNumber = value; }
        }

        public string DestinationRouting
        {
            get  { return ax9.DestinationRouting;  }
            set  { ax9.DestinationRouting = value;  }
        }

        public string LogFile
        {
            get  { return ax9.LogFile;  }
            set  { ax9.LogFile = value;  }
            }

        /// <summary>
        /// Another bool setting surfaced as an int through axConvert, in the same way as
        /// RepairImages.
        /// </summary>
        public int FederalFormat
        {
            get { return axConvert.BoolToInt(ax9.FederalFormat); }
            set { ax9.FederalFormat = axConvert.IntToBool(value); }
            }

        public string AnalysisFile
        {
            get  { return ax9.AnalysisFile; }
            set  { ax9.AnalysisFile = value; }
            }

        /// <summary>
        /// C# does no range check when casting between int and X9ProgressStatus. Any int a client
        /// writes is stored as that enum value, even one that names no member, and the getter hands
        /// it back unchanged.
        /// </summary>
        public int ProgressStatus
        {
            get  { return (int)ax9.ProgressStatus; }
            set  { ax9.ProgressStatus = (X9ProgressStatus)value; }
        }

        /// <summary>
        /// Backs the library's EnableLogging flag; EnableTrace further down sets
        /// EnableVerboseLogging, a different ax9 property, rather than this one.
        /// </summary>
        public int EnableLogging
        {
            get { return axConvert.BoolToInt(ax9.EnableLogging); }
            set { ax9.EnableLogging = axConvert.IntToBool(value); }
        }
        public string SourcePickFile
        {
            get { return ax9.SourcePickFile; }
            set { ax9.SourcePickFile = value; }
        }

        /// <summary>
        /// Operation methods such as this one pass their arguments straight to ax9 and return the
        /// numeric value of the X9Result it gives back; GetMessage turns such a code into text.
        /// </summary>
        public int WriteReturn(string fileName, string auxFileName, string creatorRouting, string creatorDate, string sequence)
        {
            return (int)ax9.WriteReturn(fileName, auxFileName, creatorRouting, creatorDate, sequence);
        }

        /// <summary>
        /// cashLetter, bundle and item are forwarded exactly as given, and no range checking is
        /// done in this wrapper, so zero or negative values reach ax9 unchanged.
        /// </summary>
        public int WriteReturnItem(string fileName, string creatorRouting, string creatorDate, string returnCode, int cashLetter, int bundle, int item, string sequence)
        {
            return (int)ax9.WriteReturnItem(fileName, creatorRouting, creatorDate, returnCode, cashLetter, bundle, item, sequence);
        }

        /// <summary>
        /// The three int codes are cast to X9CharType and X9ByteOrder without validation, so the
        /// client must send numbers that match those enums' members. tifByteOrder uses the same
        /// X9ByteOrder type as srcByteOrder.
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
        /// data is an out string that ax9 fills and the wrapper passes straight back. C# requires
        /// ax9 to assign it before returning normally, but what it holds when the code signals
        /// failure depends on ax9.
        /// </summary>
        public int GetField(string fileName, int cashLetter, int bundle, int item, int record, int field, int occurrence, out string data)
        {
            return (int)ax9.GetField(fileName, cashLetter, bundle, item, record, field, occurrence, out data);
        }

        /// <summary>
        /// Takes the same coordinate arguments as GetField, so a value read with one call can be
        /// written back with the other by passing identical cashLetter, bundle, item, record, field
        /// and occurrence values.
        /// </summary>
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

        /// <summary>
        /// fileSetIndex is forwarded as a plain int with no adjustment or check here.
        /// </summary>
        public int Sort(string fileName, int fileSetIndex)
        {
            return (int)ax9.Sort(fileName, fileSetIndex);
        }

        public int Merge(string fileName)
        {
            return (int)ax9.Merge(fileName);
        }

        /// <summary>
        /// The out data string is filled by ax9 and returned untouched; TestAddDup below has the
        /// same signature and forwarding.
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
        /// The library reports these three values as enums, and C# cannot pass an int variable
        /// where an out enum is expected, so the call fills typed locals first and then casts each
        /// to int. The casts run whatever rc is, so the out ints are always assigned before rc is
        /// returned.
        /// </summary>
        public int GetFileType(string fileName, out int encoding, out int byteOrder, out int tifByteOrder)
        {
            X9CharType xEncoding;
            X9ByteOrder xByteOrder;
            X9ByteOrder xTifByteOrder;
            X9Result rc = ax9.GetFileType(fileName, out xEncoding, out xByteOrder, out xTifByteOrder);
            encoding = (int)xEncoding;
            byteOrder = (int)xByteOrder;
            tifByteOrder = (int)xTifByteOrder;
            return (int)rc;
        }

        public int CutterSort(string fileName, int nUp)
        {
            return (int)ax9.CutterSort(fileName, nUp);
        }

        /// <summary>
        /// The version parts are already string and int, so they pass through as out parameters
        /// with no conversion.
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
        /// Unlike most flags in this class, fed arrives as a bool and is passed through without
        /// axConvert; only the encoding and byte order ints are cast to enums.
        /// </summary>
        public int ConvertFromNsf(string fileName, string destinationRouting, string creatorRouting, string sequence, bool fed, int srcEncoding, int srcByteOrder)
        {
            return (int)ax9.ConvertFromNsf(fileName, destinationRouting, creatorRouting, sequence, fed, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder);
        }

        public int SetAllFields(string fileName, int record, int field, string data)
        {
            return (int)ax9.SetAllFields(fileName, record, field, data);
        }

        public int FindPick(string fileName, string auxFileName, int record, int field, int occurrence)
        {
            return (int)ax9.FindPick(fileName,auxFileName, record, field, occurrence);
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
        /// Both trailing int flags go through axConvert.IntToBool before the call, and the three
        /// leading int codes are cast to X9CharType and X9ByteOrder as in ConvertFromCsv.
        /// </summary>
        public int ConvertFrom937(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
        {
            return (int)ax9.ConvertFrom937(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
        }

        /// <summary>
        /// nonABAtoCredit is the only conversion here, going from int to bool through axConvert.
        /// </summary>
        public int ConvertTo180(string fileName, int nonABAtoCredit)
        {
            return (int)ax9.ConvertTo180(fileName, axConvert.IntToBool(nonABAtoCredit));
        }

        public int TestPrintReady(string fileName, out string textResult, out int length)
        {
            return (int)ax9.TestPrintReady(fileName, out textResult, out  length);
        }

        public int TestExchangeReady(string fileName, out string textResult, out int length)
        {
            return (int)ax9.TestExchangeReady(fileName, out textResult,  out  length);
        }
       

        /// <summary>
        /// IRDMode is cast to X9VerifyMode without checking. processes is forwarded as an int
        /// without adjustment, so a zero or negative count reaches ax9 as sent.
        /// </summary>
        public int Verify937ToNsfBlob(string fileName, int IRDMode, int processes)
        {
            return (int)ax9.Verify937ToNsfBlob(fileName, (X9VerifyMode)IRDMode, processes);
        }
        
        /// <summary>
        /// Uses the same parameter list and conversions as ConvertFrom937, so a client can reuse
        /// one argument set across this call, MergeBundles and LimitBundles.
        /// </summary>
        public int MergeCashLetters(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
        {
            return (int)ax9.MergeCashLetters(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
        }

        public int MergeBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
        {
            return (int)ax9.MergeBundles(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
        }

        public int LimitBundles(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit)
        {
            return (int)ax9.LimitBundles(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
        }

        public int MergeFiles(string fileName, int srcEncoding, int srcByteOrder,  int convertImages, int nonABAtoCredit)
        {
            return (int)ax9.MergeFiles(fileName,  axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit));
        }

        /// <summary>
        /// Extends ConvertFrom937 with putData, forwarded as is, and two out values, outputData and
        /// outputDataLength, which ax9 fills and the wrapper returns untouched.
        /// </summary>
        public int ConvertFrom937Ex(string fileName, int srcEncoding, int srcByteOrder, int tifByteOrder, int convertImages, int nonABAtoCredit, string putData, out string outputData, out int outputDataLength)
        {
            return (int)ax9.ConvertFrom937Ex(fileName, (X9CharType)srcEncoding, (X9ByteOrder)srcByteOrder, (X9ByteOrder)tifByteOrder, axConvert.IntToBool(convertImages), axConvert.IntToBool(nonABAtoCredit), putData, out outputData, out outputDataLength);
    }

    /// <summary>
    /// Turns a code returned by any method here back into an X9Result, with an unchecked cast, and
    /// asks ax9 for its text. The value returned is GetMessage's own result code, not rcVal.
    /// </summary>
    public int GetMessage(int rcVal, out string strMessage)
    {
        return (int)ax9.GetMessage((X9Result)rcVal, out strMessage);
    }

    /// <summary>
    /// All five outputs already have COM-friendly types, so they pass through without conversion.
    /// </summary>
    public int GetLicense(out string strExpDate, out int X937, out int speed3, out int speed4, out int speed5)
    {
        return (int)ax9.GetLicense(out strExpDate, out X937, out speed3, out speed4, out speed5);
    }

    /// <summary>
    /// hWnd is a native window handle carried as IntPtr so a C++ client can pass its HWND; it and
    /// hst are forwarded unchanged.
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
    /// The COM-facing name ends in BoFD, while the library method it calls is spelled SortBofd.
    /// </summary>
    public int SortBoFD(string fileName, int fileSetIndex, string auxFileName)
    {
        return (int)ax9.SortBofd(fileName, fileSetIndex, auxFileName);
    }

    /// <summary>
    /// pAmpLicenseBits is an unsigned out value and the two spare outputs are ints; all pass
    /// through without conversion.
    /// </summary>
    public int GetLicenseEx(out string strExpDate, out int X9TQ, out int AmpLib, out uint pAmpLicenseBits, out int pSpare1, out int pSpare2)
    {
        return (int)ax9.GetLicenseEx(out strExpDate, out X9TQ, out AmpLib, out pAmpLicenseBits, out pSpare1, out pSpare2);
    }

    /// <summary>
    /// Create Not Correctable List
    /// </summary>
    /// <param name="fileName">PathFileName</param>
    /// <returns></returns>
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
    /// Create Not Correctable List
    /// </summary>
    /// <param name="fileName">PathFileName</param>
    /// <param name="type">CorrectType enum.</param>
    /// <returns></returns>
    public int CreateNotCorrectableListEx(string fileName, int type)
    {
        // type is cast to X9CorrectType without checking, so it must match one of that enum's
        // numeric values.
        return (int)ax9.CreateNotCorrectableListEx(fileName, (X9CorrectType)type);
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
    /// p1 and p2 are 64-bit unsigned values passed straight through, and product is a plain int
    /// rather than an enum.
    /// </summary>
    public int SecurityEnableAppsFile(string fileName, int product, string userDefName, ulong p1, ulong p2)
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
    /// The four sizes are doubles forwarded as given; no unit conversion happens in the wrapper.
    /// </summary>
    public int SetEndorseDimensions(double dblEndorseTextBoxWidth, double dblEndorseTextBoxHeight, double dblEndorseRightOffset, double dblEndorseBottomOffset)
    {
        return (int)ax9.SetEndorseDimensions(dblEndorseTextBoxWidth, dblEndorseTextBoxHeight, dblEndorseRightOffset, dblEndorseBottomOffset);
    }

    /// <summary>
    /// endorseType is cast to X9EndorseType without checking, while the font and drawing-option
    /// strings are forwarded as is.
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
    /// disableAmount goes through IntToBool, while startItem is passed as a plain int and
    /// pnDuplicateCount is filled by ax9.
    /// </summary>
    public int SortDetectDups(string fileName, int disableAmount, int startItem, out int pnDuplicateCount)
    {
        return (int)ax9.SortDetectDups(fileName, axConvert.IntToBool(disableAmount), startItem, out pnDuplicateCount);
    }

    /// <summary>
    /// Each of the five sort-order ints is cast separately to X9SortOrder, so the client chooses an
    /// order per MICR field; putData is forwarded as is.
    /// </summary>
    public int SortMicrFields(string fileName, int routeSortOrder, int accountSortOrder, int checkSortOrder, int amountSortOrder, int specialSortOrder, string putData)
    {
        return (int)ax9.SortMicrFields(fileName, (X9SortOrder)routeSortOrder, (X9SortOrder)accountSortOrder, (X9SortOrder)checkSortOrder, (X9SortOrder)amountSortOrder, (X9SortOrder)specialSortOrder, putData);
    }

    /// <summary>
    /// All seven header values come back as out strings that ax9 fills and the wrapper returns
    /// untouched.
    /// </summary>
    public int GetHeaderInFile(string fileName, out string immedDestRouting, out string immedOrigRouting, out string immedDestName, out string immedOrigName, out string fileCreationDate, out string fileCreationTime, out string fileIDModifier)
    {
        return (int)ax9.GetHeaderInFile(fileName, out immedDestRouting, out immedOrigRouting, out immedDestName, out immedOrigName, out fileCreationDate, out fileCreationTime, out fileIDModifier);
    }
        
    /// <summary>
    /// nAmount is a long out, so totals beyond int range reach the client, while the three counts
    /// stay ints.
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

    public int StartProgressDialogEx(IntPtr hWnd, int hst, string strTitle)
    {
        return (int)ax9.StartProgressDialogEx(hWnd, hst, strTitle);
    }

    public int StopProgressDialogEx()
    {
        return (int)ax9.StopProgressDialogEx();
    }

    /// <summary>
    /// All counts and the stage description are forwarded unchanged; no check is made here that the
    /// current item or stage lies within its total.
    /// </summary>
    public int UpdateProgressDialog(IntPtr hWnd, int hst, int nTotalItems, int nCurrentItem, int nTotalStages, int nCurrentStage, string strStageDescription)
    {
        return (int)ax9.UpdateProgressDialog(hWnd, hst, nTotalItems, nCurrentItem, nTotalStages, nCurrentStage, strStageDescription);
    }

        /// <summary>
        /// Writes EnableVerboseLogging before LogFile and always returns 0, because neither
        /// property assignment yields an X9Result. If either setter fails, the failure surfaces as
        /// an exception rather than a return code.
        /// </summary>
        public int EnableTrace(string traceFile, int traceEnableFlag)  // 1 enables logging, 0 disables logging.
	    {
            ax9.EnableVerboseLogging = axConvert.IntToBool(traceEnableFlag);
            ax9.LogFile = traceFile;
            return 0;
	    }

	    /// <summary>
	    /// Unlike EnableTrace, this returns the X9Result from ax9.LogMessage as an int.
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
        /// The three input strings are forwarded as given, and the four string outputs plus
        /// pnAccountType come back as filled by ax9.
        /// </summary>
        public int ParseAccount(string strFormatData, string strAuxOnUsField, string strOnUsField, out string strOutAuxOnUs, out string strOutOnUs, out string strOutAccount, out string strOutNotAccount, out int pnAccountType)
    {
        return (int)ax9.ParseAccount(strFormatData, strAuxOnUsField, strOnUsField, out strOutAuxOnUs, out strOutOnUs, out strOutAccount, out strOutNotAccount, out pnAccountType);
    }

    /// <summary>
    /// LicProductCode and LicAvailability come from MelsaRia.Licensing, and productCode is cast
    /// unchecked. The availability enum reaches infoType through a local, for the same reason as in
    /// GetFileType, and info is passed straight back.
    /// </summary>
    public int GetLicenseAvailability(int productCode, out int infoType, out string info)
    {
        LicAvailability xInfoType;
        X9Result rc = ax9.GetLicenseAvailability((LicProductCode)productCode, out xInfoType, out info);
        infoType = (int)xInfoType;
        return (int)rc;
    }

        /// <summary>
        /// expDate and the raw uint licenseBits are returned as ax9 fills them, with no decoding
        /// here.
        /// </summary>
        public int GetLicenseInfo(out string expDate, out uint licenseBits)
        {
            return (int) ax9.GetLicenseInfo(out expDate, out licenseBits);
        }
    }
}
