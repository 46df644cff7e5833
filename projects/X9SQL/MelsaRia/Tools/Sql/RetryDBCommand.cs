/*
 * Runs database work with retries: a delegate, a DataContext command, opening a SqlDataReader, and
 * advancing that reader each get the same loop, which retries only errors that DatabaseIsBusy
 * matches and sleeps WaitBetweenRetriesMs between attempts. Other exceptions end the loop at once.
 * Every method except DatabaseIsBusy funnels failures to an outer catch that logs through Log and
 * rethrows. Log must be set before calling any method except Read, or the call throws before doing
 * any work.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

namespace MelsaRia.Tools.Sql
{
    public class RetryDBCommand
    {
        public delegate int SQLCommandDelegate(object o);
        /// <summary>
        /// Total attempts, not extra ones; with zero the loop never runs, so the command methods
        /// return -1, GetReader returns null and Read returns false.
        /// </summary>
        public int NumberOfRetries { get; set; }
        public int WaitBetweenRetriesMs { get; set; }
        public DBLogger Log { get; set; }

        /// <summary>
        /// Database busy conditions
        /// </summary>
        internal static bool DatabaseIsBusy(Exception ex)
        {
            // Case-insensitive substring test on the top-level message only; an inner exception's
            // text is not examined.
            return (ex.Message.ToLower().Contains("deadlock")
                    || ex.Message.ToLower().Contains("timeout")
                    || ex.Message.ToLower().Contains("transport"));
        }

        /// <summary>
        /// With NumberOfRetries = 3 and busy errors each time: attempt 1 fails and sleeps without a
        /// warning, attempt 2 logs "Attempt 2 failed" and sleeps, and attempt 3 rethrows to the
        /// outer catch, which logs the error and rethrows it.
        /// </summary>
        public int ExcuteCommandWithRetry(SQLCommandDelegate del, object o)
        {
            if (this.Log == null) throw new Exception("Logger object is not set");
            int iRes = -1;
            try
            {
                for (int i = 0; i < NumberOfRetries; i++)
                {
                    try
                    {
                        iRes = del(o);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (DatabaseIsBusy(ex))
                        {
                            // The last attempt propagates the busy error instead of sleeping
                            // again.
                            if (i >= NumberOfRetries - 1) throw;
                            // The first failure is silent; warnings begin with the second.
                            if (i > 0)
                                Log.LogWarningMessage(string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...", i + 1, WaitBetweenRetriesMs));
                            Thread.Sleep(WaitBetweenRetriesMs);
                        }
                        else throw;
                    }
                }

            }
            catch (Exception ex)
            {
                // Reached both by the final busy error and by any non-busy error, so each failure
                // is logged once here before rethrowing.
                Log.LogErrorMessage(ex);
                throw;
            }

            return iRes;
        }

        /// <summary>
        /// Same retry rules as the delegate overload; the SQL text is sent unchanged on every
        /// attempt, and the result is the count that ExecuteCommand reports.
        /// </summary>
        public int ExcuteCommandWithRetry(string strSQL, System.Data.Linq.DataContext dc)
        {
            if (this.Log == null) throw new Exception("Logger object is not set");

            int iRes = -1;
            try
            {
                for (int i = 0; i < NumberOfRetries; i++)
                {
                    try
                    {
                        iRes = dc.ExecuteCommand(strSQL);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (DatabaseIsBusy(ex))
                        {
                            if (i >= NumberOfRetries - 1) throw;
                            if (i > 0)
                                Log.LogWarningMessage(string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...", i + 1, WaitBetweenRetriesMs));
                            Thread.Sleep(WaitBetweenRetriesMs);
                        }
                        else throw;
                    }
                }//for
            }
            catch (Exception ex)
            {
                Log.LogErrorMessage(ex);
                throw;
            }

            return iRes;
        }

        /// <summary>
        /// The caller owns the returned reader; closing it also closes the connection because of
        /// CloseConnection.
        /// </summary>
        public SqlDataReader GetReader(string strConn, string strSQL, CommandType eType, ArrayList arParams)
        {
            if (this.Log == null) throw new Exception("Logger object is not set");

            SqlConnection cn = new SqlConnection(strConn);
            SqlCommand cm = new SqlCommand(strSQL, cn);
            SqlDataReader dr = null;
            try
            {
                for (int i = 0; i < NumberOfRetries; i++)
                {
                    try
                    {
                        cm.CommandType = eType;
                        if (arParams != null)
                        {
                            // Clears any parameters added by an earlier attempt so a retry does
                            // not add them twice.
                            cm.Parameters.Clear();
                            foreach (SqlParameter sprm in arParams)
                                cm.Parameters.Add(sprm);
                        }

                        // A retry after a successful Open reuses the already open connection.
                        if (cn.State != ConnectionState.Open) cn.Open();//connection
                        dr = cm.ExecuteReader(CommandBehavior.CloseConnection);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (DatabaseIsBusy(ex))
                        {
                            if (i >= NumberOfRetries - 1) throw;
                            if (i > 0)
                                Log.LogWarningMessage(string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...", i + 1, WaitBetweenRetriesMs));
                            Thread.Sleep(WaitBetweenRetriesMs);
                        }
                        else throw;
                    }
                    finally
                    {
                        cm.Dispose();
                    }
                }//for
            }
            catch (Exception ex)
            {
                // The SQL text goes into the logged message, and the connection is disposed
                // because no reader will close it.
                string strMsg = string.Format("Error getting data reader for {0}. {1}", strSQL, ex.Message);
                Log.LogErrorMessage(strMsg);
                cn.Dispose();
                throw;
            }

            return dr;
        }

        /// <summary>
        /// Advances a reader obtained from GetReader, retrying busy errors; unlike the other
        /// methods it does not check Log first.
        /// </summary>
        public bool Read(SqlDataReader dr)
        {
            bool bres = false;
            try
            {
                for (int i = 0; i < NumberOfRetries; i++)
                {
                    try
                    {
                        // Only the first attempt calls Read, so the reader is never advanced twice
                        // by one call.
                        if (i == 0) bres = dr.Read();
                        else
                        {
                            // Later attempts report HasRows instead of advancing again.
                            bres = dr.HasRows;
                            if (bres)
                            {
                                // Fetching column 0 makes a busy error on the row surface here and
                                // trigger another retry; the value itself is discarded.
                                object right = dr.GetSqlValue(0);
                            }
                        }
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (DatabaseIsBusy(ex))
                        {
                            if (i >= NumberOfRetries - 1) throw;
                            if (i > 0)
                                Log.LogWarningMessage(string.Format("Database is busy for DataReader. Attempt {0} failed.  Trying again in {1}ms...", i + 1, WaitBetweenRetriesMs));
                            Thread.Sleep(WaitBetweenRetriesMs);
                        }
                        else throw;
                    }
                }//for
            }
            catch (Exception ex)
            {
                string strMsg = string.Format("Error getting reading data reader. {0}", ex.Message);
                Log.LogErrorMessage(strMsg);
                throw;
            }

            return bres;
        }
    }
}
