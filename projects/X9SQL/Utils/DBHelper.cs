/*
 * Wraps ADO.NET access. It returns data readers over a caller's connection and transaction, over a
 * new connection, or through RetryDBCommand with retries. It also runs stored procedures that
 * return an integer output, recognises busy-database errors from message text, traces SQL
 * statements, and opens and closes transactions. Connection and transaction objects from
 * BeginTransaction can be passed to the transactional GetReader, then to EndTransaction, which
 * commits or rolls back and disposes both. Callers must close any returned reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.IO;
using MelsaRia.Tools.Sql;
using System.Diagnostics.CodeAnalysis;

namespace MelsaRia.X9SQL.Utils
{
	internal static class DBHelper
	{
		

		/// <param name="sqlConn">the connection</param>
		/// <param name="sqlTrans">the transaction</param>
		/// <param name="strSQL">the text to execute</param>
		/// <param name="eType">what type of query</param>
		/// <param name="arParams">parameters</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Use GetReader instead")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public static SqlDataReader GetReader(SqlConnection sqlConn,
												SqlTransaction sqlTrans,
												string strSQL,
												CommandType eType,
												ArrayList arParams)
		{
			//
			// NOTE: WE DO NOT USE USINGS BECAUSE WE ARE RETURNING
			// A DATAREADER AND DON'T WANT TO CLOSE THE COMMAND
			// AND CONNECTION TOO EARLY
			//

			SqlConnection conn = sqlConn;
			// Open is called here only when the connection passed in is not already open.
			SqlCommand sqlCmd = new SqlCommand(strSQL, conn);
			// Allows up to 120 seconds for the command.
			sqlCmd.CommandTimeout = 120;
			sqlCmd.Transaction = sqlTrans;
			SqlDataReader sqlReader = null;
			string strErr = "";
			try
			{
				sqlCmd.CommandType = eType;

				if (arParams != null)
				{
					foreach (SqlParameter p in arParams)
					{
						sqlCmd.Parameters.Add(p);
					}
				}
				// This is true only when the caller's connection was not already open. Then the
				// connection is opened here and tied to the reader. A connection that was already
				// open, such as one carrying a transaction, stays open after the reader closes.
				bool bOpened = conn.State != ConnectionState.Open;
				if (bOpened)
					conn.Open();

				// CloseConnection makes closing the returned reader close a connection opened here.
				// Disposing the command in finally does not close the reader.
				sqlReader = sqlCmd.ExecuteReader(bOpened ? CommandBehavior.CloseConnection : CommandBehavior.Default);
			}
			catch (Exception ex)
			{
				// Only the message text survives. Callers see a plain Exception, without the
				// original exception type.
				strErr = "Exception in MelsaRia.X9SQL.Utils.Utils.GetDataReader.  DETAILS: " + ex.Message;
			}
			finally
			{
				sqlCmd.Dispose();
			}

			// Throwing here, after finally, ensures the command was disposed first.
			if (strErr != string.Empty)
				throw new Exception(strErr);

			return sqlReader;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Use GetReader instead")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public static SqlDataReader GetReaderOld(string strConn,
												string strSQL,
												CommandType eType,
												ArrayList arParams)
		{
			//
			// NOTE: WE DO NOT USE USINGS BECAUSE WE ARE RETURNING
			// A DATAREADER AND DON'T WANT TO CLOSE THE COMMAND
			// AND CONNECTION TOO EARLY
			//

			SqlConnection conn = new SqlConnection(strConn);
			SqlCommand sqlCmd = new SqlCommand(strSQL, conn);
			SqlDataReader sqlReader = null;
			string strErr = "";
			try
			{
				sqlCmd.CommandType = eType;

				if (arParams != null)
				{
					foreach (SqlParameter p in arParams)
					{
						sqlCmd.Parameters.Add(p);
					}
				}
				conn.Open();

				// The connection was created and opened here, so closing the returned reader also
				// closes it.
				sqlReader = sqlCmd.ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch (Exception ex)
			{
				strErr = "Exception in MelsaRia.X9SQL.Utils.Utils.GetDataReader.  DETAILS: " + ex.Message;
			}
			finally 
			{
				sqlCmd.Dispose();
			}

			if (strErr != string.Empty)
				throw new Exception(strErr);

			return sqlReader;
		}

		public static SqlDataReader GetReader(string strConn,
											string strSQL,
											System.Data.CommandType eType,
											ArrayList arParams)
		{
			string strErr = "";
			SqlDataReader sqlReader = null;
			SqlConnection conn = new SqlConnection(strConn);
			SqlCommand sqlCmd = new SqlCommand(strSQL, conn);
			try
			{
				// Reading is delegated to RetryDBCommand with 10 attempts 2000 ms apart, logging
				// to the same database through DBLogger.
				RetryDBCommand retryDB = new RetryDBCommand();
				retryDB.NumberOfRetries = 10;
				retryDB.WaitBetweenRetriesMs = 2000;
				DBLogger log = new DBLogger(strConn);
				retryDB.Log = log;
				sqlReader = retryDB.GetReader(strConn, strSQL, eType, arParams);
			}
			catch (Exception ex)
			{
				strErr = "Exception in MelsaRia.X9SQL.Utils.Utils.GetDataReader.  DETAILS: " + ex.Message;
				throw new Exception(strErr);
			}
			return sqlReader;
		}


		public static int ExecuteStoredProc(string strConn,
			string strSPName,
			ArrayList colParams,
			string strOutputParamName
			)
		{
			int ret = -1;

			SqlConnection conn = new SqlConnection(strConn);
			SqlCommand sqlCmd = new SqlCommand(strSPName, conn);

			sqlCmd.CommandType = CommandType.StoredProcedure;
			sqlCmd.CommandText = strSPName;

			// The integer output parameter is appended to the caller's own list, so that list
			// grows by one on every call.
			SqlParameter paramOutput = new SqlParameter(strOutputParamName, SqlDbType.Int);
			paramOutput.Direction = ParameterDirection.Output;
			colParams.Add(paramOutput);

			foreach (SqlParameter p in colParams)
			{
				sqlCmd.Parameters.Add(p);
			}

			conn.Open();
			sqlCmd.ExecuteNonQuery();

			// This reads the value the procedure set. If the procedure leaves the output as
			// DBNull, the cast throws InvalidCastException.
			ret = (int)sqlCmd.Parameters[strOutputParamName].Value;

			sqlCmd.Dispose();
			conn.Dispose();

			return ret;
		}


		internal static SqlDataReader GetSqlDataReader(string strProcName, string strParamName, int nID, string strDBConn)
		{
			ArrayList sqlParams = new ArrayList();

			// The procedure receives exactly one parameter, named by the caller.
			sqlParams.Add(new SqlParameter(strParamName, nID));

			SqlDataReader sqlReader = GetReader(strDBConn, strProcName, CommandType.StoredProcedure, sqlParams);

			// Clearing the list after GetReader returns leaves the caller's view of it empty.
			sqlParams.Clear();

			return sqlReader;
		}

		internal static bool DatabaseIsBusy(Exception ex)
		{
			// The check is a case-insensitive substring match. For example, "Transaction was
			// deadlocked" contains "deadlock" and returns true.
			return ex.Message.ToLower().Contains("deadlock") || ex.Message.ToLower().Contains("timeout") || ex.Message.ToLower().Contains("transport");
		}

		internal static void TraceSQL(string strConnection, string strRoot, string strSQL)
		{
			try
			{
				string traceDir = AppDomain.CurrentDomain.BaseDirectory;
				// When running from a directory ending in \Out, the trace file goes to c:\temp
				// instead.
				if (traceDir.EndsWith("\\Out"))
				{
					traceDir = @"c:\temp";
				}
				if (traceDir.Contains("IDE"))
				{
					traceDir = Environment.CurrentDirectory;
				}
				// The file is named after strRoot, for example "Load" gives Load.sql, and each
				// call overwrites it.
				StreamWriter sw = new StreamWriter(Path.Combine(traceDir, String.Format("{0}.sql", strRoot)));
				sw.WriteLine(strSQL);
				sw.Close();
			}
			catch(Exception)
			{

			}

			try
			{
				// A second copy goes to DBLogger only when SQL tracing is enabled. Failures in
				// either step are swallowed, so tracing never interrupts the caller.
				if (GlobalSettings.TraceSQL)
				{
					DBLogger log = new DBLogger(strConnection);
					log.Subject = "SQL Statement";
					log.LogMessage(ELogType.Techy, strRoot, strSQL);
				}
			}
			catch (Exception)
			{

			}
		}

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
		public static void BeginTransaction(out SqlConnection sqlConn, out SqlTransaction sqlTrans, string strConn, string strTransName)
		{
			sqlConn = new SqlConnection(strConn);
			sqlTrans = null;

			try 
			{
				// If Open or BeginTransaction fails, the catch below closes the connection and
				// rethrows the original exception with its stack intact.
				sqlConn.Open();
				sqlTrans = sqlConn.BeginTransaction(strTransName);
			} 
			catch (Exception) 
			{
				if (sqlTrans != null) 
				{
					sqlTrans.Dispose();
					sqlConn = null;
				}
				if (sqlConn != null) 
				{
					sqlConn.Close();
					sqlConn.Dispose();
					sqlConn = null;
				}

				throw;
			}

		}

		public static void EndTransaction(SqlConnection sqlConn, SqlTransaction sqlTrans, bool bCommit)
		{
			try 
			{
				// With no transaction this returns early, but the finally block still closes and
				// disposes the connection.
				if (sqlTrans == null)
					return;

				// If Commit or Rollback throws, the finally block still disposes both objects
				// before the exception propagates.
				if (bCommit == true)
					sqlTrans.Commit();
				else
					sqlTrans.Rollback();
			} 
			finally 
			{
				if (sqlTrans != null) 
				{
					sqlTrans.Dispose();
					// Nulling these parameters only affects this method's copies, not the caller's
					// variables.
					sqlTrans = null;
				}

				if (sqlConn != null) 
				{
					sqlConn.Close();
					sqlConn.Dispose();
					sqlConn = null;
				}
			}
		}
	}
}
