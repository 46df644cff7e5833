/*
 * Builds X9.37 image cash letter files from database records and queues that work as XML tasks
 * through TaskQueue, which first checks that Service Broker is enabled. Each Queue method requires
 * a connection string and flags the affected files through X9Update.UpdateFile with its last
 * argument true before or after sending the task. The overloads taking an XElement check the task
 * type and then run the matching worker. GenerateICLFile builds the file in the work folder, moves
 * it to the export or return folder, records the export name and resets the flag in a finally
 * block. Return generation creates return files in the database, once or once per vendor, and
 * writes each one through GenerateICLFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Timers;

using MelsaRia.Tools;
using MelsaRia.Tools.Sql;
using MelsaRia.Licensing;


using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Utils;
using MelsaRia.X9SQL.Update;
using MelsaRia.X9SQL.Maintain;

namespace MelsaRia.X9SQL.Export
{
    public class X9Export
    {
        /// <summary>
        /// One-megabyte buffer size given to the FileStreams that GenerateCSVFile and
        /// GenerateX937File open.
        /// </summary>
        private const int BUFFER_SIZE = 1048576;

        /// <summary>
        /// Used by every instance method. The Queue methods throw when it is null or empty; the
        /// worker methods pass it on without checking.
        /// </summary>
        public string DBConnectionString { get; set; }

        /// <summary>
        /// The logger is passed by ref so FileHelper.SetupLog can replace it for the given file id.
        /// Subject is set afterwards, on whichever logger comes back.
        /// </summary>
        private static void SetupLog(ref DBLogger log, int _FileID, string _Subject)
        {
            FileHelper.SetupLog(ref log, _FileID);
            log.Subject = _Subject;
        }

        #region Error Handling Data and Rules
        public string ErrorMessage { get { return m_strErrorMessage; } }
        private string m_strErrorMessage = "";
        #endregion //Error Handling Data and Rules
        #region Constructor / Destructor
        public X9Export()
        {
            Init();
        }
        public X9Export(string strConnection)
        {
            DBConnectionString = strConnection;
            Init();
        }
        private void Init()
        {
        }
        #endregion // Constructor / Destructor

        #region Generate Return
        /// <summary>
        /// TaskType attribute value that QueueGenerateReturnICLFile writes into its task and that
        /// the XElement overload of GenerateReturnICLFile compares against.
        /// </summary>
        internal const string TaskType_GenerateReturnICLFile = "GenerateReturnICLFile";

        /// <summary>
        /// Flags every file marked for return, then sends a bare task. A disabled broker is logged
        /// and the method returns before any file is flagged.
        /// </summary>
        public void QueueGenerateReturnICLFile()
        {
            if (string.IsNullOrEmpty(DBConnectionString))
                throw new Exception("Connection string not set");

            DBLogger log = new DBLogger(DBConnectionString, "Generate Return ICL File");
            X9Query q = new X9Query(DBConnectionString);
            // The database version info is attached to the logger before anything is logged, so
            // even the broker error carries it.
            log.TechyInfo = q.GetVersions();

            if (!TaskQueue.IsServiceBrokerEnabled(DBConnectionString))
            {
                log.LogErrorMessage("Service broker is disabled");
                return;
            }

            FileDetailQuery ffq = new FileDetailQuery();
            ffq.DBConnection = DBConnectionString;
            List<FileDetail> files = ffq.GetFilesMarkedForReturn();
            foreach (FileDetail fd in files)
            {
                X9Update.UpdateFile(null, null, DBConnectionString, fd.FileID, null, null, null, null, true);     // ensure the file will only be updated once during the other process
            }

            // The task carries only its TaskType attribute. The worker that receives it supplies
            // its own ExportOptions.
            TaskQueue tq = new TaskQueue();
            // send the XML string as a message
            XElement oTask = new XElement("Task", new XAttribute("TaskType", TaskType_GenerateReturnICLFile));
            TaskQueue.TaskSend(DBConnectionString, oTask);

            log.LogInformationMessage("Queued Generate Return ICL File");
        }
        
        /// <summary>
        /// Flags the files that q.GetFiles returns for the task's cash letter date, then sends the
        /// task element held by the ExportImagesTask unchanged.
        /// </summary>
        public void QueueExtractImages(ExportImagesTask o)
        {
            if (string.IsNullOrEmpty(DBConnectionString))
                throw new Exception("Connection string not set");

            DBLogger log = new DBLogger(DBConnectionString);
            X9Query q = new X9Query(DBConnectionString);
            log.TechyInfo = q.GetVersions();
            log.Subject = "Extract Images";

            if (!TaskQueue.IsServiceBrokerEnabled(DBConnectionString))
            {
                log.LogErrorMessage("Service broker is disabled");
                return;
            }

            List<FileDetail> files = q.GetFiles(new QueryOptions(), o.CashLetterDate, true);
            foreach (FileDetail fd in files )
            {
                X9Update.UpdateFile(null, null, DBConnectionString, fd.FileID, null, null, null, null, true);     // ensure the file will only be updated once during the other process
            }

            TaskQueue.TaskSend(DBConnectionString, o.Task);

            log.LogInformationMessage(string.Format("Queued Extract Images for {0}", o.CashLetterDate.ToShortDateString()));
        }

        /// <summary>
        /// Entry point for a dequeued task. It returns without doing any work when the task type is
        /// not TaskType_GenerateReturnICLFile, so any task can be handed to it.
        /// </summary>
        public void GenerateReturnICLFile(XElement _xTask, ExportOptions o)
        {
            CheckAuthorization();
            string strTaskType = TaskQueue.GetTaskType(_xTask);
            if ( strTaskType != TaskType_GenerateReturnICLFile)
                return; // do not execute the function
            this.GenerateReturnICLFile(o);
        }

        /// <summary>
        /// Generate the return file
        /// </summary>
        /// <param name="o"></param>
        public void GenerateReturnICLFile(ExportOptions o)
        {
            CheckAuthorization();
            // When vendor processing is on, the whole job goes to GenerateReturnICLFileByVendor
            // and nothing below runs.
            if (o.ProcessVendors)
            {
                GenerateReturnICLFileByVendor(o);
                return;
            }

            CheckAuthorization();
            DBLogger log = new DBLogger(DBConnectionString, "Generate Return ICL File");
            try
            {
                if (o == null)
                    throw new Exception("Export options is null.");

                Benchmark bm = new Benchmark();

                // define parameters to generate a new reject file
                o.CreateDateTime = DateTime.Now;
                // These settings replace the caller's values on the shared options object, so they
                // stay in effect after the call returns.
                o.GeneratingReturn = true;
                o.ConvertToECP = false;
                o.UseCLBusDateForFileCreationDate = false;
                // For example, origin 123 and destination 456 give RETURN_123_456_ followed by the
                // create date and time strings and the .937 extension.
                o.FileNameRoot = string.Format("RETURN_{0}_{1}_{2}_{3}.937", o.OriginRoutingNum, o.DestinationRoutingNum, o.CreateDateString, o.CreateTimeString);
                string outputFullFilename = Path.Combine(o.ReturnICLDestinationFolder, o.FileNameRoot);
                string xSubject = string.Format("Generate Return {0}", outputFullFilename);

                // -1 is passed because no database file exists yet for the return.
                SetupLog(ref log, -1, xSubject);

                List<int> items = new List<int>();
                // Returns the id of the new database file, or -1 when nothing was created; only -1
                // is treated as no items. The item list is not used on this path.
                int nFileID = X9Return.GenerateReturnICLFileInDB(DBConnectionString, o, log, true, out items);

                if (nFileID != -1)
                {
                    // With RemoveDuplicates off, GenerateICLFile writes under the stored file name
                    // without the DupesRemoved. prefix. GeneratingReturn makes it write to
                    // ReturnICLDestinationFolder.
                    o.RemoveDuplicates = false;
                    o.FileID = nFileID;
                    log.LogInformationMessage("Generating ICL File...");
                    // GenerateICLFile rethrows on failure, so the success log and the notification
                    // below run only when the file was written.
                    GenerateICLFile(o, false);

                    log.Benchmark = bm.Duration;
                    log.LogInformationMessage(string.Format("Successfully generated return ICL File. {0}", outputFullFilename));

                    Notification.ReturnCreated(nFileID, "");                
                }
                else
                {
                    log.LogInformationMessage("No items to return");
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a queued caller sees no exception.
                log.LogErrorMessage(string.Format("Error generating return file. {0}", e.Message), e.StackTrace);
            }
        }

        /// <summary>
        /// Generate the return file for each vendor
        /// </summary>
        /// <param name="o"></param>
        public void GenerateReturnICLFileByVendor(ExportOptions o)
        {
            // Builds one return file per vendor in GlobalSettings.Vendors. A failure for one
            // vendor is logged and the loop moves on to the next.
            CheckAuthorization();
            DBLogger log = new DBLogger(DBConnectionString, "Generate Return ICL File");
            List<int> items = new List<int>();

            int nFileID = -1;

            try
            {
                if (o == null)
                    throw new Exception("Export options is null.");

                Benchmark bm = new Benchmark();

                // define parameters to generate a new reject file
                o.CreateDateTime = DateTime.Now;
                o.GeneratingReturn = true;
                o.ConvertToECP = false;
                o.UseCLBusDateForFileCreationDate = false;

                // GlobalSettings is used through the type name, so this connection setting is
                // shared by everything else in the process that uses GlobalSettings.
                GlobalSettings.Connection = DBConnectionString;
                // The loop overwrites ReturnICLDestinationFolder for each vendor, so the caller's
                // value is kept here and restored before each vendor and after the loop.
                string callerReturnFolder = o.ReturnICLDestinationFolder;

                foreach (Vendor vendor in GlobalSettings.Vendors)
                {
                    // The item list and file id are reset for each vendor. Otherwise the error
                    // handler could delete the previous vendor's file, or mark its items again.
                    items.Clear();
                    nFileID = -1;
                    o.ReturnICLDestinationFolder = callerReturnFolder;
                    // A vendor with no folder uses the ReturnICLDestinationFolder set by the
                    // caller. A failure to create the folder is only logged, and the later write
                    // reports the error.
                    if (!string.IsNullOrEmpty(vendor.Folder))
                    {
                        o.ReturnICLDestinationFolder = vendor.Folder;
                        try
                        {
                            if (!Directory.Exists(vendor.Folder))
                                Directory.CreateDirectory(vendor.Folder);
                        }
                        catch (Exception e)
                        {
                            log.LogErrorMessage(e, "Error with vendor folder");
                        }
                    }
                    // For example, vendor V1 gives V1_Return_ followed by the create date and time
                    // strings and .x937. This extension differs from the .937 used by the
                    // non-vendor path.
                    o.FileNameRoot = string.Format("{0}_Return_{1}_{2}.x937", vendor.ID, o.CreateDateString, o.CreateTimeString);
                    string outputFullFilename = Path.Combine(o.ReturnICLDestinationFolder, o.FileNameRoot);
                    string xSubject = string.Format("Generate Return {0}", outputFullFilename);
                    SetupLog(ref log, -1, xSubject);
                    // Set on the shared options before the database step, so
                    // GenerateReturnICLFileInDB receives this vendor's id.
                    o.VendorIdentifier = vendor.ID;

                    string errstr = "";

                    try
                    {
                        // On success, items holds the ids of the return items put into the new
                        // file.
                        nFileID = X9Return.GenerateReturnICLFileInDB(DBConnectionString, o, log, false, out items);

                        if (nFileID != -1)
                        {
                            o.RemoveDuplicates = false;
                            o.FileID = nFileID;

                            // The expected type-31 record count equals the number of items
                            // returned by the database step. These two settings stay on the
                            // options object for later vendors.
                            o.CompareRecord31Counts = true;
                            o.Expected31Count = items.Count;


                            log.LogInformationMessage(string.Format("Generating return ICL file for vendor {0}...", vendor.ID));

                            // The items are marked Returned only after GenerateICLFile succeeds.
                            // If it throws, the catch below runs instead and the items keep their
                            // status.
                            GenerateICLFile(o, true);
                            foreach (int itemid in items)
                            {
                                X9Update.UpdateReturnItem(null, null, DBConnectionString, itemid, EItemStatus.Returned, null, null);
                            }

                            log.Benchmark = bm.Duration;
                            log.LogInformationMessage(string.Format("Successfully generated return ICL File. {0}", outputFullFilename));

                            Notification.ReturnCreated(nFileID, vendor.ID);
                        }
                        else
                        {
                            log.LogInformationMessage("No items to return");
                        }
                    }
                    catch (Exception e)
                    {
                        errstr = e.Message;
                        // Any exception whose message contains "no items", in any letter case, is
                        // treated as an empty vendor and logged as information, not as an error.
                        if (errstr.ToLower().Contains("no items"))
                        {
                            log.LogInformationMessage(string.Format("There are no items to return for vendor, {0}.", vendor.ID));
                        }
                        else
                        {
                            // For other errors the failure is reported, then the database file is
                            // deleted when an id above zero was obtained. A failure while deleting
                            // is only logged.
                            Notification.ReturnCreateError(outputFullFilename, e);
                            try
                            {
                                log.LogErrorMessage(e);
                                if (nFileID > 0)
                                    X9Maintain.DeleteFile(DBConnectionString, nFileID, true);
                                log.LogInformationMessage("Deleted temporary return file.");
                            }
                            catch (Exception e2)
                            {
                                log.LogErrorMessage(e2);
                            }
                        }
                    }
                }
                // The options may be the service's own, so the caller's folder is put back.
                o.ReturnICLDestinationFolder = callerReturnFolder;
                // This point is reached even when some vendors failed, because their errors were
                // caught inside the loop.
                log.LogInformationMessage("Completed return file processing.");
            }
            catch (Exception e)
            {
                // Only errors outside the per-vendor try land here, such as null options or a
                // failure while reading the vendor list.
                log.LogErrorMessage(string.Format("Error generating return file. {0}", e.Message), e.StackTrace);
            }
        }

        #endregion // Generate Return

        #region GenerateICL
        public void GenerateICLFile(ExportOptions o)
        {
            GenerateICLFile(o, false);
        }

        /// <summary>
        /// bLimitLog suppresses only the success message. Errors are always logged, and they are
        /// rethrown to the caller.
        /// </summary>
        public void GenerateICLFile(ExportOptions o, bool bLimitLog)
        {
            CheckAuthorization();
            DBLogger log = new DBLogger(DBConnectionString, "Generate ICL File");
            string outputFullFilename = "";
            string outputTempFullFilename = "";
            try
            {
                if (o == null)
                    throw new Exception("Export options is null.");

                // The file is flagged on entry, and the finally block resets the flag whether
                // generation succeeds or fails.
                X9Update.UpdateFile(null, null, DBConnectionString, o.FileID, null, null, null, null, true);

                Benchmark bm = new Benchmark();
                string strOriginalX9File;
                string strBatchId;
                // The stored original file name replaces any FileNameRoot a caller set. The GenICL
                // default applies only when the stored name is empty.
                FileHelper.GetFileInfo(o.FileID, DBConnectionString, ref log, out strOriginalX9File, out strBatchId);
                o.FileNameRoot = strOriginalX9File;
                SetupLog(ref log, o.FileID, "Generate ICL File");

                // Refuses to run on a file whose load has not finished.
                if (!FileHelper.IsFileLoaded(o.FileID, DBConnectionString))
                    throw new Exception("Cannot process because file is not completely loaded");

                if (string.IsNullOrEmpty(o.FileNameRoot))
                    o.FileNameRoot = "GenICL";

                // For example, a stored name of abc.x937 becomes DupesRemoved.abc.x937 when
                // duplicates are removed.
                if (o.RemoveDuplicates)
                    strOriginalX9File = string.Format("DupesRemoved.{0}", o.FileNameRoot);
                else
                    strOriginalX9File = o.FileNameRoot;

                string outputFolder;
                // Return files go to the return folder and all other files go to the export
                // folder.
                if (o.GeneratingReturn)
                    outputFolder = o.ReturnICLDestinationFolder;
                else
                    outputFolder = o.ExportICLDestinationFolder;

                // ECP conversion forces these three formatting options, whatever the caller set.
                if (o.ConvertToECP)
                {
                    o.UseCLBusDateForFileCreationDate = true;
                    o.Last28sLeadSeqNumWithSpaces = true;
                    o.NBConfigLeftJustify = false;
                }

                // Missing folders are not created here; they stop the export with an exception.
                if (!Directory.Exists(outputFolder))
                    throw new Exception("Folder does not exist. " + outputFolder);

                if (!Directory.Exists(o.WorkFolder))
                    throw new Exception("Work folder does not exist. " + o.WorkFolder);

                outputFullFilename = Path.Combine(outputFolder, strOriginalX9File);
                // The file is built in the work folder under the same name, and is moved to the
                // output folder only after a Success result.
                outputTempFullFilename = Path.Combine(o.WorkFolder, strOriginalX9File);

                log.Subject = string.Format("Generate ICL File for {0}", strOriginalX9File);

                X9File oX9File = GenerateX937FileFromDB(o, outputTempFullFilename);
                log.Benchmark = bm.Duration;
                if (oX9File.LastOperationResult == ResultCode.Success)
                {
                    // move from temp to the real place
                    axFile.MoveFileUsingTemp(outputTempFullFilename, outputFolder, false);
                    if (!bLimitLog)
                        log.LogInformationMessage(string.Format("Successfully generated ICL File. {0}", outputFullFilename));
                }
                else
                {
                    string s = string.Format("Error generating ICL file. {0} {1}", oX9File.LastOperationResult, oX9File.ErrorMessage);
                    log.LogErrorMessage(s);
                    throw new Exception(s);
                }

                // The stored export file name is updated only on the success path, because a
                // failure throws before reaching it.
                oX9File.Dispose();
                // update export filename
                X9Update.UpdateFile(null, null, DBConnectionString, o.FileID, null, true, outputFullFilename, false, null);

                // Only non-return exports send the forward notification, and only they report a
                // submit error in the catch below.
                if (!o.GeneratingReturn)
                    Notification.ForwardSubmitted(o.FileID);
            }
            catch (Exception e)
            {
                if (!o.GeneratingReturn)
                    Notification.SubmitError(outputFullFilename, e.Message);
                
                
                log.LogErrorMessage(e);
                // The exception is rethrown so that the return methods can tell the file was not
                // written.
                throw;
            }
            finally
            {
                X9Update.UpdateFile(null, null, DBConnectionString, o.FileID, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Returns silently for other task types. Otherwise it copies the task's cash letter date
        /// into the options before running the extraction.
        /// </summary>
        public void ExtractImages(XElement _xTask, ExportOptions o)
        {
            if (!ExportImagesTask.IsThisTask(_xTask))
                return;
            ExportImagesTask te = new ExportImagesTask();
            te.Task = _xTask;
            o.ExtractCashLetterDate = te.CashLetterDate;
            ExtractImages(o);
        }

        /// <summary>
        /// Creates the root folder when it is missing. Otherwise it deletes only the files inside
        /// each direct subfolder, leaving the subfolders themselves, files in the root and files
        /// nested deeper.
        /// </summary>
        void SetupImageFolder(ExportOptions o)
        {
            if (string.IsNullOrEmpty(o.ExtractImageFolder))
                throw new Exception("Extract Image Folder is not configured.");
            if (!Directory.Exists(o.ExtractImageFolder))
            {
                Directory.CreateDirectory(o.ExtractImageFolder);
            }
            else
            {
                string[] dirs = Directory.GetDirectories(o.ExtractImageFolder);
                foreach (string dir in dirs)
                {
                    string[] files = Directory.GetFiles(dir);
                    foreach (string file in files)
                        File.Delete(file);
                }
            }

        }

        /// <summary>
        /// Handles every exported file whose cash letter date matches o.ExtractCashLetterDate, and
        /// logs the time taken for each one.
        /// </summary>
        public void ExtractImages(ExportOptions o)
        {
            CheckAuthorization();
            DBLogger log = new DBLogger(DBConnectionString, string.Format("Extract Images to {0}", o.ExtractImageFolder));
            try
            {
                if (o == null)
                    throw new Exception("Export options is null.");

                Benchmark bm = new Benchmark();

                SetupImageFolder(o);

                FileDetailQuery ff = new FileDetailQuery() { DBConnection = DBConnectionString };
                List<FileDetail> l = ff.GetFiles(o.ExtractCashLetterDate, true);
                // An empty match is an error: it is logged and rethrown.
                if (l.Count == 0)
                    throw new Exception(string.Format("No files have been exported with the cash letter date of {0}", o.ExtractCashLetterDate.ToShortDateString()));

                foreach (FileDetail fd in l)
                {
                    Benchmark bmOne = new Benchmark();
                    // Each file goes to X9Update.UpdateFile with its eighth argument true and its
                    // ninth false, and then its exported ICL file is deleted from disk.
                    X9Update.UpdateFile(null, null, DBConnectionString, fd.FileID, null, null, null, true, false);
                    File.Delete(fd.ExportFileName);
                    log.Benchmark = bmOne.Duration;
                    log.LogInformationMessage(string.Format("Extracted images from {0}", fd.ExportFileName));
                }
            }
            catch (Exception e)
            {
                log.LogErrorMessage(e);
                throw;
            }
            finally
            {
                X9Update.UpdateFile(null, null, DBConnectionString, o.FileID, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Builds the task from a file id and a duplicate-removal choice and queues it through the
        /// ExportICLTask overload.
        /// </summary>
        public void QueueGenerateICLFile(int _FileID, bool _RemoveDuplicates)
        {
            ExportICLTask oExport = new ExportICLTask();
            oExport.FileID = _FileID;
            oExport.RemoveDuplicateItems = _RemoveDuplicates;
            this.QueueGenerateICLFile(oExport);
        }

        /// <summary>
        /// Leaves RemoveDuplicateItems at the default of a new ExportICLTask.
        /// </summary>
        public void QueueGenerateICLFile(int _FileID)
        {
            ExportICLTask oExport = new ExportICLTask();
            oExport.FileID = _FileID;
            this.QueueGenerateICLFile(oExport);
        }

        /// <summary>
        /// Unlike the other Queue methods, this one flags the file after sending the task, not
        /// before.
        /// </summary>
        public void QueueGenerateICLFile(ExportICLTask o)
        {
            if (string.IsNullOrEmpty(DBConnectionString))
                throw new Exception("Connection string not set");

            DBLogger log = new DBLogger(DBConnectionString);
            X9Query q = new X9Query(DBConnectionString);
            log.TechyInfo = q.GetVersions();
            log.Subject = FileHelper.GetFileName(o.FileID, DBConnectionString);

            if (!TaskQueue.IsServiceBrokerEnabled(DBConnectionString))
            { 
                log.LogErrorMessage("Service broker is disabled");
                return;
            }

            // send the XML string as a message
            TaskQueue.TaskSend(DBConnectionString, o.Task);

            X9Update.UpdateFile(null, null, DBConnectionString, o.FileID, null, null, null, null, true);

            log.LogInformationMessage("Queued Generate ICL File");
        }

        /// <summary>
        /// Returns silently for other task types. Otherwise only the file id is copied from the
        /// task into the options.
        /// </summary>
        public void GenerateICLFile(XElement _xTask, ExportOptions o)
        {
            if (!ExportICLTask.IsThisTask(_xTask))
                return; // do not execute the function
             
            ExportICLTask te = new ExportICLTask(); 
            te.Task = _xTask;
            o.FileID = te.FileID;            
            this.GenerateICLFile(o);

        }
        #endregion // GenerateICL

        #region Export to CSV
        /// <summary>
        /// Returns Success without writing anything when ConvertToCsv is off. Any exception is
        /// swallowed and reported as UnknownError.
        /// </summary>
        internal static ResultCode GenerateCSVFile(ExportOptions o, string xFile, ArrayList arRecords)
        {
            CheckAuthorization();
            ResultCode rc = ResultCode.UnknownError;

            try
            {
                if (o.ConvertToCsv)
                {

                    if (!Directory.Exists(o.CsvDestinationFolder))
                        Directory.CreateDirectory(o.CsvDestinationFolder);

                    // The CSV takes the base name of xFile. For example, C:\out\abc.x937 becomes
                    // abc.csv in CsvDestinationFolder, and an existing file of that name is
                    // deleted first.
                    string outputFullFilename = Path.Combine(o.CsvDestinationFolder, Path.GetFileNameWithoutExtension(xFile) + ".csv");

                    if (File.Exists(outputFullFilename))
                        File.Delete(outputFullFilename);

                    FileStream ostrm = new FileStream(outputFullFilename, FileMode.CreateNew, FileAccess.Write, FileShare.None, BUFFER_SIZE);

                    TextWriter writer = new StreamWriter(ostrm);
                    // Writes one line per record, containing only the fields flagged as X937
                    // fields. Each value is wrapped in double quotes and joined with commas; for
                    // example, values 25 and 1 give "25","1".
                    foreach (BaseRecord record in arRecords)
                    {
                        bool bFirst = true;
                        StringBuilder sb = new StringBuilder();
                        for (int nField = 0; nField < record.FieldCount; nField++)
                        {
                            X9SQLField fld = record.Fields[nField];
                            if (fld.IsX937Field)
                            {
                                if (!bFirst)
                                    sb.Append(",");
                                sb.Append("\"" + fld.ToString(o) + "\"");
                                bFirst = false;
                            }
                        }
                        writer.WriteLine(sb.ToString());
                    }
                    writer.Close();
                    ostrm.Close();
                }
                rc = ResultCode.Success;
            }
            catch (Exception)
            {
            }
            return rc;
        }
        #endregion // Export to CSV

        #region Genereate X937 File
        /// <summary>
        /// The file is created or truncated at the given path. The encoding and byte order come
        /// from the options, and the method returns Success when the loop finishes.
        /// </summary>
        internal static ResultCode GenerateX937File(ExportOptions o, string strOutputFile, ArrayList arRecords)
        {
            Encoding enc;
            MyBinaryWriter binWriter = null;
            FileStream fStream = null;

            fStream = new FileStream(strOutputFile, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE);

            // EBCDIC is used only when the options ask for it; any other encoding type falls back
            // to ASCII.
            if (o.FileEncodingType == FileEncodingType.EBCDIC)
                enc = new EBCDICEncoding();
            else
                enc = new System.Text.ASCIIEncoding();

            // Motorola byte order selects the big-endian writer; any other value selects the
            // little-endian one.
            if (o.ByteOrderType == ByteOrderType.Motorola)
                binWriter = new BigEndianWriter(fStream, enc);
            else
                binWriter = new LittleEndianWriter(fStream, enc);

            foreach (BaseRecord record in arRecords)
            {
                // Variable-length records of types 27, 34 and 52 are cast so that their own Write
                // runs. A variable-length record of any other type is not written.
                if (record.IsVariableLengthRecord())
                {
                    switch (record.Type)
                    {
                        case X937RecordType.X937Record27:
                            {
                                (record as X937Record27).Write(binWriter, o);
                                break;
                            }
                        case X937RecordType.X937Record34:
                            {
                                (record as X937Record34).Write(binWriter, o);
                                break;
                            }
                        case X937RecordType.X937Record52:
                            {
                                (record as X937Record52).Write(binWriter, o);
                                break;
                            }
                    }
                }
                else
                {
                    record.Write(binWriter, o);
                }
            }

            
            if ( binWriter != null )
            {
                binWriter.Close();
                binWriter = null;
            }
            if (fStream != null)
            {
                fStream.Close();
                fStream = null;
            }
            

            return ResultCode.Success;
        }

        #endregion // Genereate X937 File

        #region Retrieve X9 From DB
        /// <summary>
        /// Failures are not thrown: the result code is stored in LastOperationResult on the
        /// returned X9File, which the caller must check.
        /// </summary>
        public X9File RetrieveX937FileFromDB(int nFileID, bool bRetrieveVariableLengthData, bool bRemoveDuplicates)
        {
            CheckAuthorization();

            X9File x9 = new X9File(DBConnectionString);
            x9.LastOperationResult = x9.RetrieveX937FileFromDB(nFileID, bRetrieveVariableLengthData, bRemoveDuplicates);
            return x9;
        }
        #endregion // Retrieve X9 From DB

        #region Generate X9 From DB
        /*------------------------------------------------------------
         Method: GenerateX937FileFromDB()
         Purpose: Generates an X937 File from the database
         Inputs: fileID, outputFile
         Output: ResultCode.Success, ResultCode.BlockCountCorrupt, ResultCode.FileIdNotFound, 
         --------------------------------------------------------------*/
        public X9File GenerateX937FileFromDB(ExportOptions o, string strOutputFileName)
        {
            // FileID is copied onto the new X9File before generation. GenerateICLFile reads
            // LastOperationResult to decide between moving the file and throwing.
            CheckAuthorization();

            X9File x9 = new X9File(DBConnectionString);
            x9.FileID = o.FileID;
            x9.LastOperationResult = x9.GenerateX937FileFromDB(o, strOutputFileName);
            return x9;
        }

        #endregion // Generate X9 From DB

        #region X9 Extractions from DB
        public void ExportItemDuplicates(string strFullPath, int nFileID)
        {
            ExportDuplicates exportDuplicates = null;
            exportDuplicates = new ExportDuplicates();
            exportDuplicates.DBConnection = DBConnectionString;
            exportDuplicates.Export(strFullPath, nFileID);
        }

        /// <summary>
        /// Any return value other than 1 from the license check throws, which stops every method
        /// that calls this.
        /// </summary>
        private static void CheckAuthorization()
        {
            if (AmpLM.AMPSQL_IsEnabled() != 1)
                throw new Exception("The current MelsaRia license does not include AMPSQL.");
        }
        #endregion

    }
}
