/*
 * Runs a stored procedure in the background and reports only through a log. The public method
 * logs, wraps the connection string and file ID list in a holder, and queues the static worker on
 * the thread pool. It returns an empty string at once, whether or not queuing worked. The worker
 * calls the procedure with a one-hour timeout, then logs either the error or the elapsed seconds.
 */
using MelsaRia.Tools.Sql;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace X9ToOracle
{
    public class OracleArchiveInfo
    {
        private string mconnString;
        private string mfileIDList;
        /// <summary>
        /// Holder passed as the thread-pool state object; both values are kept as given, null
        /// included.
        /// </summary>
        public OracleArchiveInfo(string connString, string fileIDList)
        {
            this.mconnString = connString;
            this.mfileIDList = fileIDList;
        }
        public string ConnString
        {
            get { return this.mconnString; }
        }
        public string FileIDList
        {
            get { return this.mfileIDList; }
        }
    }

    public class X9ToOracleConnection
    {
        public string StartX9ToOracleSSISPackage(string FileIDList, string connString)
        {
            DBLogger logger = new DBLogger(connString, "X9ToOracle");
            logger.LogMessage(ELogType.Information, "Launching X9ToOracle archive process", "");
            try
            {
                OracleArchiveInfo OAInfo = new OracleArchiveInfo(connString, FileIDList);
                // Returns right after queuing, so errors raised inside the worker are logged there
                // and never reach this method's caller.
                ThreadPool.QueueUserWorkItem(X9ToOracleArchive, OAInfo);
            }
            catch (Exception ex)
            {
                // Only a failure to queue lands here, and the empty return matches the success
                // path.
                logger.LogMessage(ELogType.Error, ex.Message, ex.StackTrace);
                return "";
            }
            logger.LogMessage(ELogType.Information, "X9ToOracle archive process successfully launched", "");
            return "";
        }

        public static void X9ToOracleArchive(object state)
        {
            // `as` gives null for any other state type, and then the worker does nothing and logs
            // nothing.
            OracleArchiveInfo OAInfo = state as OracleArchiveInfo;
            if (OAInfo != null)
            {
                const int commandTimeout = 3600;    // seconds
                DateTime procStart = DateTime.Now;
                DBLogger logger = new DBLogger(OAInfo.ConnString, "X9ToOracle");
                logger.Subject = "X9ToOracle";
                logger.LogInformationMessage(string.Format("Begin Oracle archive; timeout = {0} seconds.", commandTimeout));

                string procName = "X9ToOracle";
                string pName = "@FileIDList";

                SqlConnection conn = new SqlConnection(OAInfo.ConnString);
                SqlCommand comm = new SqlCommand(procName, conn);
                comm.CommandTimeout = commandTimeout;
                comm.CommandType = CommandType.StoredProcedure;
                SqlParameter prmFileID = new SqlParameter(pName, SqlDbType.VarChar);
                prmFileID.Direction = ParameterDirection.Input;
                // The whole list goes as one VarChar value; this code does no splitting.
                prmFileID.Value = OAInfo.FileIDList;
                comm.Parameters.Add(prmFileID);
                try
                {
                    conn.Open();
                    comm.ExecuteNonQuery();
                    conn.Close();
                }
                catch (Exception ex)
                {
                    // Returning here skips the completion message, so each run logs an error or a
                    // completion, not both.
                    logger.LogErrorMessage(ex);
                    return;
                }
                // Timing starts before the logger and connection are made, so it covers setup as
                // well as the procedure.
                TimeSpan procDur = DateTime.Now - procStart;
                logger.LogInformationMessage(string.Format("Oracle archive complete; elapsed time = {0} seconds.", procDur.TotalSeconds));
            }
        }
    }
}
