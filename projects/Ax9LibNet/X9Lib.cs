namespace MelsaRia.X9Lib
{
    using MelsaRia.Licensing;
    using MelsaRia.Tools;
    using MelsaRia.Tools.Extensions;
    using MelsaRia.X9Lib.Native;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;

    [ClassInterface(ClassInterfaceType.None)]
    [Guid("53432B0F-4AC7-474C-B3BC-9C7051907EE1")]
    [ProgId("MelsaRia.X9Lib")]
    [ComVisible(true)]
    public class X9Lib : IX9Lib
    {
        #region Initialization

        internal Native.IX9LibNative oNative;

        internal const int Success = 0;
        internal const int Error = 1;

        private const int MicrocodeCorrupt = 107;

        public const int ax9ExchangeNotDecomp = 4194304;
        public const string FrontCreditImageFilename = "front61.tif";
        public const string BackCreditImageFilename = "back61.tif";

        private FormProgress formProgress;
        X9ProgressDelegate del;

        public X9Lib()
        {
            //Init Dll Info
            oNative = new X9LibNative();
            InternalWorkingDirectory = "";

            //Set Class Defaults
            WorkingDirectory = "";
            VersionSourceRecord61 = 0;
            VersionDestRecord61 = 0;
            VersionSourceRecord68 = X9Record68Format.Default937;
            VersionDestRecord68 = X9Record68Format.Default937;
            AccountNumber = "";
            DestinationFile = "";
            DestinationDescription = "";
            PickFile = "";
            ReportFile = "";
            // Parameter defaults passed to the native library on every call unless changed. The
            // maximum image size is in bytes.
            RepairThreshold = 6;
            RepairImages = false;
            MaxImageSize = 140000;
            MaxBundleItems = 0;
            AuxillaryFile = "";
            CashLetterID = "";
            CreatorDate = "";
            CreatorRouting = "";
            SequenceNumber = "";
            DestinationRouting = "";
            LogFile = "";
            FederalFormat = false;
            AnalysisFile = "";
            ProgressStatus = X9ProgressStatus.Go;
            EnableLogging = false;
            SourcePickFile = "";
            ShowProgressDialog = false;
            ProgressCallback = null;

            // Endorsement
            XAccountNumber = 315;
            YAccountNumber = 112;
            XDepositorRouting = 315;
            YDepositorRouting = 98;
            XDepositorName = 315;
            YDepositorName = 42;
            XDepositorDate = 315;
            YDepositorDate = 28;
            XAmount = 315;
            YAmount = 56;
            XItemCount = 315;
            YItemCount = 70;

            // A single dialog per instance, reused by every progress callback and hidden by
            // Finish.
            formProgress = new FormProgress();

            // 7.2
            UpdateCreditImage = false;
            DepositorName = "";
            // Captured at construction. StartParam2 supplies today's date again if the property is
            // cleared.
            DepositorDate = DateTime.Today.ToString("yyyyMMdd");
            DepositorRouting = "";

            Add26ForCredit = false;
            Add28ForCredit = false;

            IsFixedLengthText = false;
            IncludeMicrOnCreditImage = false;
        }

        /// <summary>
        /// Handed to the native library as its progress callback. The return value is the only way
        /// to cancel a running native operation: returning Stop after the dialog's cancel button is
        /// pressed tells the native side to stop. Exceptions are caught at both levels so a failing
        /// user callback or dialog cannot unwind through native frames.
        /// </summary>
        internal int DefaultProgressCallback(
              int totalItems,
              int currentItems,
              int totalStages,
              int currentStages,
              string stageDescription)
        {
            try
            {
                double percentComplete;

                //external callback
                try
                {
                    // The caller's callback receives only the item counts. Stage information is
                    // dropped and the description is always empty. Its own exceptions are traced
                    // and otherwise ignored, so the dialog update still runs.
                    if (ProgressCallback != null)
                    {
                        ProgressCallback(totalItems, currentItems, "");
                    }
                }
                catch (Exception exc)
                {
                    oNative.x9TraceError("Error in ProcessCallback " + exc.Message);
                }

                //dialog callback
                if ((totalItems <= 100) || !ShowProgressDialog || !Environment.UserInteractive)
                    return (int)ProgressStatus;

                formProgress.progressBarItems.Minimum = 0;
                if (formProgress.progressBarItems.Maximum != totalItems)
                    formProgress.progressBarItems.Maximum = totalItems;
                // Value is only assigned while below Maximum, so a final report where currentItems
                // equals totalItems leaves the bar one step short rather than risking a value
                // outside its range.
                if (currentItems < totalItems)
                    formProgress.progressBarItems.Value = currentItems;
                // For example, 250 of 1000 items gives 25 and the label reads "Item 250 of 1000 -
                // 25% Complete".
                percentComplete = ((double)currentItems / totalItems) * 100;
                formProgress.labelProgress.Text = String.Format("Item {0} of {1} - {2:0.#}% Complete", currentItems, totalItems, percentComplete);

                formProgress.Show();
                // Pumps the message loop so the dialog repaints and its cancel button can be
                // clicked while the native call still holds this thread.
                Application.DoEvents();
                formProgress.Update();

                if (formProgress.cancelled)
                {
                    ProgressStatus = X9ProgressStatus.Stop;
                }
            }
            catch (Exception ex)
            {
                oNative.x9TraceError("Error in DefaultProcessCallback " + ex.Message);
            }

            return (int)ProgressStatus;
        }

        /// <summary>
        /// Integer overload used by code that keeps its result as an int. It round-trips the value
        /// through X9Result.
        /// </summary>
        public void HandleException(Exception ex, ref int rc)
        {
            X9Result result = (X9Result)rc;
            HandleException(ex, ref result);
            rc = (int)result;
        }

        /// <summary>
        /// Maps an exception to a result code. Only a Success or Error result is replaced, so a
        /// more specific native code already in the result is kept. A missing-DLL message always
        /// overrides, because the load failure is the real cause.
        /// </summary>
        public void HandleException(Exception ex, ref X9Result result)
        {
            try
            {
                if (result == X9Result.Success || result == X9Result.Error)
                {
                    result = X9Result.ExceptionError;
                    if (ex is NotImplementedException)
                        result = X9Result.NotImplemented;
                    if (ex is UnauthorizedAccessException)
                        result = X9Result.NetFileAccessError;
                    LastResult = result;
                }

                string s = ex.Message.ToUpper();
                // Assembly and native load failures are recognised only by their message text.
                // This assumes English framework messages. A localized message falls through to
                // the generic code.
                if ((s.Contains("UNABLE TO LOAD DLL")) ||
                    (s.Contains("COULD NOT LOAD FILE")))
                {
                    // Any load failure that mentions this library's own name maps to
                    // MissingAx9LibDLL. Every other load failure maps to MissingDll. Both get a
                    // hint in the log in Finish.
                    if (s.Contains("AX9LIB"))
                        result = X9Result.MissingAx9LibDLL;
                    else
                        result = X9Result.MissingDll;
                    LastResult = result;
                }

                ExceptionMessage = ex.Message;
                // The message is looked up after ExceptionMessage is stored, because GetMessage
                // appends ExceptionMessage for exception and missing-DLL results.
                GetMessage(result, out _LastMessage);

                oNative.x9TraceError(String.Format("Ax9LibNet Error: {0} {1}", result, ex.Message));
            }
            catch (Exception ex2)
            {
                LogToFile(null, String.Format("Ax9LibNet Error: {0} {1}", result, ex2.Message));
            }
        }

        #endregion

        #region internal

        private void CopyIfExists(string from, ref string to)
        {
            if (from != null && from.Length > 0)
                to = from;
        }

        private void CopyOrDefault(string from, ref string to, string defaultValue)
        {
            if (from != null && from.Length > 0)
                to = from;
            else
                to = defaultValue;
        }

        /// <summary>
        /// Resets the per-call state (timing, messages, log-extension flag, LastResult) and points
        /// the native library at WorkingDirectory. It never fails by itself. The parameter-building
        /// overloads add the working-directory check.
        /// </summary>
        private X9Result Start()
        {
            LogToFile(null, "Start");
            LastProcessTime = new TimeSpan();
            LastMessage = "";
            ExceptionMessage = "";
            KeepExtensionForLog = false;
            LastResult = X9Result.Success;
            ProgressStatus = X9ProgressStatus.Go;
            if (formProgress != null)
                formProgress.cancelled = false;
            StartDateTime = DateTime.Now;
            oNative.ax9SetWorkDir(WorkingDirectory);
            string testpath = GetExecutingDirectory();
            LogToFile("", "X9Lib ExecutingDirectory:{0}", testpath);
            return X9Result.Success;
        }

        /// <summary>
        /// Copies the instance properties into a fresh native parameter block. The order matters:
        /// the result is checked for an empty WorkingDirectory before any fields are filled, and
        /// tracing is enabled last, only on success.
        /// </summary>
        internal X9Result Start(out X9Parameters p)
        {
            X9Result result = this.Start();
            p = new X9Parameters();

            // Most native operations read and write relative to the working directory, so its
            // absence is reported here before any native call is made.
            if ((result == X9Result.Success) && string.IsNullOrEmpty(this.WorkingDirectory))
            {
                result = X9Result.WorkingDirectoryNotSet;
            }

            if (result == X9Result.Success)
            {
                p.bNonABAtoCredit = false;
                this.CopyIfExists(this.WorkingDirectory, ref p.szWorkingDir);
                this.CopyIfExists(this.ReportFile, ref p.szReportFileName);
                this.CopyIfExists(this.PickFile, ref p.szPickFileName);
                this.CopyIfExists(this.AuxillaryFile, ref p.szAuxFileName);
                this.CopyIfExists(this.DestinationFile, ref p.szDestFileName);
                p.nVersion61Dest = this.VersionDestRecord61;
                p.nVersion61Sour = this.VersionSourceRecord61;
                p.szDestFileName = this.DestinationFile;
                p.szPickFileName = this.PickFile;
                p.szReportFileName = this.ReportFile;
                p.nRepairThreshold = this.RepairThreshold;
                p.bRepairImages = this.RepairImages;
                p.nMaxImageSize = this.MaxImageSize;
                p.nMaxBundleItems = this.MaxBundleItems;
                p.szCashLetterID = this.CashLetterID;
                p.szCreatorDate = this.CreatorDate;
                p.szCreatorRouting = this.CreatorRouting;
                p.szDestinationRouting = this.DestinationRouting;
                p.bFed = this.FederalFormat;
                p.bLogging = this.EnableLogging;
                // The delegate passed to native code is a new object each call and is referenced
                // only from the parameter block. It must stay reachable until the native call
                // returns, or the garbage collector may free it while native code still calls
                // back.
                p.callback = new NativeProgressDelegate(this.DefaultProgressCallback);
                del = ProgressCallback;
                // Sequence and account are passed as fixed-size byte arrays of 16 and 21 bytes,
                // matching the native buffer sizes.
                p.arSequence = axConvert.StrToByteArray(this.SequenceNumber, 16);
                p.arAccount = axConvert.StrToByteArray(this.AccountNumber, 21);
                p.nDataLength = 0;
                p.szData = "";
            }

            if (result == X9Result.Success)
            {
                EnableTrace(LogFile, EnableVerboseLogging);
            }

            return result;
        }

        /// <summary>
        /// Variant for operations that return text. szData is given a 0xc00 (3072) character
        /// buffer, and nDataLength tells the native side its capacity.
        /// </summary>
        internal X9Result Start(out X9Parameters p, out StringBuilder sb)
        {
            X9Result result = this.Start(out p);
            axString.InitStr(0xc00, ref p.szData, out sb);
            p.nDataLength = 0xc00;
            return result;
        }

        /// <summary>
        /// Record 61 format versions treated as one family: 5, 25 (0x19) and 45 (0x2d).
        /// </summary>
        private bool IsWells936(int version)
        {
            switch (version)
            {
                case 5:
                case 0x19:
                case 0x2d:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the second parameter block from the instance properties. It takes dest61 because
        /// credit totaling depends on the destination record 61 format.
        /// </summary>
        internal void StartParam2(int dest61, out X9Parameters2 p2)
        {
            p2 = new X9Parameters2();
            p2.Version68Sour = VersionSourceRecord68;
            p2.Version68Dest = VersionDestRecord68;
            p2.bUpdateCreditImage = UpdateCreditImage;
            p2.szDepositorName = DepositorName;
            p2.szDepositorRouting = DepositorRouting;
            // An empty DepositorDate falls back to today as yyyyMMdd. The default is computed at
            // call time, so a long-lived instance does not keep a stale date from construction.
            CopyOrDefault(DepositorDate, ref p2.szDepositorDate, DateTime.Today.ToString("yyyyMMdd"));
            p2.nXAccountNumber = XAccountNumber;
            p2.nYAccountNumber = YAccountNumber;
            p2.nXDepositorRouting = XDepositorRouting;
            p2.nYDepositorRouting = YDepositorRouting;
            p2.nXDepositorName = XDepositorName;
            p2.nYDepositorName = YDepositorName;
            p2.nXDepositorDate = XDepositorDate;
            p2.nYDepositorDate = YDepositorDate;
            p2.nXAmount = XAmount;
            p2.nYAmount = YAmount;
            p2.nXItemCount = XItemCount;
            p2.nYItemCount = YItemCount;
            p2.bAdd26ForCredit = Add26ForCredit;
            p2.bAdd28ForCredit = Add28ForCredit;
            // For the destination formats listed in IsWells936, the configured credit totaling
            // schemes are ignored and Default is always used.
            if (IsWells936(dest61))
            {
                p2.CreditAmountTotalScheme = X9TotalingScheme.Default;
                p2.CreditImageTotalScheme = X9TotalingScheme.Default;
                p2.CreditItemTotalScheme = X9TotalingScheme.Default;
            }
            else
            {
                p2.CreditItemTotalScheme = CreditItemTotalScheme;
                p2.CreditImageTotalScheme = CreditImageTotalScheme;
                p2.CreditAmountTotalScheme = CreditAmountTotalScheme;
            }
            p2.IsFixedLengthText = IsFixedLengthText;
            p2.IncludeMicrOnCreditImage = IncludeMicrOnCreditImage;

            // The reserved tail must be an array of exactly 103 ints so the structure keeps the
            // size the native side expects.
            p2.Reserved = new int[103];
        }

        internal X9Result Start(out X9Parameters p, out X9Parameters2 p2, out StringBuilder sb)
        {
            var result = Start(out p, out sb);

            StartParam2(p.nVersion61Dest, out p2);

            return result;
        }

        internal X9Result Start(out X9Parameters p, out X9Parameters2 p2)
        {
            var result = Start(out p);
            StartParam2(p.nVersion61Dest, out p2);
            return result;
        }

        /// <summary>
        /// Variant for operations that take text input. The input is placed in the 3072-character
        /// buffer. nDataLength is set to the full capacity, and callers that need the real input
        /// length overwrite it afterwards.
        /// </summary>
        internal X9Result Start(string input, out X9Parameters p, out StringBuilder sb)
        {
            X9Result result = this.Start(out p);

            if (string.IsNullOrEmpty(input))
                axString.InitStr(0xc00, ref p.szData, out sb);
            else
                axString.InitStr(input, 0xc00, ref p.szData, out sb);

            // Callers such as SetField and Template replace this with data.Length after the call.
            // Callers that leave it pass the full buffer capacity.
            p.nDataLength = 0xc00;

            return result;
        }

        internal X9Result Start(string input, out X9Parameters p, out X9Parameters2 p2, out StringBuilder sb)
        {
            var result = Start(input, out p, out sb);

            StartParam2(p.nVersion61Dest, out p2);

            return result;
        }

        /// <summary>
        /// Derives a destination file only when none was set. The result is the input file's name
        /// placed under WorkingDirectory, with destExt appended if requested. For example, input
        /// "C:\\in\\a.937" with WorkingDirectory "D:\\w" gives "D:\\w\\a.937".
        /// </summary>
        internal void SetFileDefaults(ref X9Parameters param,
                string fileName, bool addDestExt, string destExt)
        {
            if (string.IsNullOrEmpty(param.szDestFileName))
            {
                param.szDestFileName = Path.Combine(WorkingDirectory, Path.GetFileName(fileName));
                if (addDestExt)
                    param.szDestFileName += destExt;
            }
        }

        class LicenseInfo
        {
            public uint amplibBits;
            public uint ax9libBits;

            public int x9TQ;
            public int x937;
            public int x9180;
            public int amplib;
            public int speed1;
            public int speed2;
            public int speed3;
            public int speed4;
            public int speed5;

            public string expirationDate;

            public LicenseInfo()
            {
                amplibBits = 0;
                ax9libBits = 0;
                x9TQ = 0;
                x937 = 0;
                x9180 = 0;
                amplib = 0;
                speed1 = 0;
                speed2 = 0;
                speed3 = 0;
                speed4 = 0;
                speed5 = 0;
                expirationDate = "";
            }
        }

        /// <summary>
        /// Packs the first 32 license flags into a bit mask, with flag i at bit i. For example,
        /// flags 0 and 19 set gives 1 + 524288 = 524289. LicData must hold at least 32 entries.
        /// </summary>
        private uint GetBits(ref int[] LicData)
        {
            uint bits = 0;
            uint nbit = 1;
            for (int i = 0; i < 32; ++i)
            {
                if (LicData[i] == 1)
                {
                    bits |= nbit;
                }
                nbit <<= 1;
            }
            return bits;
        }

        /// <summary>
        /// An expiry of -1 means no expiry date. nFreeBit then separates a free build (0) from a
        /// permanent license. Any other value is seconds since 1970-01-01. For example, 86400 gives
        /// 1970-01-02.
        /// </summary>
        private string GetExpirationDesc(int expdate, int nFreeBit)
        {
            string expirationDate;
            if (expdate == -1)
            {
                if (nFreeBit == 0)
                    expirationDate = "Free Version";
                else
                    expirationDate = "Does not expire";
            }
            else
            {
                DateTime dtFrom = new DateTime(1970, 1, 1, 0, 0, 0);
                dtFrom = dtFrom.AddSeconds(expdate);
                expirationDate = string.Format("Expires {0}", dtFrom.ToShortDateString());
            }
            return expirationDate;
        }

        /// <summary>
        /// Flag 19 is the one that must be set for the license to count. Without it the call
        /// reports LicenseRequired, even if other flags are present.
        /// </summary>
        public X9Result GetLicenseInfo(out X9LicenseInfo info)
        {
            info = new X9LicenseInfo();
            X9Result result = X9Result.Success;
            try
            {
                int[] LicData;
                int expdate = 0;
                result = (X9Result)oNative.ax9GetLicenseInfo(ref expdate, out LicData);
                if (result == X9Result.Success)
                {
                    if (LicData == null || LicData[19] == 0)
                    {
                        result = X9Result.LicenseRequired;
                    }
                }
                if (result == X9Result.Success)
                {
                    info.Features.E13B = LicData[0] == 1;
                    info.Features.Server = LicData[1] == 1;
                    info.Features.ImageRepair = LicData[7] == 1;
                    info.Features.MICRVerify = LicData[8] == 1;
                    info.Features.MICRBatch = LicData[9] == 1;
                    info.Features.Class1 = LicData[2] == 1;
                    info.Features.Class2 = LicData[3] == 1;
                    info.Features.Class3 = LicData[4] == 1;
                    info.Features.Class4 = LicData[5] == 1;
                    info.Features.Class5 = LicData[6] == 1;
                    info.Features.FieldParse = LicData[10] == 1;
                    info.Features.Bar39 = LicData[11] == 1;
                    info.Features.X9Sort = LicData[12] == 1;
                    info.Features.X9RCC = LicData[13] == 1;
                    info.Features.BarDM = LicData[15] == 1;
                    info.Features.PDF = LicData[16] == 1;
                    info.Features.ClickMode = LicData[17] == 1;
                    info.Features.X937 = LicData[19] == 1;
                    info.Features.X9180 = LicData[22] == 1;
                    info.Features.X9TIFFQUALIFY = LicData[23] == 1;
                    info.Features.VMOK = LicData[27] == 1;

                    // The overall expiry passes 1 as the free bit, so -1 always reads "Does not
                    // expire". The qualifier expiry uses flag 22 instead, and can therefore read
                    // "Free Version".
                    info.ExpirationDate = GetExpirationDesc(expdate, 1);
                    info.QualifierExpirationDate = GetExpirationDesc(expdate, LicData[22]);
                    // Only a real future timestamp counts as temporary. The -1 of a non-expiring
                    // license gives false.
                    info.IsTemporary = (expdate > 0);
                    info.Features.Bits = GetBits(ref LicData);
                    for (int i = 0; i < 32; ++i)
                    {
                        info.Features.Auth[i] = (LicData[i] == 1);
                    }
                }
                if (result == X9Result.Success)
                {
                    int[] LicDataAmpLib;
                    result = (X9Result)oNative.ax9GetAmplibLicenseInfo(out LicDataAmpLib);
                    if (result == X9Result.Success)
                    {
                        info.AmpLibFeatures.AmpLib = LicDataAmpLib[14] == 1;
                        info.AmpLibFeatures.Speed1 = LicDataAmpLib[2] == 1;
                        info.AmpLibFeatures.Speed2 = LicDataAmpLib[3] == 1;
                        info.AmpLibFeatures.Speed3 = LicDataAmpLib[4] == 1;
                        info.AmpLibFeatures.Speed4 = LicDataAmpLib[5] == 1;
                        info.AmpLibFeatures.Speed5 = LicDataAmpLib[6] == 1;
                        info.AmpLibFeatures.Bits = GetBits(ref LicDataAmpLib);
                    }
                    else
                    {
                        result = X9Result.Success;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        private void LogToFileAsError(string inputFileName, string fmt, params object[] args)
        {
            LogToFile(inputFileName, "**ERROR** " + fmt, args);
        }

        /// <summary>
        /// Every log write is best-effort. Any exception, including a bad format string, is
        /// swallowed so logging can never change an operation's result. Nothing is written while
        /// WorkingDirectory is empty or missing.
        /// </summary>
        protected void LogToFile(string inputFileName, string fmt, params object[] args)
        {
            try
            {
                string methodName = GetMethodName();

                if (String.IsNullOrEmpty(WorkingDirectory))
                    return;
                if (!Directory.Exists(WorkingDirectory))
                    return;

                // A successful entry into LogToFile switches EnableLogging on for this instance.
                // The first Start call therefore turns parameter logging on for every later
                // operation, even if the caller left it false.
                EnableLogging = true;

                StreamWriter StreamLogFile;

                //add line to general log
                StreamLogFile = new StreamWriter(
                    Path.Combine(WorkingDirectory,
                    Path.GetFileName(LogFile))
                     , true);

                try
                {
                    StreamLogFile.WriteLine((methodName + ": " + String.Format(fmt, args)));
                }
                finally
                {
                    if (StreamLogFile != null)
                        StreamLogFile.Close();
                }

                //add line to specific input file log
                if (!String.IsNullOrEmpty(inputFileName))
                {
                    string toFileName;
                    // The per-input log normally drops the input's extension, so "batch.937" logs
                    // to "batch.log". ConvertFromCsv sets KeepExtensionForLog so "batch.csv" logs
                    // to "batch.csv.log". Without that, its log would merge with the log of a
                    // same-named 937 file.
                    if (KeepExtensionForLog)
                        toFileName = Path.Combine(WorkingDirectory,
                            Path.GetFileName(inputFileName) + ".log");
                    else
                        toFileName = Path.Combine(WorkingDirectory,
                            Path.GetFileNameWithoutExtension(inputFileName) + ".log");

                    StreamLogFile = new StreamWriter(toFileName, true);

                    try
                    {
                        StreamLogFile.WriteLine((methodName + ": " + String.Format(fmt, args)));
                    }
                    finally
                    {
                        if (StreamLogFile != null)
                            StreamLogFile.Close();
                    }
                }
            }
            catch
            {
                //if there is an error then forget about it
            }

            return;
        }

        internal void LogX9Parameters(string filename, X9Parameters param)
        {
            LogX9Parameters(filename, param, new X9Parameters2(), false);
        }

        internal void LogX9Parameters(string filename, X9Parameters param, X9Parameters2 param2)
        {
            LogX9Parameters(filename, param, param2, true);
        }

        internal void LogX9Parameters(string filename, X9Parameters param, X9Parameters2 param2, bool bLogParam2)
        {
            string strFuncName;

            strFuncName = GetMethodName();
            if (!EnableLogging)
                return;

            if (!String.IsNullOrEmpty(strFuncName))
            {
                if ((object)param != null)
                    LogToFile(filename, "AX9LibNet: {0} with input AX9 Parameters ", strFuncName);
                else
                    LogToFile(filename, "AX9LibNet: {0} ", strFuncName);
            }
            else
            {
                if ((object)param != null)
                    LogToFile(filename, "AX9LibNet function with input AX9 Parameters ");
                else
                    LogToFile(filename, "AX9LibNet function ");
            }

            if (!String.IsNullOrEmpty(filename))
                LogToFile(filename, "Filename: {0} ", filename);

            if ((object)param != null)
            {
                LogToFile(filename, "Input Parameters: ");
                LogToFile(filename, "      szDestinationRouting = {0}", param.szDestinationRouting);
                LogToFile(filename, "      szCreatorRouting = {0}", param.szCreatorRouting);
                LogToFile(filename, "      szCreatorDate = {0}", param.szCreatorDate);
                LogToFile(filename, "      szWorkingDir = {0}", param.szWorkingDir);

                string szData = "";

                if (param.szData.Length > 0 && param.szData[0] != 0) szData = param.szData;
                LogToFile(filename, "      szData = {0}", szData);

                LogToFile(filename, "      szAuxFileName = {0}", param.szAuxFileName);
                LogToFile(filename, "      szDestFileName = {0}", param.szDestFileName);
                LogToFile(filename, "      szPickFileName = {0}", param.szPickFileName);
                LogToFile(filename, "      szReportFileName = {0}", param.szReportFileName);
                LogToFile(filename, "      szCashLetterID = {0}", param.szCashLetterID);
                LogToFile(filename, "      nCsvOn = {0}", param.eCsvOn);
                LogToFile(filename, "      nCashLetter = {0}", param.nCashLetter);
                LogToFile(filename, "      nBundle = {0}", param.nBundle);
                LogToFile(filename, "      nItem = {0}", param.nItem);
                LogToFile(filename, "      nRecord = {0}", param.nRecord);
                LogToFile(filename, "      nField = {0}", param.nField);
                LogToFile(filename, "      nDataLength = {0}", param.nDataLength);
                LogToFile(filename, "      nFileSet = {0}", param.nFileSet);
                LogToFile(filename, "      nTiffOutput = {0}", param.eTiffOutput);
                LogToFile(filename, "      nRepair = {0}", param.bRepair);
                LogToFile(filename, "      nUp = {0}", param.nUp);
                LogToFile(filename, "      nOccurrence = {0}", param.nOccurrence);
                LogToFile(filename, "      nLogging = {0}", param.bLogging);
                LogToFile(filename, "      nTiffVerify = {0}", param.bTiffVerify);
                LogToFile(filename, "      nFed = {0}", param.bFed);
                LogToFile(filename, "      szSequence = {0}", param.arSequence);
                LogToFile(filename, "      nVersion61Sour = {0}", param.nVersion61Sour);
                LogToFile(filename, "      nVersion61Dest = {0}", param.nVersion61Dest);
                // 7.2 params
                if (bLogParam2)
                {
                    LogToFile(filename, "      Version68Sour = {0}", param2.Version68Sour);
                    LogToFile(filename, "      Version68Dest = {0}", param2.Version68Dest);
                    LogToFile(filename, "      bUpdateCreditImage = {0}", param2.bUpdateCreditImage);
                    LogToFile(filename, "      szDepositorDate = {0}", param2.szDepositorDate);
                    LogToFile(filename, "      szDepositorName = {0}", param2.szDepositorName);
                    LogToFile(filename, "      nXAccountNumber = {0}", param2.nXAccountNumber);
                    LogToFile(filename, "      nYAccountNumber = {0}", param2.nYAccountNumber);
                    LogToFile(filename, "      nXDepositorName = {0}", param2.nXDepositorName);
                    LogToFile(filename, "      nYDepositorName = {0}", param2.nYDepositorName);
                    LogToFile(filename, "      nXDepositorDate = {0}", param2.nXDepositorDate);
                    LogToFile(filename, "      nYDepositorDate = {0}", param2.nYDepositorDate);
                    LogToFile(filename, "      nXAmount = {0}", param2.nXAmount);
                    LogToFile(filename, "      nYAmount = {0}", param2.nYAmount);
                    LogToFile(filename, "      nXItemCount = {0}", param2.nXItemCount);
                    LogToFile(filename, "      nYItemCount = {0}", param2.nYItemCount);
                    LogToFile(filename, "      szDepositorRouting = {0}", param2.szDepositorRouting);
                    LogToFile(filename, "      nXDepositorRouting = {0}", param2.nXDepositorRouting);
                    LogToFile(filename, "      nYDepositorRouting = {0}", param2.nYDepositorRouting);
                    LogToFile(filename, "      bAdd26ForCredit = {0}", param2.bAdd26ForCredit);
                    LogToFile(filename, "      bAdd28ForCredit = {0}", param2.bAdd28ForCredit);
                }
                // 7.3 params
                LogToFile(filename, "      nConvertImages = {0}", param.bConvertImages);
                LogToFile(filename, "      szAccount = {0}", param.arAccount);
                LogToFile(filename, "      bNonABAtoCredit = {0}", param.bNonABAtoCredit);
                LogToFile(filename, "      nMaxBundleItems = {0}", param.nMaxBundleItems);
                LogToFile(filename, "      bRepairImages = {0}", param.bRepairImages);
                LogToFile(filename, "      nRepairThreshold = {0}", param.nRepairThreshold);
                LogToFile(filename, "      nMaxImageSize = {0}", param.nMaxImageSize);
            }
        }

        private void LogX9Conversions(string filename, X9Conversions conversions)
        {
            int convertInt = 0;
            if (!EnableLogging)
                return;
            if ((object)conversions != null)
            {
                LogToFile(filename, "X9 Conversion Parameters: ", convertInt);
                convertInt = (int)conversions.convertTiffToByte;
                LogToFile(filename, "      convertTiffToByte = {0}", convertInt);
                convertInt = (int)conversions.convertToByte;
                LogToFile(filename, "      convertToByte = {0}", convertInt);
                convertInt = (int)conversions.convertToChar;
                LogToFile(filename, "      convertToChar = {0}", convertInt);
            }
            else
            {
                LogToFile(filename, "No Conversion Parameters present", convertInt);
            }
        }

        private void LogX9ParametersExtra(string filename, X9ParametersExtra extra)
        {
            int convertInt = 0;
            if (!EnableLogging)
                return;
            if ((object)extra != null)
            {
                LogToFile(filename, "X9 Extra Parameters: ", convertInt);
                LogToFile(filename, "      szPickFileTwo = %s\r\n", extra.szPickFileTwo);
            }
            else
            {
                LogToFile(filename, "No X9 Extra Parameters present", convertInt);
            }
        }

        /// <summary>
        /// Closes every operation. It records the elapsed time, resolves the message text for the
        /// result, stores LastResult and hides the progress dialog. It must run on every path after
        /// Start, or LastMessage and LastProcessTime will describe a previous call.
        /// </summary>
        protected void Finish(string filename, ref X9Result nResult)
        {
            try
            {
                LastProcessTime = DateTime.Now - StartDateTime;

                // For LicenseRequired, the message comes from the license availability text for
                // product code 104 rather than the generic result text, so the caller sees why the
                // license check failed.
                if (nResult == X9Result.LicenseRequired)
                {
                    LicAvailability availability = LicAvailability.Available;
                    string info = "";
                    oNative.ax9GetLicenseAvailability(104, ref availability, ref info);
                    _LastMessage = info;
                }
                else
                {
                    GetMessage(nResult, out _LastMessage);
                }

                LastResult = nResult;

                formProgress.Hide();

                if (EnableLogging)
                {
                    if (nResult == X9Result.MissingAx9LibDLL || nResult == X9Result.MissingDll)
                    {
                        LogToFile(filename, "{0}. X9LIB SDK for .NET requires ALL DLLs in the application folder.  Copy 'C:\\Program Files\\MelsaRia\\Ax9Lib\\bin\\*.dll to '{1}' (or '\\bin' for a Website).  For Websites, you may also need to add the application folder to the PATH, and it is required that you call X9Lib methods on a separate thread if running under IIS.", nResult, GetExecutingDirectory());
                    }
                    LogToFile(filename, "Result is {0}", nResult);
                }
            }
            catch (Exception ex)
            {
                LastMessage = ex.Message;
                int nrc = 0;
                this.HandleException(ex, ref nrc);
                if (nResult == X9Result.Success)
                {
                    nResult = (X9Result)nrc;
                }
                LastResult = nResult;
            }
        }

        private string InternalWorkingDirectory { get; set; }

        #endregion

        #region Public Properties

        public string LicenseDaysLeftText
        {
            get { return AmpLM.AX9LIB_DaysLeftText(); }
        }

        public int LicenseDaysLeft
        {
            get { return AmpLM.AX9LIB_DaysLeft(); }
        }

        /// <summary>
        /// Formats the version as major.major.minor, with the fourth part added only when it is
        /// positive. For example, 7, 3, 1, 0 gives "7.3.1". It returns "Unknown" if the lookup
        /// fails.
        /// </summary>
        public string VersionText
        {
            get
            {
                int rc = 0;
                StringBuilder sb = new StringBuilder();
                try
                {
                    string strVersion;
                    int major1, major2, minor1, minor2;
                    rc = (int)GetVersion(out strVersion, out major1, out major2, out minor1, out minor2);
                    if (rc == Success)
                    {
                        sb.AppendFormat("{0}.{1}.{2}", major1, major2, minor1);
                        if (minor2 > 0)
                            sb.AppendFormat(".{0}", minor2);
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex, ref rc);
                }

                if (sb.Length <= 0)
                    return "Unknown";
                return sb.ToString();
            }
        }

        /// <summary>
        /// The directory is created lazily on the first read after it is set, and the result is
        /// cached in InternalWorkingDirectory. Setting a new value clears the cache so the next
        /// read creates the new directory. If creation fails, the getter returns "" and records the
        /// exception as LastResult.
        /// </summary>
        public string WorkingDirectory
        {
            get
            {
                try
                {
                    if (String.IsNullOrEmpty(InternalWorkingDirectory))
                    {
                        InternalWorkingDirectory = _WorkingDirectory;
                        if (!String.IsNullOrEmpty(InternalWorkingDirectory))
                        {
                            if (!Directory.Exists(InternalWorkingDirectory))
                            {
                                Directory.CreateDirectory(InternalWorkingDirectory);
                            }
                        }
                    }

                    return InternalWorkingDirectory;
                }
                catch (Exception ex)
                {
                    int rc = 0;
                    this.HandleException(ex, ref rc);
                    return "";
                }
            }

            set
            {
                InternalWorkingDirectory = "";
                _WorkingDirectory = value;
            }
        }
        string _WorkingDirectory;

        double EndorseTextBoxWidth { get; set; }
        double EndorseTextBoxHeight { get; set; }
        double EndorseRightOffset { get; set; }
        double EndorseBottomOffset { get; set; }

        public string EndorseFontStyle
        {
            get { return _EndorseFontStyle; }
            set { _EndorseFontStyle = value; }
        }
        string _EndorseFontStyle;

        X9EndorseType EndorseType { get; set; }
        string EndorseOptions { get; set; }

        public int VersionSourceRecord61
        {
            get { return _VersionSourceRecord61; }
            set { _VersionSourceRecord61 = value; }
        }
        int _VersionSourceRecord61;

        public int VersionDestRecord61
        {
            get { return _VersionDestRecord61; }
            set { _VersionDestRecord61 = value; }
        }
        int _VersionDestRecord61;

        public X9Record68Format VersionSourceRecord68
        {
            get { return _VersionSourceRecord68; }
            set { _VersionSourceRecord68 = value; }
        }
        X9Record68Format _VersionSourceRecord68;

        public X9Record68Format VersionDestRecord68
        {
            get { return _VersionDestRecord68; }
            set { _VersionDestRecord68 = value; }
        }
        X9Record68Format _VersionDestRecord68;

        public string AccountNumber
        {
            get { return _Account; }
            set { _Account = value; }
        }
        string _Account;

        public string DestinationFile
        {
            get { return _DestinationFile; }
            set { _DestinationFile = value; }
        }
        string _DestinationFile;

        public string DestinationDescription
        {
            get { return _DestinationDescription; }
            set { _DestinationDescription = value; }
        }
        string _DestinationDescription;

        public string PickFile
        {
            get { return _PickFile; }
            set { _PickFile = value; }
        }
        string _PickFile;

        public string ReportFile
        {
            get { return _ReportFile; }
            set { _ReportFile = value; }
        }
        string _ReportFile;

        public int RepairThreshold
        {
            get { return _RepairThreshold; }
            set { _RepairThreshold = value; }
        }
        int _RepairThreshold;

        public bool RepairImages
        {
            get { return _RepairImages; }
            set { _RepairImages = value; }
        }
        bool _RepairImages;

        public int MaxImageSize
        {
            get { return _MaxImageSize; }
            set { _MaxImageSize = value; }
        }
        int _MaxImageSize;

        public int MaxBundleItems
        {
            get { return _MaxBundleItems; }
            set { _MaxBundleItems = value; }
        }
        /// <summary>
        /// The initializer value 200 is overwritten with 0 by the constructor.
        /// </summary>
        int _MaxBundleItems = 200;

        public string AuxillaryFile
        {
            get { return _AuxillaryFile; }
            set { _AuxillaryFile = value; }
        }
        string _AuxillaryFile;

        public string CashLetterID
        {
            get { return _CashLetterID; }
            set { _CashLetterID = value; }
        }
        string _CashLetterID;

        public string CreatorDate
        {
            get { return _CreatorDate; }
            set { _CreatorDate = value; }
        }
        string _CreatorDate;

        public string CreatorRouting
        {
            get { return _CreatorRouting; }
            set { _CreatorRouting = value; }
        }
        string _CreatorRouting;

        public string SequenceNumber
        {
            get { return _SequenceNumber; }
            set { _SequenceNumber = value; }
        }
        string _SequenceNumber;

        public string DestinationRouting
        {
            get { return _DestinationRouting; }
            set { _DestinationRouting = value; }
        }
        string _DestinationRouting;

        /// <summary>
        /// Without an explicit value, the log file defaults to "Ax9Lib.log" under WorkingDirectory.
        /// </summary>
        public string LogFile
        {
            get
            {
                var defaultFile = "Ax9Lib.log";
                try
                {
                    if (!string.IsNullOrEmpty(_LogFile))
                        return _LogFile;
                    else
                        return Path.Combine(WorkingDirectory, defaultFile);
                }
                catch (Exception ex)
                {
                    int rc = 0;
                    this.HandleException(ex, ref rc);
                    return defaultFile;
                }
            }
            set { _LogFile = value; }
        }
        string _LogFile;

        public bool FederalFormat
        {
            get { return _FederalFormat; }
            set { _FederalFormat = value; }
        }
        bool _FederalFormat;

        public string AnalysisFile
        {
            get { return _AnalysisFile; }
            set { _AnalysisFile = value; }
        }
        string _AnalysisFile;

        public X9ProgressStatus ProgressStatus
        {
            get { return _ProgressStatus; }
            set { _ProgressStatus = value; }
        }
        X9ProgressStatus _ProgressStatus;

        public bool EnableLogging
        {
            get { return _EnableLogging; }
            set { _EnableLogging = value; }
        }
        bool _EnableLogging;

        public bool EnableVerboseLogging
        {
            get { return _EnableVerboseLogging; }
            set { _EnableVerboseLogging = value; }
        }
        bool _EnableVerboseLogging;

        public string SourcePickFile
        {
            get { return _SourcePickFile; }
            set { _SourcePickFile = value; }
        }
        string _SourcePickFile;

        public X9ProgressDelegate ProgressCallback
        {
            get { return _ProgressCallback; }
            set { _ProgressCallback = value; }
        }
        X9ProgressDelegate _ProgressCallback;

        public bool ShowProgressDialog
        {
            get { return _ShowProgressDialog; }
            set { _ShowProgressDialog = value; }
        }
        bool _ShowProgressDialog;

        public string ResultInfo
        {
            get { return _ResultInfo; }
            set { _ResultInfo = value; }
        }
        string _ResultInfo;

        public TimeSpan LastProcessTime
        {
            get { return _LastProcessTime; }
            set { _LastProcessTime = value; }
        }
        TimeSpan _LastProcessTime;

        public string LastMessage
        {
            get { return _LastMessage; }
            set { _LastMessage = value; }
        }
        string _LastMessage;

        public X9Result LastResult
        {
            get { return _LastResult; }
            set { _LastResult = value; }
        }
        X9Result _LastResult;

        DateTime StartDateTime { get; set; }
        bool ActiveTraceFlag { get; set; }
        string ExceptionMessage { get; set; }
        bool KeepExtensionForLog { get; set; }

        // 7.2

        public bool UpdateCreditImage
        {
            get { return _UpdateCreditImage; }
            set { _UpdateCreditImage = value; }
        }
        bool _UpdateCreditImage;

        internal bool IsFixedLengthText { get; set; }

        public bool IncludeMicrOnCreditImage { get; set; }

        public bool Add26ForCredit
        {
            get { return _Add26ForCredit; }
            set { _Add26ForCredit = value; }
        }
        bool _Add26ForCredit;

        public bool Add28ForCredit
        {
            get { return _Add28ForCredit; }
            set { _Add28ForCredit = value; }
        }
        bool _Add28ForCredit;

        public X9TotalingScheme CreditItemTotalScheme
        {
            get { return _CreditItemTotalScheme; }
            set { _CreditItemTotalScheme = value; }
        }
        X9TotalingScheme _CreditItemTotalScheme;

        public X9TotalingScheme CreditImageTotalScheme
        {
            get { return _CreditImageTotalScheme; }
            set { _CreditImageTotalScheme = value; }
        }
        X9TotalingScheme _CreditImageTotalScheme;

        public X9TotalingScheme CreditAmountTotalScheme
        {
            get { return _CreditAmountTotalScheme; }
            set { _CreditAmountTotalScheme = value; }
        }
        X9TotalingScheme _CreditAmountTotalScheme;

        public string DepositorDate
        {
            get { return _DepositorDate; }
            set { _DepositorDate = value; }
        }
        string _DepositorDate;

        public string DepositorName
        {
            get { return _DepositorName; }
            set { _DepositorName = value; }
        }
        string _DepositorName;

        public string DepositorRouting
        {
            get { return _DepositorRouting; }
            set { _DepositorRouting = value; }
        }
        string _DepositorRouting;

        public int XAccountNumber
        {
            get { return _XAccountNumber; }
            set { _XAccountNumber = value; }
        }
        int _XAccountNumber;

        public int YAccountNumber
        {
            get { return _YAccountNumber; }
            set { _YAccountNumber = value; }
        }
        int _YAccountNumber;

        public int XDepositorName
        {
            get { return _XDepositorName; }
            set { _XDepositorName = value; }
        }
        int _XDepositorName;

        public int YDepositorName
        {
            get { return _YDepositorName; }
            set { _YDepositorName = value; }
        }
        int _YDepositorName;

        public int XDepositorDate
        {
            get { return _XDepositorDate; }
            set { _XDepositorDate = value; }
        }
        int _XDepositorDate;

        public int YDepositorDate
        {
            get { return _YDepositorDate; }
            set { _YDepositorDate = value; }
        }
        int _YDepositorDate;

        public int XDepositorRouting
        {
            get { return _XDepositorRouting; }
            set { _XDepositorRouting = value; }
        }
        int _XDepositorRouting;

        public int YDepositorRouting
        {
            get { return _YDepositorRouting; }
            set { _YDepositorRouting = value; }
        }
        int _YDepositorRouting;

        public int XAmount
        {
            get { return _XAmount; }
            set { _XAmount = value; }
        }
        int _XAmount;

        public int YAmount
        {
            get { return _YAmount; }
            set { _YAmount = value; }
        }
        int _YAmount;

        public int XItemCount
        {
            get { return _XItemCount; }
            set { _XItemCount = value; }
        }
        int _XItemCount;

        public int YItemCount
        {
            get { return _YItemCount; }
            set { _YItemCount = value; }
        }
        int _YItemCount;

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns every item named in the aux list file. The sequence is packed into 16 bytes.
        /// </summary>
        public X9Result WriteReturn(
            string fileName,            // each file
            string auxFileName,         // each file
            string creatorRouting,      // to bank
            string creatorDate,         // run date YYYYMMDD
            string sequence)            // list input file
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnList(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Append937(string fileName, string auxFileName, int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9Append937(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Balancing only reads the source layout. A destination version above 1 with no source
        /// version set is rejected so the caller sets the source property instead of having the
        /// setting silently ignored.
        /// </summary>
        X9Result ValidateOnlyNeedSource(X9Parameters param, X9Parameters2 param2)
        {
            var result = X9Result.Success;

            if (result == X9Result.Success)
            {
                if (param.nVersion61Dest > 1 &&
                    param.nVersion61Sour <= 1)
                {
                    result = X9Result.UseSource61InsteadOfDest61;
                }
            }

            if (result == X9Result.Success)
            {
                if ((int)param2.Version68Dest > 1 && (int)param2.Version68Sour <= 1)
                {
                    result = X9Result.UseSource68InsteadOfDest68;
                }
            }

            return result;
        }

        public X9Result TestBalance(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;

                result = this.Start(out p, out p2);
                if (result == X9Result.Success)
                {
                    result = ValidateOnlyNeedSource(p, p2);
                }
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9TestBalanceFile(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Balance(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;

                result = this.Start(out p, out p2);
                if (result == X9Result.Success)
                {
                    result = ValidateOnlyNeedSource(p, p2);
                }
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9BalanceFile(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            // Lists the loaded modules after balancing. The returned names are discarded.
            CurrentModules(true);
            return result;
        }

        public X9Result TestPrintReady(string fileName, out string data, out int dataLength)
        {
            X9Result result = X9Result.Success;
            data = ""; dataLength = 0;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9PrintReady(fileName, ref p, ref p2);

                data = p.szData;
                dataLength = p.nDataLength;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Older signature. Here the free bit comes from flag 23, not 19 or 22, so the expiry
        /// wording can differ from GetLicenseInfo(out X9LicenseInfo).
        /// </summary>
        public X9Result GetLicenseInfo(out string sExpDate, out uint nAx9LicenseBits)
        {
            sExpDate = ""; nAx9LicenseBits = 0;
            X9Result result = X9Result.Success;
            try
            {
                int nFreeBit = 0;
                int expirationDate = 0;
                int[] LicData;
                result = (X9Result)oNative.ax9GetLicenseInfo(ref expirationDate, out LicData);

                if (result == X9Result.Success && LicData == null)
                {
                    result = X9Result.LicenseRequired;
                }
                if (result == X9Result.Success)
                {
                    nFreeBit = LicData[23];
                    nAx9LicenseBits = GetBits(ref LicData);
                    sExpDate = GetExpirationDesc(expirationDate, nFreeBit);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result GetLicenseEx(out string expirationDate, out int x9TQ, out int amplib, out uint ampLicenseBits, out int spare1, out int spare2)
        {
            expirationDate = "";
            x9TQ = 0;
            ampLicenseBits = 0;
            amplib = 0;
            spare1 = 0;
            spare2 = 0;
            X9Result result = X9Result.Success;
            try
            {
                X9LicenseInfo info;
                result = GetLicenseInfo(out info);
                if (result == X9Result.Success)
                {
                    expirationDate = info.QualifierExpirationDate;
                    x9TQ = info.Features.X9TIFFQUALIFY ? 1 : 0;
                    ampLicenseBits = info.AmpLibFeatures.Bits;
                    amplib = info.AmpLibFeatures.AmpLib ? 1 : 0;
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result GetLicenseInfo(out bool isTemporary, out string sExpDate, out bool[] auth)
        {
            auth = new bool[32];
            sExpDate = "";
            isTemporary = true;
            X9Result result = X9Result.Success;
            try
            {
                X9LicenseInfo info;
                result = GetLicenseInfo(out info);
                if (result == X9Result.Success)
                {
                    isTemporary = info.IsTemporary;
                    sExpDate = info.ExpirationDate;
                    info.Features.Auth.CopyTo(auth, 0);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        /// <summary>
        /// Prefers the native message text. If the native call fails or throws, for example because
        /// the DLL is missing, it falls back to built-in text or to the enum name with spaces
        /// inserted before capitals, so a message is always produced. The return value is the
        /// lookup's own result, not the input result.
        /// </summary>
        public X9Result GetMessage(X9Result result, out string message)
        {
            message = "";
            X9Result funcResult = X9Result.Success;
            X9Result orignalResult = LastResult;

            X9Parameters p = new X9Parameters();
            StringBuilder sb;
            axString.InitStr(0xc00, ref p.szData, out sb);
            p.nDataLength = 0xc00;
            p.callback = null;

            try
            {
                funcResult = (X9Result)oNative.ax9MessageText((int)result, ref p);
            }
            catch
            {
                funcResult = X9Result.ExceptionError;
            }

            if (funcResult == X9Result.Success)
            {
                message = p.szData;
            }

            if (funcResult != X9Result.Success)
            {
                switch (result)
                {
                    case X9Result.NotImplemented: message = "Not Implemented"; break;
                    case X9Result.ExceptionError: message = "Internal Error"; break;
                    case X9Result.InputDataTooLong: message = "Length of input data is too big"; break;
                    case X9Result.ReturnReasonTooLong: message = "Length of return reason can be larger than 1"; break;
                    case X9Result.ReturnReasonInvalid: message = "Return reason must be 1 char"; break;
                    case X9Result.WorkingDirectoryNotSet: message = "WorkingDirectory property is not set"; break;
                    case X9Result.AuxillaryFileNotSet: message = "AuxillaryFile property is not set"; break;
                    case X9Result.MissingAx9LibDLL: message = "Cannot find Ax9Lib.dll or Ax9Lib64.dll in path"; break;
                    case X9Result.UseSource61InsteadOfDest61: message = "Use VersionSourceRecord61 instead of VersionDestRecord61"; break;
                    case X9Result.UseSource68InsteadOfDest68: message = "Use VersionSourceRecord68 instead of VersionDestRecord68"; break;
                    default:
                        // For example, ItemNotFound becomes "Item Not Found".
                        message = result.ToString().InsertSpacesBeforeCaps(); break;
                }
            }

            // Exception details are appended only when the stored LastResult is also
            // ExceptionError, so a message requested later for an unrelated code does not pick up
            // a stale exception text.
            if (result == X9Result.ExceptionError && orignalResult == X9Result.ExceptionError)
            {
                message += ". " + ExceptionMessage;
            }
            if (result == X9Result.MissingAx9LibDLL || result == X9Result.MissingDll)
            {
                message += ". " + ExceptionMessage;
            }

            return funcResult;
        }

        /// <summary>
        /// Returns raw license flags as ints. Unlike GetLicenseInfo(out X9LicenseInfo), it does not
        /// treat a zero flag 19 as LicenseRequired.
        /// </summary>
        public X9Result GetLicense(out string expirationDate, out int x937, out int speed3, out int speed4, out int speed5)
        {
            expirationDate = "";
            x937 = 0;
            speed3 = 0;
            speed4 = 0;
            speed5 = 0;
            X9Result result = X9Result.Success;
            try
            {
                int expDate = 0;
                int[] LicData;
                result = (X9Result)oNative.ax9GetLicenseInfo(ref expDate, out LicData);
                if (result == X9Result.Success)
                {
                    x937 = LicData[19];
                    speed3 = LicData[4];
                    speed4 = LicData[5];
                    speed5 = LicData[6];
                    expirationDate = GetExpirationDesc(expDate, x937);
                }
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result ConvertToUCD(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Fixed conversion profile: destination record 61 version 15, repair, size limit
                // and bundle limit switched off, and images not converted, regardless of the
                // instance properties. 937 data is written as EBCDIC with Motorola byte order and
                // Intel-order TIFFs.
                p.nVersion61Dest = (int)X9RecordFormat.UCD;
                p.bNonABAtoCredit = false;
                p.nRepairThreshold = 0;
                p.nMaxImageSize = 0;
                p.nMaxBundleItems = 0;
                p.bRepairImages = false;
                p.bConvertImages = false;

                X9Conversions convert;
                convert.convertTiffToByte = X9ByteOrder.Intel;
                convert.convertToByte = X9ByteOrder.Motorola;
                convert.convertToChar = X9CharType.Ebcdic;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertFromUCD(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Reverse of ConvertToUCD: source version 15 is written as version 1.
                p.nVersion61Sour = (int)X9RecordFormat.UCD;
                p.nVersion61Dest = 1; //Default937
                p.bNonABAtoCredit = false;
                p.nRepairThreshold = 0;
                p.nMaxImageSize = 0;
                p.nMaxBundleItems = 0;

                X9Conversions convert;
                convert.convertTiffToByte = X9ByteOrder.Intel;
                convert.convertToByte = X9ByteOrder.Motorola;
                convert.convertToChar = X9CharType.Ebcdic;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Returns one item. The return code travels in szData and must be exactly one character.
        /// Cash letter, bundle and item must all be 1 or more.
        /// </summary>
        public X9Result WriteReturnItem(
            string fileName,            //reserved
            string creatorRouting,      //to bank
            string creatorDate,         //YYYYMMDD
            string returnCode,          //Return Reason Code
            int cashLetter,
            int bundle,
            int item,
            string sequence)            // only needed with LEVELSET.DAT
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(returnCode, out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                result = ValidateReturnReason(fileName, returnCode);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                result = ValidateItemInput(fileName, cashLetter, bundle, item);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Replaces the aux file name with an empty 304-character buffer, so the native
                // side has room to write into it.
                axString.InitStr(304, ref p.szAuxFileName, out sb);
                // The return reason is one character long.
                p.nDataLength = 1;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnItem(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToCsvBlob(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                result = this.Start(out p, out p2);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9Read937WriteCsv(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToCatalyst(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(DestinationDescription, out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                // The native side receives the description's real length instead of the full
                // buffer capacity. DestinationDescription must not be null here, or this line
                // throws and the call reports an exception error.
                p.nDataLength = DestinationDescription.Length;

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9Read937WriteFixedLengthText(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToNsfBlob(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Read937WriteNsfBlob(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertFrom937(string fileName,
                X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
                bool convertImages, bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                // Credit-image formats need front and back images in the working directory before
                // conversion. This returns without Finish, so LastResult and LastMessage keep the
                // previous call's values on this path.
                result = VerifyCreditImagesExistIfRequired();
                if (result != X9Result.Success)
                {
                    return result;
                }

                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                X9Conversions convert;
                convert.convertToChar = srcEncoding;
                convert.convertToByte = srcByteOrder;
                convert.convertTiffToByte = tifByteOrder;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertTo180(string fileName, bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.bNonABAtoCredit = nonABAtoCredit;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9Read937Write180(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertFromCsv(string fileName,
             X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                result = this.Start(out p, out p2);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                // Set after Start, because Start resets the flag. From here on, the per-input log
                // keeps the .csv extension.
                KeepExtensionForLog = true;

                X9Conversions convert;
                convert.convertToChar = srcEncoding;
                convert.convertToByte = srcByteOrder;
                convert.convertTiffToByte = tifByteOrder;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReadCsvWrite937(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToCsvSit(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                result = this.Start(out p, out p2);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Single-image TIFF output is the only difference from ConvertToCsvBlob.
                p.eTiffOutput = X9TiffType.SingleImageTiff;

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9Read937WriteCsv(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Split(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9SplitBundle(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SplitCashLetter(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9SplitCashLetter(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Merge(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Merge(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ListCopy(string fileName, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9CopyList(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ItemCopy(string fileName, string auxFileName,
            int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                StringBuilder sb;
                if (string.IsNullOrEmpty(auxFileName))
                    axString.InitStr(304, ref p.szAuxFileName, out sb);
                else
                    axString.InitStr(auxFileName, 304, ref p.szAuxFileName, out sb);

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9CopyItem(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ListDelete(string fileName, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9DeleteList(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ItemDelete(string fileName, string auxFileName,
           int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                StringBuilder sb;
                if (string.IsNullOrEmpty(auxFileName))
                    axString.InitStr(304, ref p.szAuxFileName, out sb);
                else
                    axString.InitStr(auxFileName, 304, ref p.szAuxFileName, out sb);

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9DeleteItem(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result AppendCsv(string fileName, string auxFileName,
            int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9AppendCsv(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result PrependCsv(string fileName, string auxFileName,
            int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9PrependCsv(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Prepend937(string fileName, string auxFileName,
           int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9Prepend937(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result GetField(
           string fileName, int cashLetter, int bundle, int item,
           int record, int field, int occurrence, out string data)
        {
            X9Result result = X9Result.Success;
            data = "";
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.nRecord = record;
                p.nField = field;
                // Occurrence is 1-based. 0 or a negative value selects the first occurrence.
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9GetField(fileName, ref p, ref p2);

                data = p.szData;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SetField(
           string fileName, int cashLetter, int bundle, int item,
           int record, int field, int occurrence, string data)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(data, out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                // Only the given characters are written, not the whole buffer. A null data
                // argument throws here and is reported as an exception error.
                p.nDataLength = data.Length;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.nRecord = record;
                p.nField = field;
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SetField(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SelectList937(string fileName, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SelectList937(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SelectItem937(string fileName,
            int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                StringBuilder sb;
                axString.InitStr(304, ref p.szAuxFileName, out sb);

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SelectItem937(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SelectItemCsv(string fileName,
            int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;

                StringBuilder sb;
                axString.InitStr(304, ref p.szAuxFileName, out sb);

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SelectItemCsv(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SelectListCsv(string fileName, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SelectListCsv(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Sort(string fileName, int fileSetIndex)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nFileSet = fileSetIndex;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9Sort(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result TestDup(string fileName, string histName, out string data)
        {
            X9Result result = X9Result.Success;
            data = "";
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9DupFileTest(fileName, histName, ref p);

                data = p.szData;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result TestAddDup(string fileName, string histName, out string data)
        {
            X9Result result = X9Result.Success;
            data = "";
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9DupFileTestAdd(fileName, histName, ref p);

                data = p.szData;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// The second parameter block is built before the Start result is checked, and it is built
        /// even when Start failed.
        /// </summary>
        public X9Result CutterSort(string fileName, int nUp)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                result = this.Start(out p);
                StartParam2(p.nVersion61Dest, out p2);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nUp = nUp;

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9CutterSortEx(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToNsfSit(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Read937WriteNsfSit(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToNsfMit(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Read937WriteNsfMit(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertFromNsf(string fileName,
            string destinationRouting,
            string creatorRouting,
            string sequence,
            bool fed,
            X9CharType srcEncoding,
            X9ByteOrder srcByteOrder)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szDestinationRouting = destinationRouting;
                p.szCreatorRouting = creatorRouting;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);
                p.bFed = fed;

                X9Conversions convert;
                convert.convertTiffToByte = X9ByteOrder.Intel;
                convert.convertToByte = srcByteOrder;
                convert.convertToChar = srcEncoding;

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReadNsfSitWrite937(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Template(string fileName,
            string destinationRouting,
            string creatorRouting,
            int cashLetter,
            int bundle,
            int item,
            int record,
            int field,
            string data,
            int fileSetIndex)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(data, out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.nDataLength = data.Length;
                p.szDestinationRouting = destinationRouting;
                p.szCreatorRouting = creatorRouting;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.nRecord = record;
                p.nField = field;
                p.nFileSet = fileSetIndex;

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);
                string t = "";
                result = (X9Result)oNative.ax9TemplateEx(fileName, t, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SetAllFields(string fileName, int record, int field, string data)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(data, out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.nDataLength = data.Length;
                p.nRecord = record;
                p.nField = field;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SetAll(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result FindPick(string fileName, string auxFileName,
            int record, int field, int occurrence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                result = this.Start(out p, out p2);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nRecord = record;
                p.nField = field;
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9FindPick(fileName, ref p, ref p2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result WriteReturnFindList(
            string fileName,
            string auxFileName,
            string creatorRouting,      //to bank
            string creatorDate,         //YYYYMMDD
            string sequence,            //list input file
            int record, int field, int occurrence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);
                p.nRecord = record;
                p.nField = field;
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnFindList(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result TestExchangeReady(string fileName, out string data, out int dataLength)
        {
            X9Result result = X9Result.Success;
            data = ""; dataLength = 0;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9ExchangeReady(fileName, ref p, ref p2);

                data = p.szData;
                dataLength = p.nDataLength;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result Verify937ToNsfBlob(string fileName, X9VerifyMode mode, int processes)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Verify937WriteNsfBlob(fileName, (int)mode, processes, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result MergeCashLetters(string fileName,
            X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
            bool convertImages, bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                X9Conversions convert;
                convert.convertToChar = srcEncoding;
                convert.convertToByte = srcByteOrder;
                convert.convertTiffToByte = tifByteOrder;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937MergeCL(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result MergeBundles(string fileName,
            X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
            bool convertImages, bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                X9Conversions convert;
                convert.convertToChar = srcEncoding;
                convert.convertToByte = srcByteOrder;
                convert.convertTiffToByte = tifByteOrder;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937MergeBU(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result LimitBundles(string fileName,
            X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
            bool convertImages, bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                X9Conversions convert;
                this.GetConversions(fileName, srcEncoding, srcByteOrder, tifByteOrder,
                    out convert);

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937LimitBU(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// An encoding or byte order of 0 means "detect from the file". Detection runs GetFileType,
        /// which calls Start and Finish itself and so resets the per-call state before the caller
        /// logs. Explicit values are used as given.
        /// </summary>
        X9Result GetConversions(string fileName,
          X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
          out X9Conversions conversions)
        {
            X9Result result = X9Result.Success;

            conversions = new X9Conversions();

            if (srcEncoding == 0 || srcByteOrder == 0)
            {
                X9CharType srcEnc;
                X9ByteOrder srcOrder;
                X9ByteOrder tifOrder;
                result = GetFileType(fileName, out srcEnc, out srcOrder, out tifOrder);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                conversions.convertToChar = (srcEncoding == 0) ? srcEnc : srcEncoding;
                conversions.convertToByte = (srcByteOrder == 0) ? srcOrder : srcByteOrder;
                conversions.convertTiffToByte = (tifByteOrder == 0) ? tifOrder : tifByteOrder;
            }
            else
            {
                conversions.convertToChar = srcEncoding;
                conversions.convertToByte = srcByteOrder;
                conversions.convertTiffToByte = tifByteOrder;
            }
            return result;
        }

        public X9Result MergeFiles(
            string fileName,
            X9CharType srcEncoding,
            X9ByteOrder srcByteOrder,
            bool convertImages,
            bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9MergeFiles(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);

            return result;
        }

        public X9Result MergeFiles(
            string fileName,
            bool convertImages,
            bool nonABAtoCredit)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9MergeFiles(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);

            return result;
        }

        public X9Result ConvertFrom937Ex(string fileName,
            X9CharType srcEncoding, X9ByteOrder srcByteOrder, X9ByteOrder tifByteOrder,
            bool convertImages, bool nonABAtoCredit,
            string inputData,
            out string outputData, out int outputDataLength)
        {
            X9Result result = X9Result.Success;
            outputData = ""; outputDataLength = 0;
            try
            {
                result = VerifyCreditImagesExistIfRequired();
                if (result != X9Result.Success)
                {
                    return result;
                }

                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(inputData, out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.bConvertImages = convertImages;
                p.bNonABAtoCredit = nonABAtoCredit;

                X9Conversions convert;
                convert.convertToChar = srcEncoding;
                convert.convertToByte = srcByteOrder;
                convert.convertTiffToByte = tifByteOrder;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937(fileName, ref p, ref p2, ref convert);

                outputData = p.szData;
                outputDataLength = p.nDataLength;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Kept for interface compatibility. It does nothing, and the dialog is controlled by
        /// ShowProgressDialog.
        /// </summary>
        public X9Result StartProgressDialog(IntPtr hWnd, int hst, string strTitle)
        {
            return X9Result.Success;
        }

        public X9Result StopProgressDialog()
        {
            return X9Result.Success;
        }

        public X9Result SortBofd(string fileName, int fileSetIndex, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nFileSet = fileSetIndex;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SortBofd(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SortBofdAccount(string fileName, int fileSetIndex, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nFileSet = fileSetIndex;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SortBofdAccount(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result GetVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
        {
            strVersion = ""; major1 = 0; major2 = 0; minor1 = 0; minor2 = 0;
            X9Result result = X9Result.Success;
            try
            {
                result = (X9Result)oNative.ax9GetFileVersion(ref strVersion, ref major1, ref major2, ref minor1, ref minor2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            return result;
        }

        public X9Result GetCOMVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
        {
            return GetVersion(out strVersion, out major1, out major2, out minor1, out minor2);
        }

        public X9Result GetAmpLibVersion(out string strVersion, out int major1, out int major2, out int minor1, out int minor2)
        {
            strVersion = ""; major1 = 0; major2 = 0; minor1 = 0; minor2 = 0;
            X9Result result = X9Result.Success;
            try
            {
                result = (X9Result)oNative.ax9GetAmplibFileVersionInfo(ref strVersion, ref major1, ref major2, ref minor1, ref minor2);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            return result;
        }

        public X9Result CreateNotCorrectableList(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9NotCorrectablePickList(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result CreateNotCorrectableListEx(string fileName, X9CorrectType correctType)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9NotCorrectablePickListEx(fileName, ref p, (int)correctType);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result ConvertToSOP(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9Read937WriteSOP(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Runs the exchange readiness test with fixed thresholds. Image sizes and dimensions are
        /// in inches and bytes, confidences are percentages, and darkness limits are percent dark
        /// pixels. Only AnalysisFile comes from the instance.
        /// </summary>
        public X9Result TestDebug(string fileName, out string textResult, out int length)
        {
            textResult = ""; length = 0;
            X9Result result = X9Result.Success;
            try
            {
                int nUsageMask = 16777216;
                int nUsageMaskIqa = 0;
                int nPickCount = 0;
                int nTestDecomp = nUsageMask;
                int nIrdMicrMatchOnly = 0;

                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9ExchangeParameters px = new X9ExchangeParameters();

                px.dblMinWidth = 4.2;
                px.dblMinHeight = 2.28;
                px.dblMaxWidth = 9.4;
                px.dblMaxHeight = 4.52;
                px.nFrontCompressedMinSize = 414;
                px.nFrontCompressedMaxSize = 130000;
                px.nBackCompressedMinSize = 414;
                px.nBackCompressedMaxSize = 130000;
                px.dblFrontMinDark = 21.0;
                px.dblFrontMaxDark = 39.0;
                px.dblBackMinDark = 0.0;
                px.dblBackMaxDark = 39.0;
                px.dblFrontBackDiffMaxWidth = 0.5;
                px.dblFrontBackDiffMaxHeight = 0.6;
                px.nRouteMinConfidence = 94;
                px.nAmountMinConfidence = 0;
                px.nAccountMinConfidence = 94;
                px.nCheckMinConfidence = 94;
                px.eShouldBeByte = X9ByteOrder.Intel;
                px.eShouldBeChar = X9CharType.Ebcdic;
                px.dblFrontCornerUpperLeft = 1.0;
                px.dblFrontCornerLowerLeft = 1.0;
                px.dblFrontCornerUpperRight = 1.0;
                px.dblFrontCornerLowerRight = 1.0;
                px.dblBackCornerUpperLeft = 1.0;
                px.dblBackCornerLowerLeft = 1.0;
                px.dblBackCornerUpperRight = 1.0;
                px.dblBackCornerLowerRight = 1.0;
                px.dblFrontSkew = 10.0;
                px.dblBackSkew = 10.0;
                px.nFrontSpotSizeWidth = 3;
                px.nFrontSpotSizeHeight = 3;
                px.nFrontSpotsPerInch = 500;
                px.nBackSpotSizeWidth = 3;
                px.nBackSpotSizeHeight = 3;
                px.nBackSpotsPerInch = 500;

                if (AnalysisFile.Length > 0)
                    px.szAnalysisFileName = AnalysisFile;

                px.nUsageMask = nTestDecomp;
                px.nUsageMaskIqa = nUsageMaskIqa;
                px.nTestDecompression = 0;
                // Decompression testing is switched on when the usage mask includes the
                // ax9ExchangeNotDecomp bit. Both the mask and this flag are overwritten a few
                // lines below, so the later values are the ones sent.
                if ((nTestDecomp & ax9ExchangeNotDecomp) > 0)
                    px.nTestDecompression = 1;
                px.nPickCount = nPickCount;
                nIrdMicrMatchOnly = 0;
                px.nIrdMicrMatchOnly = nIrdMicrMatchOnly;

                nUsageMask = 20971520;
                px.nUsageMask = nUsageMask;
                px.nTestDecompression = 1;
                px.nMinMicrConfidence = 0;
                px.nTestAllItems = 0;
                px.nTestMicrUpSideDown = 0;

                LogX9Parameters(fileName, p, p2);

                result = (X9Result)oNative.ax9ExchangeReadyEx(fileName, ref p, ref p2, ref px);

                textResult = p.szData;
                length = p.nDataLength;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);

            return result;
        }

        public X9Result SecurityEnableAppsFile(string fileName,
            int product,
            string userDefName,
            ulong p1,
            ulong p2)
        {

            X9Result result = X9Result.Success;
            try
            {
                // Here the native call returns 0 for success.
                int rval = oNative.ax9SecurityEnableAppsFile(fileName, product, userDefName, p1, p2);
                if (rval == 0)
                    result = X9Result.Success;
                else
                    result = (X9Result)rval;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result SecurityEnableAppsFileWc(string fileName,
           int product,
           string userDefName,
           ulong p1,
           ulong p2)
        {

            X9Result result = X9Result.Success;
            try
            {
                // Unlike SecurityEnableAppsFile, this native call returns 1 for success and 0 for
                // failure, so the codes are remapped. Any other value is passed through as a
                // result code.
                int rval = oNative.ax9SecurityEnableAppsFileWc(fileName, product, userDefName, p1, p2);
                if (rval == 1)
                    result = X9Result.Success;
                else if (rval == 0)
                    result = X9Result.Error;
                else
                    result = (X9Result)rval;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result ConvertFromMal(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.bNonABAtoCredit = false;
                p.bConvertImages = false;
                p.eTiffOutput = X9TiffType.SingleImageTiff;
                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9ReadMalWrite937(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);

            return result;
        }

        public X9Result ConvertToMal(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                p.bNonABAtoCredit = false;
                p.bConvertImages = false;
                p.eTiffOutput = X9TiffType.SingleImageTiff;
                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9Read937WriteMal(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);

            return result;
        }

        /// <summary>
        /// Cash letter, bundle and item positions are 1-based. Zero or negative positions are
        /// reported as ItemNotFound without calling native code.
        /// </summary>
        X9Result ValidateItemInput(string fileName, int cashLetter, int bundle, int item)
        {
            X9Result result = X9Result.Success;
            try
            {
                if (cashLetter <= 0 || bundle <= 0 || item <= 0)
                {
                    LogToFileAsError(fileName, "CashLetter, bundle and item must be greater than 0");
                    return X9Result.ItemNotFound;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        X9Result ValidateReturnReason(string fileName, string returnCode)
        {
            X9Result result = X9Result.Success;
            try
            {
                // Longer than one character gives ReturnReasonTooLong. An empty code gives
                // ReturnReasonInvalid. A null code throws and becomes an exception error through
                // HandleException.
                if (returnCode.Length > 1)
                {
                    LogToFileAsError(fileName,
                        "Return reason, {0}, is invalid. Length, {1}, is larger than {2}.",
                        returnCode, returnCode.Length, 1);
                    return X9Result.ReturnReasonTooLong;
                }

                if (returnCode.Length != 1)
                {
                    LogToFileAsError(fileName,
                     "Return reason {0} is invalid. Must be {1} char",
                     returnCode, 1);
                    return X9Result.ReturnReasonInvalid;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        X9Result ValidateInputData(string data, int expectedLen, string filename)
        {
            X9Result result = X9Result.Success;
            try
            {
                if (data.Length > expectedLen)
                {
                    LogToFileAsError(null,
                        "Length of input data is larger than {0}. Length:{1} Data:{2}",
                        expectedLen, data.Length, data);
                    return X9Result.InputDataTooLong;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        /// <summary>
        /// Returns all items matching the aux file, with a one-character reason code. Occurrence 0
        /// or less means 1.
        /// </summary>
        public X9Result WriteReturnAll(
            string fileName,
            string auxFileName,
            string creatorRouting,
            string creatorDate,
            string sequence,
            string returnCode,
            int occurrence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(returnCode, out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                result = ValidateReturnReason(fileName, returnCode);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nDataLength = 1;
                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Return(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SetEndorseDimensions(double dblEndorseTextBoxWidth,
            double dblEndorseTextBoxHeight,
            double dblEndorseRightOffset,
            double dblEndorseBottomOffset)
        {
            X9Result result = X9Result.Success;
            try
            {
                EndorseTextBoxWidth = dblEndorseTextBoxWidth;
                EndorseTextBoxHeight = dblEndorseTextBoxHeight;
                EndorseRightOffset = dblEndorseRightOffset;
                EndorseBottomOffset = dblEndorseBottomOffset;
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result SetEndorseOptions(X9EndorseType endorseType,
          string endorseFont, string endorseDrawingOptions)
        {
            X9Result result = X9Result.Success;
            try
            {
                EndorseType = endorseType;
                EndorseFontStyle = endorseFont;
                EndorseOptions = endorseDrawingOptions;
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result Endorse937(
            string fileName,
                string bankRouting,
                string bankName,
                string depositorAccountNumber,
                string depositorName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9Conversions convert = new X9Conversions();

                X9EndorseParameters e = new X9EndorseParameters();
                e.szBankRouting = bankRouting;
                e.szBankName = bankName;
                e.szDepositorAccountNumber = depositorAccountNumber;
                e.szDepositorName = depositorName;
                e.dBottomOffset = EndorseBottomOffset;
                e.dRightOffset = EndorseRightOffset;
                e.dTextBoxHeight = EndorseTextBoxHeight;
                e.dTextBoxWidth = EndorseTextBoxWidth;
                e.szFont = EndorseFontStyle;
                e.szOptions = EndorseOptions;
                e.eEndorseType = EndorseType;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Endorse(fileName, ref p, ref p2, ref e, ref convert);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result CanadianEndorse937(
            string fileName,
                string bankName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9Conversions convert = new X9Conversions();

                X9EndorseParameters e = new X9EndorseParameters();
                e.szBankRouting = "";
                e.szBankName = bankName;
                e.szDepositorAccountNumber = "";
                e.szDepositorName = "";
                e.dBottomOffset = 0;
                e.dRightOffset = 0;
                e.dTextBoxHeight = 0;
                e.dTextBoxWidth = 0;
                e.szFont = EndorseFontStyle;
                e.szOptions = EndorseOptions;
                e.eEndorseType = X9EndorseType.Canadian;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Endorse(fileName, ref p, ref p2, ref e, ref convert);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SortDetectDups(string fileName, bool disableAmount, int startItem, out int duplicateCount)
        {
            duplicateCount = 0;
            X9Result result = X9Result.Success;

            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Duplicate detection always works on the first file set.
                p.nFileSet = 0;

                X9ParametersExtra extra = new X9ParametersExtra();
                CopyIfExists(SourcePickFile, ref extra.szPickFileTwo);

                // The names look swapped, but they are as the code has them. disableAmount true
                // calls ax9SortDups, and false calls ax9SortDupsWithoutAmount.
                if (disableAmount)
                {
                    LogX9Parameters(fileName, p);
                    LogX9ParametersExtra(fileName, extra);
                    result = (X9Result)oNative.ax9SortDups(
                        fileName, ref p, ref duplicateCount,
                        startItem, ref extra);
                }
                else
                {
                    LogX9Parameters(fileName, p);
                    LogX9ParametersExtra(fileName, extra);
                    result = (X9Result)oNative.ax9SortDupsWithoutAmount(
                        fileName, ref p, ref duplicateCount,
                        startItem, ref extra);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SortMicrFields(string fileName,
            X9SortOrder routeSortOrder,
            X9SortOrder accountSortOrder,
            X9SortOrder checkSortOrder,
            X9SortOrder amountSortOrder,
            X9SortOrder specialSortOrder,
            string putData)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                // Without putData, szData gets no buffer. With it, the data is placed in the
                // 3072-character buffer.
                if (String.IsNullOrEmpty(putData))
                {
                    result = this.Start(out p);
                }
                else
                {
                    result = this.Start(putData, out p, out sb);
                }
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9MicrSortOrder o = new X9MicrSortOrder();
                o.nSortOrderRoute = (int)routeSortOrder;
                o.nSortOrderAccount = (int)accountSortOrder;
                o.nSortOrderCheck = (int)checkSortOrder;
                o.nSortOrderAmount = (int)amountSortOrder;
                o.nSortOrderSpecial = (int)specialSortOrder;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SortMicr(fileName, ref p, ref o);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result GetHeaderInFile(string fileName,
                out string immedDestRouting,
                out string immedOrigRouting,
                out string immedDestName,
                out string immedOrigName,
                out string fileCreationDate,
                out string fileCreationTime,
                out string fileIDModifier)
        {
            immedDestRouting = "";
            immedOrigRouting = "";
            immedDestName = "";
            immedOrigName = "";
            fileCreationDate = "";
            fileCreationTime = "";
            fileIDModifier = "";
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                string testFileIndicator = "";
                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9HeaderInFile(
                    ref p, fileName, ref testFileIndicator, ref immedDestRouting, ref immedOrigRouting, ref immedDestName,
                    ref immedOrigName, ref fileCreationDate, ref fileCreationTime, ref fileIDModifier);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result GetItemsInFile(string fileName,
                out int items, out int cashLetters, out int records, out long amount)
        {
            items = 0;
            cashLetters = 0;
            records = 0;
            amount = 0L;
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9ItemsInFile(ref p, fileName, ref items, ref cashLetters, ref records, ref amount);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result GroupAccount(string fileName, int fileSetIndex, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nFileSet = fileSetIndex;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9GroupAccount(fileName, ref p);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SortPayor(string fileName, int fileSetIndex, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.nFileSet = fileSetIndex;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9SortPayor(fileName, ref p);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result StartProgressDialogEx(IntPtr hWnd, int hst, string strTitle)
        {
            // This function has been kept for backward compatibility.
            return X9Result.Success;
        }

        public X9Result StopProgressDialogEx()
        {
            // This function has been kept for backward compatibility.
            return X9Result.Success;
        }

        public X9Result UpdateProgressDialog(
                IntPtr hWnd,
                int hst,
                int nTotalItems,
                int nCurrentItem,
                int nTotalStages,
                int nCurrentStage,
                string strStageDescription)
        {
            // This function has been kept for backward compatibility.
            return X9Result.Success;
        }

        /// <summary>
        /// Calls Finish itself, and Start(out p) calls this method. Any Start-based operation
        /// therefore runs Finish once from here before its own native call.
        /// </summary>
        public X9Result EnableTrace(string traceFile, bool traceEnableFlag)
        {
            X9Result result = X9Result.Success;
            try
            {
                ActiveTraceFlag = traceEnableFlag;
                result = (X9Result)oNative.x9TraceEnable(traceEnableFlag, traceFile);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            Finish(null, ref result);
            return result;
        }

        public X9Result OutputTraceMessage(string traceMessage)
        {
            return LogMessage(traceMessage);
        }

        public X9Result ParseAccount(
                string formatData,
                string inAuxOnUs,
                string inOnUs,
                out string outAuxOnUs,
                out string outOnUs,
                out string outAccount,
                out string outNotAccount,
                out int accountType)
        {
            outAuxOnUs = inAuxOnUs;
            outOnUs = inOnUs;
            outAccount = "";
            outNotAccount = "";
            accountType = 0;
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(formatData, out p, out sb);
                // Parsing does not touch files, so a missing working directory is tolerated.
                if (result == X9Result.WorkingDirectoryNotSet)
                {
                    result = X9Result.Success;
                }
                if (result != X9Result.Success)
                {
                    this.Finish(null, ref result);
                    return result;
                }

                // Values required for nCashLetter, nBundle and nItem are unknown when performing the check file parse.
                // As such, we specify '1' for each of these parameters.
                p.nCashLetter = 1;
                p.nBundle = 1;
                p.nItem = 1;

                LogX9Parameters("", p);
                LogToFile(null, "Input: {0} {1} {2} {3}", outAuxOnUs, outOnUs, outAccount, outNotAccount);

                result = (X9Result)oNative.ax9AccountParse(ref p, ref outOnUs, ref outAuxOnUs, ref outAccount, ref outNotAccount, ref accountType);

                LogToFile(null, "Output: {0} {1} {2} {3}", outAuxOnUs, outOnUs, outAccount, outNotAccount);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        public X9Result GetFileType(string fileName, out X9CharType encoding, out X9ByteOrder byteOrder, out X9ByteOrder tifByteOrder)
        {
            encoding = X9CharType.Unknown;
            byteOrder = X9ByteOrder.Unknown;
            tifByteOrder = X9ByteOrder.Unknown;
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9TypeTest(fileName, ref p, ref convert);
                if (result == X9Result.Success)
                {
                    encoding = convert.convertToChar;
                    byteOrder = convert.convertToByte;
                    tifByteOrder = convert.convertTiffToByte;
                    VersionSourceRecord61 = p.nVersion61Sour;
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// Uses the plain Start, so the working directory is not required.
        /// </summary>
        public X9Result GetLicenseAvailability(LicProductCode productCode, out LicAvailability availability, out string info)
        {
            availability = LicAvailability.Available;
            info = "";
            X9Result result = X9Result.Success;
            try
            {
                result = Start();
                if (result != X9Result.Success)
                {
                    this.Finish(null, ref result);
                    return result;
                }
                result = (X9Result)oNative.ax9GetLicenseAvailability((int)productCode, ref availability, ref info);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        public X9Result LogMessage(string message)
        {
            X9Result result = X9Result.Success;
            try
            {
                if (EnableVerboseLogging)
                    result = (X9Result)oNative.x9TraceMessage(message);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        public X9Result LogErrorMessage(string message)
        {
            X9Result result = X9Result.Success;
            try
            {
                result = (X9Result)oNative.x9TraceError(message);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        public X9Result MicrParse(string source, string char_translator,
            out string auxOnus, out string epc, out string route,
            out string onus, out string amount)
        {
            auxOnus = "";
            epc = "";
            route = "";
            onus = "";
            amount = "";

            X9Result result = X9Result.Success;
            try
            {
                // An empty translator falls back to the default symbol map passed to the native
                // parser.
                if (string.IsNullOrEmpty(char_translator))
                {
                    char_translator = "0123456789ABCD *n";
                }

                result = Start();
                if (result != X9Result.Success)
                {
                    this.Finish(null, ref result);
                    return result;
                }

                result = (X9Result)oNative.ax9MicrParse(source, char_translator,
                    ref auxOnus, ref epc, ref route, ref onus, ref amount);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        /// <summary>
        /// Same inputs as WriteReturn, but produces a return-to-forward list.
        /// </summary>
        public X9Result WriteReturnToForward(
            string fileName,
            string auxFileName,
            string creatorRouting,
            string creatorDate,
            string sequence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnToForwardList(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result WriteReturnToForwardFindList(
            string fileName,
            string auxFileName,
            string creatorRouting,
            string creatorDate,
            string sequence,
            int record, int field, int occurrence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);
                p.nRecord = record;
                p.nField = field;
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnToForwardFindList(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result WriteReturnToForwardAll(
            string fileName,
            string auxFileName,
            string creatorRouting,
            string creatorDate,
            string sequence,
            string returnCode,
            int occurrence)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(returnCode, out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                result = ValidateReturnReason(fileName, returnCode);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nDataLength = 1;
                p.szAuxFileName = auxFileName;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnToForward(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result WriteReturnToForwardItem(string fileName,
            string creatorRouting,      //to bank
            string creatorDate,         //YYYYMMDD
            string returnCode,          //Return Reason Code
            int cashLetter,
            int bundle,
            int item,
            string sequence)            // only needed with LEVELSET.DAT
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;
                result = this.Start(returnCode, out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                result = ValidateReturnReason(fileName, returnCode);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                result = ValidateItemInput(fileName, cashLetter, bundle, item);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                axString.InitStr(304, ref p.szAuxFileName, out sb);
                p.nDataLength = 1;
                p.szCreatorRouting = creatorRouting;
                p.szCreatorDate = creatorDate;
                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.arSequence = axConvert.StrToByteArray(sequence, 16);

                X9Conversions convert = new X9Conversions();

                LogX9Parameters(fileName, p);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9ReturnToForwardItem(fileName, ref p, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result SortItems(string fileName, int record, int field)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;

                result = this.Start(out p);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }
                SetFileDefaults(ref p, fileName, false, "");

                p.nRecord = record;
                // Only records 25 and 31 are accepted. Any other record falls back to 25. Likewise
                // only fields 3, 4, 7 and 8 are accepted, and any other field falls back to 8.
                if (p.nRecord != 25 && p.nRecord != 31)
                    p.nRecord = 25;

                p.nField = field;
                if (p.nField != 8 && p.nField != 3 &&
                    p.nField != 7 && p.nField != 4)
                    p.nField = 8;

                // No progress callback for this operation, so the dialog and the caller's callback
                // are never invoked during the sort.
                p.callback = null;

                LogX9Parameters(fileName, p);
                result = (X9Result)oNative.ax9SortItems(fileName, ref p);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// hToc is a native handle. It must be released with UnLoadTOC, and it is only meaningful
        /// together with tocCount in GetFieldTOC.
        /// </summary>
        public X9Result LoadTOC(string fileName, out int tocCount, out UIntPtr hToc)
        {
            X9Result result = X9Result.Success;
            hToc = new UIntPtr(0);
            tocCount = 0;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9LoadTOC(fileName, ref p, ref p2, ref tocCount, ref hToc);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result UnLoadTOC(UIntPtr hToc)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                StringBuilder sb;

                result = this.Start(out p, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(null, ref result);
                    return result;
                }

                result = (X9Result)oNative.ax9UnLoadTOC(hToc);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        public X9Result GetFieldTOC(
            int tocCount, UIntPtr pToc,
            string fileName, int cashLetter, int bundle, int item,
            int record, int field, int occurrence, out string data)
        {
            X9Result result = X9Result.Success;
            data = "";
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;
                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                p.nCashLetter = cashLetter;
                p.nBundle = bundle;
                p.nItem = item;
                p.nRecord = record;
                p.nField = field;
                p.nOccurrence = (occurrence <= 0) ? 1 : occurrence;

                LogX9Parameters(fileName, p);

                result = (X9Result)oNative.ax9GetFieldTOC(
                        fileName, ref p, ref p2, tocCount, pToc);

                data = p.szData;
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public X9Result BadCharCorrection(string fileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                X9Conversions convert = new X9Conversions();

                X9EndorseParameters endorse = new X9EndorseParameters();
                endorse.dBottomOffset = EndorseBottomOffset;
                endorse.dRightOffset = EndorseRightOffset;
                endorse.dTextBoxHeight = EndorseTextBoxHeight;
                endorse.dTextBoxWidth = EndorseTextBoxWidth;
                endorse.szFont = EndorseFontStyle;
                endorse.szOptions = EndorseOptions;
                endorse.eEndorseType = EndorseType;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9BadCharCorrection(fileName, ref p, ref p2, ref endorse, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        /// <summary>
        /// The conversion runs outside Start, so Finish here reports timing and messages from
        /// whatever Start last recorded. The destination file is the log target.
        /// </summary>
        public X9Result ConvertFromImages(string folder, bool recursive)
        {
            X9Result result = X9Result.Success;
            try
            {
                result = Images.ConvertFromImages(folder, recursive);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(DestinationFile, ref result);
            return result;
        }

        public X9Result UsersAvailable(LicProductCode productCode, out bool concurrentEnvironment, out int available)
        {
            X9Result result = X9Result.Success;

            concurrentEnvironment = false;
            available = 0;

            try
            {
                // Any native outcome other than MicrocodeCorrupt (107) is reported as Success, so
                // only that one failure surfaces. The counts are still whatever the call left in
                // them.
                result = (X9Result)(AmpLM.RoamingUsersAvailable((int)productCode,
                    ref concurrentEnvironment, ref available)
                    == MicrocodeCorrupt ? MicrocodeCorrupt : Success);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }
            return result;
        }

        public X9Result UsersAvailable(out bool concurrentEnvironment, out int available)
        {
            return UsersAvailable(LicProductCode.Ax9Lib, out concurrentEnvironment, out available);
        }

        public X9Result MicrCorrection(string fileName, string auxFileName)
        {
            X9Result result = X9Result.Success;
            try
            {
                X9Parameters p;
                X9Parameters2 p2;
                StringBuilder sb;

                result = this.Start(out p, out p2, out sb);
                if (result == X9Result.Success && string.IsNullOrEmpty(auxFileName))
                {
                    result = X9Result.AuxillaryFileNotSet;
                }
                if (result != X9Result.Success)
                {
                    this.Finish(fileName, ref result);
                    return result;
                }

                // Both versions are reduced to their base format first. Version 5 is then handled
                // as 6 for MICR correction.
                p.nVersion61Dest = oNative.x9BaseFormat(p.nVersion61Dest);
                p.nVersion61Sour = oNative.x9BaseFormat(p.nVersion61Sour);
                if (p.nVersion61Dest == 5)
                    p.nVersion61Dest = 6;
                if (p.nVersion61Sour == 5)
                    p.nVersion61Sour = 6;

                X9Conversions convert = new X9Conversions();

                p2.bCorrectMicr = true;
                p.szAuxFileName = auxFileName;

                LogX9Parameters(fileName, p, p2);
                LogX9Conversions(fileName, convert);

                result = (X9Result)oNative.ax9Read937Write937(fileName, ref p, ref p2, ref convert);
            }
            catch (Exception ex)
            {
                this.HandleException(ex, ref result);
            }

            this.Finish(fileName, ref result);
            return result;
        }

        public MicrMatchResult MicrMatch(
            MicrFields micrFields,
            MicrFieldsConfidence minConfidences,
            int minCharConfidence,
            byte[] image)
        {
            var micrMatchResult = new MicrMatchResult();

            try
            {
                if (String.IsNullOrEmpty(WorkingDirectory))
                {
                    micrMatchResult.X9Result = X9Result.WorkingDirectoryNotSet;
                    return micrMatchResult;
                }

                // Images under 50 bytes are treated as missing without calling native code.
                if (image == null || image.Length < 50)
                {
                    micrMatchResult.X9Result = X9Result.ImageNotFound;
                    LogToFileAsError(null, "Image is null or empty");
                    return micrMatchResult;
                }

                // Zero or negative thresholds fall back to defaults: 94 for routing, on-us and aux
                // on-us, 0 for amount, and 80 for each character.
                X9ExchangeParameters px = new X9ExchangeParameters
                {
                    nRouteMinConfidence = (minConfidences.Routing <= 0)
                        ? 94 : minConfidences.Routing,
                    nAmountMinConfidence = (minConfidences.Amount <= 0)
                        ? 0 : minConfidences.Amount,
                    nAccountMinConfidence = (minConfidences.OnUs <= 0)
                        ? 94 : minConfidences.OnUs,
                    nCheckMinConfidence = (minConfidences.AuxOnUs <= 0)
                        ? 94 : minConfidences.AuxOnUs,
                    nMinMicrConfidence = (minCharConfidence <= 0)
                        ? 80 : minCharConfidence
                };

                micrMatchResult.X9Result = (X9Result)oNative.ax9MicrMatch(
                        MelsaRia.Tools.Extensions.StringEx.DefaultIfNullOrEmpty(micrFields.AuxOnUs, ""),
                        MelsaRia.Tools.Extensions.StringEx.DefaultIfNullOrEmpty(micrFields.Epc, ""),
                        MelsaRia.Tools.Extensions.StringEx.DefaultIfNullOrEmpty(micrFields.Routing, "").Replace("A", ""),
                        MelsaRia.Tools.Extensions.StringEx.DefaultIfNullOrEmpty(micrFields.OnUs, ""),
                        MelsaRia.Tools.Extensions.StringEx.DefaultIfNullOrEmpty(micrFields.Amount, ""),
                        image, image.Length, ref px,
                        ref micrMatchResult.MicrFieldsConfidence,
                        ref micrMatchResult.MinConfidence,
                        ref micrMatchResult.TotalConfidence,
                        ref micrMatchResult.NumAsterisks,
                        ref micrMatchResult.NumCorrected,
                        ref micrMatchResult.CorrectedMicrFields.AuxOnUs,
                        ref micrMatchResult.CorrectedMicrFields.Epc,
                        ref micrMatchResult.CorrectedMicrFields.Routing,
                        ref micrMatchResult.CorrectedMicrFields.OnUs,
                        ref micrMatchResult.CorrectedMicrFields.Amount);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref micrMatchResult.X9Result);
            }
            return micrMatchResult;
        }

        internal X9Result MicrReadCamera(byte[] image,
            out string auxOnus,
            out string epc,
            out string route,
            out string onus,
            out string amount,
            out int confidence)
        {
            X9Result result = X9Result.Success;
            auxOnus = "";
            epc = "";
            route = "";
            onus = "";
            amount = "";
            confidence = 0;
            try
            {
                if (String.IsNullOrEmpty(WorkingDirectory))
                {
                    result = X9Result.WorkingDirectoryNotSet;
                    return result;
                }

                if (image == null || image.Length < 50)
                {
                    result = X9Result.ImageNotFound;
                    LogToFileAsError(null, "Image is null or empty");
                    return result;
                }

                string jobname = "";
                string jidBuf = "";

                X9CameraRes CameraResults = new X9CameraRes();
                X9MicrInfo MicrResult = new X9MicrInfo();

                result = (X9Result)oNative.ax9ReadCamera(
                        image, image.Length, jidBuf,
                        ref jobname, ref CameraResults, ref MicrResult);

                auxOnus = axConvert.ByteArrayToString(ref CameraResults.arAuxOnUs);
                epc = axConvert.ByteArrayToString(ref MicrResult.arEpc);
                route = axConvert.ByteArrayToString(ref CameraResults.arRoute);
                onus = axConvert.ByteArrayToString(ref CameraResults.arOnUs);
                amount = axConvert.ByteArrayToString(ref MicrResult.arAmount);
                // Confidence is reported only when the native side flagged the MICR read as OK.
                // Otherwise it is 0.
                confidence = (CameraResults.MICROK > 0) ? CameraResults.MICRCONF : 0;
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            return result;
        }

        public X9Result MicrRead(
                byte[] image,
                out string auxOnus,
                out string epc,
                out string route,
                out string onus,
                out string amount,
                out int confidence,
                string char_translator = "")
        {
            X9Result result = X9Result.Success;
            auxOnus = "";
            epc = "";
            route = "";
            onus = "";
            amount = "";
            confidence = 0;

            try
            {
                if (String.IsNullOrEmpty(WorkingDirectory))
                {
                    result = X9Result.WorkingDirectoryNotSet;
                    return result;
                }

                if (image == null || image.Length < 50)
                {
                    result = X9Result.ImageNotFound;
                    LogToFileAsError(null, "Image is null or empty");
                    return result;
                }

                X9MicrInfo MicrResult = new X9MicrInfo();

                // The native reader fills a raw character line. It is parsed into fields with
                // MicrParse, which calls Start and Finish, so LastResult reflects the parse.
                result = (X9Result)oNative.ax9ReadMicr(image, image.Length, ref MicrResult);

                if (result == X9Result.Success)
                {
                    string charCheck = axConvert.ByteArrayToString(ref MicrResult.resultchar);
                    charCheck = charCheck.Trim();

                    if (MicrParse(charCheck, char_translator, out auxOnus,
                        out epc, out route, out onus, out amount) == X9Result.Success)
                    {
                        auxOnus = auxOnus.Trim();
                        epc = epc.Trim();
                        route = route.Trim();
                        onus = onus.Trim();
                        amount = amount.Trim();
                        // Confidence is fixed at 100 on any successful parse. This path provides
                        // no real score.
                        confidence = 100;
                    }
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }
            return result;
        }

        /// <summary>
        /// Three steps: write the 937 as CSV, drop the record 61 groups from the CSV, then rebuild
        /// a 937 and balance it with a separate instance. DestinationFile is temporarily repointed
        /// at each step's output and restored at the end.
        /// </summary>
        public X9Result Delete61Items(string from937File, X9CharType encoding, X9ByteOrder byteOrder, X9ByteOrder tiffByteOrder)
        {
            X9Result result = X9Result.Success;
            if (String.IsNullOrWhiteSpace(WorkingDirectory) || !Directory.Exists(WorkingDirectory))
            {
                result = X9Result.WorkingDirectoryNotSet;
                LogToFileAsError(null, "Delete61Items - Working directory not set or does not exist.");
                return result;
            }

            string savedDestinationFile = DestinationFile;
            int savedVersionDest61 = VersionDestRecord61;
            try
            {
                if (String.IsNullOrWhiteSpace(DestinationFile))
                {
                    DestinationFile = String.Format("{0}\\{1}_no61.937", WorkingDirectory, Path.GetFileName(from937File));
                }
                string destFile = DestinationFile;
                // The CSV step writes to the destination name with ".csv" appended, so that is
                // where the filtered CSV is read from.
                string csvFile = (DestinationFile = string.Format("{0}.csv", DestinationFile));

                result = ConvertToCsvSit(from937File);
                if (result == X9Result.Success)
                {
                    result = RemoveCreditRecordFromCsv(csvFile, encoding, byteOrder, tiffByteOrder);
                }
                DestinationFile = String.Format("{0}\\{1}_no61.937", WorkingDirectory, Path.GetFileName(from937File));
                if (result == X9Result.Success)
                {
                    DestinationFile = String.Format("{0}\\{1}_no61.937", WorkingDirectory, Path.GetFileName(from937File));
                    int temp = VersionDestRecord61;
                    // The rebuild must not write a record 61 layout, so the destination version is
                    // set to 0 for the conversion and then restored.
                    VersionDestRecord61 = 0;
                    result = ConvertFromCsv(csvFile, encoding, byteOrder, tiffByteOrder);
                    if (result == X9Result.Success)
                    {
                        // A fresh instance balances the output so this instance's pick, report and
                        // version settings do not apply. Only the working directory is shared.
                        var x9 = new X9Lib();
                        x9.WorkingDirectory = WorkingDirectory;
                        result = x9.Balance(DestinationFile);
                        // The rebuilt file replaces any existing file at the requested
                        // destination.
                        if (!string.Equals(DestinationFile, destFile, StringComparison.OrdinalIgnoreCase))
                        {
                            if (File.Exists(destFile)) File.Delete(destFile);
                            File.Move(DestinationFile, destFile);
                        }
                    }
                    VersionDestRecord61 = temp;
                }
                DestinationFile = destFile;
            }
            catch (Exception ex)
            {
                DestinationFile = savedDestinationFile;
                VersionDestRecord61 = savedVersionDest61;
                result = X9Result.CsvSourceFormatError;
                HandleException(ex, ref result);
            }

            return result;
        }

        /// <summary>
        /// Filters CSV lines by the record type in the first column. Each line whose type contains
        /// "61" is dropped and starts a lock. While locked, the first "25" line after it and
        /// everything before it are dropped. The second "25" ends the lock, and lines are kept
        /// again. The file is rewritten only if something was removed.
        /// </summary>
        X9Result RemoveCreditRecordFromCsv(string fromCsvFile, X9CharType encoding, X9ByteOrder byteOrder, X9ByteOrder tifByteOrder)
        {
            var result = X9Result.Success;
            try
            {
                var sourceLines = File.ReadAllLines(fromCsvFile);
                var destLines = new List<string>();
                bool recordLock = false;
                bool allowAddingRecords = false;
                bool removed61Data = false;

                foreach (var line in sourceLines)
                {
                    var values = line.Split(',');
                    bool isOkay = true;

                    // A substring test, so any type text containing "61" also matches.
                    if (values[0].Contains("61"))
                    {
                        isOkay = false;
                        recordLock = true;
                        allowAddingRecords = false;
                        removed61Data = false;
                    }
                    else if (recordLock && values[0].Contains("25") && !removed61Data)
                    {
                        removed61Data = true;
                        isOkay = false;
                    }
                    else if (recordLock && values[0].Contains("25") && removed61Data)
                    {
                        recordLock = false;
                        allowAddingRecords = true;
                    }
                    else if (recordLock && !allowAddingRecords)
                    {
                        isOkay = false;
                    }

                    if (isOkay)
                    {
                        destLines.Add(line);
                    }
                }

                // Nothing was removed, so the file is left untouched.
                if (sourceLines.Count() == destLines.Count)
                {
                    result = X9Result.Success; //No 61 to delete
                    return result;
                }

                File.WriteAllLines(fromCsvFile, destLines);
            }
            catch (Exception ex)
            {
                result = X9Result.CsvSourceFormatError;
                HandleException(ex, ref result);
            }

            return result;
        }

        /// <summary>
        /// Walks the call stack outward and returns the first method whose name matches none of
        /// Start, Finish, Parameter, GetMethodName or Log, so log lines are tagged with the public
        /// operation rather than these helpers. A public method whose own name contains one of
        /// those words (StartProgressDialog, LogMessage, GetFieldTOC is fine) is skipped, and the
        /// next caller up is reported instead.
        /// </summary>
        internal string GetMethodName()
        {
            string methodName = "";
            foreach (StackFrame frame in new StackTrace().GetFrames())
            {
                var currentMethodName = frame.GetMethod().Name;
                // The pattern is unanchored, so any method name containing one of these words as a
                // substring is treated as a helper.
                var match = Regex.Match(currentMethodName, "Start|Finish|Parameter|GetMethodName|Log");
                if (!match.Success)
                {
                    methodName = currentMethodName;
                    break;
                }
            }
            return methodName;
        }

        internal string GetExecutingDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public X9Result ParseAccountCheckTrans(string auxOnUs, string onUs,
            out string account, out string checknum, out string transcode)
        {
            account = "";
            checknum = "";
            transcode = "";
            var result = X9Result.Success;
            try
            {
                result = Start();
                if (result != X9Result.Success)
                {
                    this.Finish(null, ref result);
                    return result;
                }

                result = (X9Result)oNative.ax9AccountCheckTransParse(onUs, auxOnUs, ref account, ref checknum, ref transcode);
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            this.Finish(null, ref result);
            return result;
        }

        /// <summary>
        /// With ampOnly set, modules whose names contain system, framework, microsoft, mscorlib or
        /// winsxs (case-insensitive) are skipped.
        /// </summary>
        public string[] CurrentModules(bool ampOnly)
        {
            var result = 0;
            var names = new List<string>();
            try
            {
                foreach (var module in Process.GetCurrentProcess().CurrentModules())
                {
                    if ((module.ModuleName.ToLower().Contains("system") ||
                        module.ModuleName.ToLower().Contains("framework") ||
                        module.ModuleName.ToLower().Contains("microsoft") ||
                        module.ModuleName.ToLower().Contains("mscorlib") ||
                        module.ModuleName.ToLower().Contains("winsxs")) && ampOnly)
                        continue;
                    names.Add(module.ModuleName);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, ref result);
            }

            return names.ToArray();
        }

        /// <summary>
        /// Ensures each credit image exists in the working directory, copying it from the assembly
        /// folder if needed. A missing source image is reported as FileOrDirDoesNotExist.
        /// </summary>
        private X9Result VerifyCreditImagesExistIfRequired()
        {
            var result = X9Result.Success;
            try
            {
                if (oNative.FormatHasCreditImages(VersionDestRecord61))
                {
                    CopyCreditImage(FrontCreditImageFilename);
                    CopyCreditImage(BackCreditImageFilename);
                }
            }
            catch (Exception ex)
            {
                result = X9Result.FileOrDirDoesNotExist;
                LogToFileAsError(null, string.Format("Error in locating credit front and/or back images. {0}", ex.Message));
            }

            return result;
        }

        /// <summary>
        /// The format check is repeated so this method is correct when called directly.
        /// </summary>
        private void CopyCreditImage(string creditImageFilename)
        {
            if (oNative.FormatHasCreditImages(VersionDestRecord61))
            {
                string path = Path.Combine(WorkingDirectory, creditImageFilename);
                // An existing copy in the working directory is never overwritten.
                if (!File.Exists(path))
                {
                    string executingDirTiff = Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        creditImageFilename);
                    if (!File.Exists(executingDirTiff))
                    {
                        throw new FileNotFoundException(String.Format(
                            "The credit image {0} does not exist. Copy the credit image to this location and try the operation again.",
                            executingDirTiff));
                    }
                    File.Copy(executingDirTiff, path);
                }
            }
        }

        #endregion
    }
}
