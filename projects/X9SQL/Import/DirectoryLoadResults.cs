/*
 * Holds the outcome of loading one directory. It keeps the directory name, a result code, an error
 * message, the number of files found, and four path arrays: successful loads, failed loads, files
 * judged X937, and all other files. Everything is set once by the constructor and read back
 * through getters only. X9Loader.LoadDirectoryToDB is the code shown that builds it, and it always
 * passes arrays, empty ones included.
 */
using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Import
{
    public class DirectoryLoadResults
    {
        private ResultCode m_eResult;

        private string[] m_arX937Files;
        private string[] m_arNonX937Files;
        private string[] m_arSuccessfulLoadedFiles;
        private string[] m_arFailedLoadedFiles;

        private int m_nFileCount;

        private string m_strErrorMessage = "";
        private string m_strDirName = "";

        /// <summary>
        /// The arrays are kept as the references passed in, not copied, and any of them may be
        /// null; the Count properties below guard against that.
        /// </summary>
        public DirectoryLoadResults(string strDirName, ResultCode eResult, string strErrorMessage,
            int nFileCount,
            string[] arSuccessfulLoadedFiles, string[] arFailedLoadedFiles, string[] arX937Files, string[] arNonX937Files)
        {
            m_strDirName = strDirName;
            m_eResult = eResult;
            m_strErrorMessage = strErrorMessage;

            m_arSuccessfulLoadedFiles = arSuccessfulLoadedFiles;
            m_arFailedLoadedFiles = arFailedLoadedFiles;
            m_arX937Files = arX937Files;
            m_arNonX937Files = arNonX937Files;

            m_nFileCount = nFileCount;
        }

        #region Public Methods / Publicly Exposed Members

        public string DirectoryName
        {
            get
            {
                return (m_strDirName);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return (m_strErrorMessage);
            }
        }

        public ResultCode Result
        {
            get
            {
                return (m_eResult);
            }
        }

        /// <summary>
        /// Comes straight from nFileCount rather than from the arrays. When X9Loader's file loop
        /// runs to the end, every file found lands in exactly one of the X937 or non-X937 lists, so
        /// this equals X937FilesCount plus NonX937FilesCount.
        /// </summary>
        public int TotalFilesAttemptedCount
        {
            get
            {
                return (m_nFileCount);
            }
        }

        public int SuccessfullyLoadedFilesCount
        {
            get
            {
                int nCount = 0;

                // A null array yields 0 here, while the matching array property returns the null
                // itself.
                if (m_arSuccessfulLoadedFiles != null)
                    nCount = m_arSuccessfulLoadedFiles.Length;

                return (nCount);
            }
        }

        public int X937FilesCount
        {
            get
            {
                int nCount = 0;

                if (m_arX937Files != null)
                    nCount = m_arX937Files.Length;

                return (nCount);
            }
        }

        public int NonX937FilesCount
        {
            get
            {
                int nCount = 0;

                if (m_arNonX937Files != null)
                    nCount = m_arNonX937Files.Length;

                return (nCount);
            }
        }

        public int FailedLoadedFilesCount
        {
            get
            {
                int nCount = 0;

                if (m_arFailedLoadedFiles != null)
                    nCount = m_arFailedLoadedFiles.Length;

                return (nCount);
            }
        }

        /// <summary>
        /// Returns the stored array itself, which may be null; changes made to its elements are
        /// seen by every later reader of this object.
        /// </summary>
        public string[] SuccessfulLoadedFiles
        {
            get
            {
                return (m_arSuccessfulLoadedFiles);
            }
        }

        public string[] FailedLoadedFiles
        {
            get
            {
                return (m_arFailedLoadedFiles);
            }
        }

        public string[] X937Files
        {
            get
            {
                return (m_arX937Files);
            }
        }

        public string[] NonX937Files
        {
            get
            {
                return (m_arNonX937Files);
            }
        }

        #endregion
    }
}
