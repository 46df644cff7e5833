/*
 * Loads check files into the database. LoadDirectoryToDB lists the files in a directory, and in
 * its subdirectories when Recursive is set, and sorts them by a five-byte header check. For each
 * file that passes, it calls LoadFileToDB, which creates an X9File, runs its vendor check and then
 * its load. The loose-argument overloads only build a LoadOptions and forward to the version that
 * takes one. DBConnectionString and WriteToEventLog are copied onto each X9File, so they must be
 * set before loading.
 */
using System;
using System.Collections;
using System.Data.SqlClient;

using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Import
{
    public class X9Loader : IDisposable
    {
        #region Properties

        public string DBConnectionString { get; set; }

        #endregion
        #region Fields

        /// <summary>
        /// Set only by the catch in LoadDirectoryToDB and never cleared, so it keeps the last
        /// directory error across later runs.
        /// </summary>
        private string m_strErrorMessage = "";
        private bool m_bWriteToEventLog = true;

        #endregion

        #region Construction / Initialization

        /// <summary>
        /// Leaves DBConnectionString null; it must be assigned before any load, since each X9File
        /// is created with it.
        /// </summary>
        public X9Loader()
        {}

        public X9Loader(string strDBConnectionString)
        {
            DBConnectionString = strDBConnectionString;
        }

        #endregion

        #region Public Methods / Publicly Exposed Members

        public bool WriteToEventLog
        {
            get
            {
                return (m_bWriteToEventLog);
            }
            set
            {
                m_bWriteToEventLog = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return (m_strErrorMessage);
            }
        }

        public DirectoryLoadResults LoadDirectoryToDB(string strSourceDirectory, bool bRecursive, bool bSkipDuplicateFiles)
        {
            // This overload turns duplicate-image checking on and passes empty strings for the
            // resting directory and the remaining string argument.
            return LoadDirectoryToDB(strSourceDirectory, bRecursive, bSkipDuplicateFiles, true, string.Empty, string.Empty);
        }

        public DirectoryLoadResults LoadDirectoryToDB(string strSourceDirectory, bool bRecursive, bool bSkipDuplicateFiles, bool bCheckForDuplicateImages)
        {
            return LoadDirectoryToDB(strSourceDirectory, bRecursive, bSkipDuplicateFiles, bCheckForDuplicateImages, string.Empty, string.Empty);
        }

        public DirectoryLoadResults LoadDirectoryToDB(string strSourceDirectory, bool bRecursive, bool bSkipDuplicateFiles,
            string strFinalFileRestingDirectory)
        {
            // Like the first overload, duplicate-image checking is on here, unlike the LoadOptions
            // default of false.
            return LoadDirectoryToDB(strSourceDirectory, bRecursive, bSkipDuplicateFiles, true, strFinalFileRestingDirectory, string.Empty);
        }

        public DirectoryLoadResults LoadDirectoryToDB(string strSourceDirectory, bool bRecursive, bool bSkipDuplicateFiles,
            bool bCheckForDuplicateImages, string strFinalFileRestingDirectory, string strItemURL)
        {
            LoadOptions o = new LoadOptions();
            o.Recursive = bRecursive;
            o.SourceDirectory = strSourceDirectory;
            // The bSkipDuplicateFiles argument is stored as AllowDuplicateFiles inverted, so
            // skipping duplicates means they are not allowed.
            o.AllowDuplicateFiles = !bSkipDuplicateFiles;
            o.CheckForDuplicateImages = bCheckForDuplicateImages;
            o.FinalFileRestingDirectory = strFinalFileRestingDirectory;

            return LoadDirectoryToDB(o);
        }

        /// <summary>
        /// Returns DirectoryDoesNotExist for a missing directory. It returns Success once every
        /// file has been visited, even if some loads failed. It returns DirectoryLoadingError if an
        /// exception stops the loop, and then the results hold only the files handled so far. In
        /// that case the exception text goes to this loader's ErrorMessage, and the results carry
        /// an empty message.
        /// </summary>
        public DirectoryLoadResults LoadDirectoryToDB(LoadOptions o)
        {
            ResultCode eResultCode = ResultCode.Empty;
            string strErrorMessage = "";
            ArrayList arFilesLoaded = null;
            ArrayList arFilesSuccessfullyLoaded = null;
            ArrayList arIndeterminateFiles = null;
            ArrayList arX937Files = null;
            ArrayList arNonX937Files = null;
            int nCounter = 0;

            if (System.IO.Directory.Exists(o.SourceDirectory))
            {
                arFilesLoaded = new ArrayList();
                arFilesSuccessfullyLoaded = new ArrayList();
                arIndeterminateFiles = new ArrayList();
                arNonX937Files = new ArrayList();
                arX937Files = new ArrayList();

                try
                {
                    // Replaces the empty list made above with every path found; its count becomes
                    // TotalFilesAttemptedCount.
                    arFilesLoaded = GetDirectoryFiles(o.SourceDirectory, o.Recursive);

                    foreach (string strFile in arFilesLoaded)
                    {
                        nCounter++;

                        if (IsX937File(strFile))
                        {
                            arX937Files.Add(strFile);

                            // Writes into the caller's LoadOptions, so after the call
                            // SourceFileName holds the last X937 file processed.
                            o.SourceFileName = strFile;
                            // Any result other than Success, including one left unassigned because
                            // the vendor check returned false, puts the file in the failed list.
                            if (LoadFileToDB(o).LastOperationResult == ResultCode.Success)
                                arFilesSuccessfullyLoaded.Add(strFile);
                            else
                                arIndeterminateFiles.Add(strFile);
                        }
                        else
                            arNonX937Files.Add(strFile);

                        // Forces a full garbage collection after each file, X937 or not.
                        System.GC.Collect();
                    }
                    eResultCode = ResultCode.Success;
                }
                catch (System.Exception ex)
                {
                    // nCounter is the 1-based position in the file list of the file being handled
                    // when the exception was thrown.
                    m_strErrorMessage = ex.Message + " (Index: " + nCounter.ToString() + "'";
                    eResultCode = ResultCode.DirectoryLoadingError;
                }
            }
            else
            {
                // This message is passed to the results, unlike the exception text in the branch
                // above.
                strErrorMessage = "Source directory is missing or invalid.";
                eResultCode = ResultCode.DirectoryDoesNotExist;
                arFilesLoaded = new ArrayList();
                arFilesSuccessfullyLoaded = new ArrayList();
                arIndeterminateFiles = new ArrayList();
                arNonX937Files = new ArrayList();
                arX937Files = new ArrayList();
            }
            // The ArrayLists are copied into string arrays here, so the results do not share them
            // with this method.
            return (new DirectoryLoadResults(
                o.SourceDirectory,
                eResultCode,
                strErrorMessage,
                arFilesLoaded.Count,
                (string[])arFilesSuccessfullyLoaded.ToArray(typeof(string)),
                (string[])arIndeterminateFiles.ToArray(typeof(string)),
                (string[])arX937Files.ToArray(typeof(string)),
                (string[])arNonX937Files.ToArray(typeof(string))));
        }

        /// <summary>
        /// The bare rethrow passes any exception on unchanged. When called from LoadDirectoryToDB,
        /// one failing file ends the whole directory loop. The method therefore returns a non-null
        /// X9File or throws.
        /// </summary>
        public X9File LoadFileToDB(LoadOptions o)
        {
            X9File oLoadedFile = null;
            try
            {
                oLoadedFile = new X9File(DBConnectionString);
                oLoadedFile.FinalFileRestingDirectory = o.FinalFileRestingDirectory;
                oLoadedFile.FileName = o.SourceFileName;
                oLoadedFile.WriteToEventLog = m_bWriteToEventLog;

                // The file is loaded only when the vendor check accepts it; otherwise
                // LastOperationResult keeps whatever value X9File gives it.
                if (oLoadedFile.ProcessVendorInFileName(o))
                    oLoadedFile.LastOperationResult = oLoadedFile.LoadFileToDB(o);

            }
            catch { throw; }

            return oLoadedFile;
        }

        /// <summary>
        /// The file is judged X937 when its first or fourth byte is 80. A missing file, or any
        /// exception while opening or reading it, gives false because the catch is empty.
        /// </summary>
        public static bool IsX937File(string strFileName)
        {
            bool bIsX937File = false;

            System.IO.FileStream fsIn = null;

            try
            {
                if (System.IO.File.Exists(strFileName))
                {
                    byte[] arByte = new byte[5];

                    fsIn = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    // The count Read returns is not checked: a file shorter than five bytes leaves
                    // the rest of the buffer at 0, so a one-byte file holding 80 still passes.
                    fsIn.Read(arByte, 0, 5);
                    fsIn.Close();

                    if (arByte[3] == 80)    // "P"
                        bIsX937File = true;
                    else if (arByte[0] == 80)
                        bIsX937File = true;
                    else
                        bIsX937File = false;
                }
            }
            catch { }
            finally
            {
                if (fsIn != null)
                    fsIn.Close();
            }
            return (bIsX937File);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Returns an empty list for a missing directory. Otherwise the top-level files come first,
        /// followed by files from subdirectories in depth-first order.
        /// </summary>
        private ArrayList GetDirectoryFiles(string strDirName, bool bRecursive)
        {
            ArrayList colFileList = new ArrayList();

            if (System.IO.Directory.Exists(strDirName))
            {
                string[] arDirFiles = System.IO.Directory.GetFiles(strDirName);

                foreach (string str in arDirFiles)
                    colFileList.Add(str);

                if (bRecursive)
                    RecursiveDirectorySearch(strDirName, colFileList);
            }
            return (colFileList);
        }

        /// <summary>
        /// Each subdirectory's files are added before descending into it. An exception ends this
        /// level's loop, so the remaining sibling directories are skipped, but files already added
        /// stay in the list.
        /// </summary>
        private void RecursiveDirectorySearch(string sDirName, ArrayList arFiles)
        {
            if (arFiles == null)
                arFiles = new ArrayList();
            try
            {
                string[] arSubDirs = System.IO.Directory.GetDirectories(sDirName);

                for (int i = 0; i < arSubDirs.Length; i++)
                {
                    string[] arFileNames = System.IO.Directory.GetFiles(arSubDirs[i]);
                    for (int j = 0; j < arFileNames.Length; j++)
                        arFiles.Add(arFileNames[j]);
                    RecursiveDirectorySearch(arSubDirs[i], arFiles);
                }
            }
            catch (System.Exception) { }
        } // End Sub - RecursiveDirectorySearch

        /// <summary>
        /// The loader keeps no connection or stream between calls, so there is nothing to release
        /// here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
