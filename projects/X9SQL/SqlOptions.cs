/*
 * Gathers the settings each database call uses, then runs functions, stored procedures and SQL
 * text with them. SqlOptions comes either from the X9Settings defaults or from a given connection
 * and logger. For each call, DbCommon opens a new connection, adds the parameters and passes the
 * command together with the options to the ExecuteScalarWithRetry or ExecuteNonQueryWithRetry
 * helpers. HandleException decides whether a failure is logged, and SqlDataReaderEx maps DBNull
 * columns to null or a default when rows are read.
 */
using MelsaRia.Tools.Sql;
using MelsaRia.X9SQL.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace MelsaRia.X9SQL
{
	/// <summary>
	/// How a database call is made: the connection, the logger, the retries while the database is
	/// busy and which key errors come back as codes instead of exceptions.
	/// </summary>
	public class SqlOptions
	{
		public string ConnectionString { get; set; }
		public DBLogger Log { get; set; }
		public bool LogOn { get; set; }
		public bool TraceSQL { get; set; }
		public int NumberOfTries { get; set; }
		public int WaitBetweenRetriesMs { get; set; }
		public int? CommandTimeout { get; set; }
		public bool HandleDuplicateKey { get; set; }
		public bool HandleForeignKey { get; set; }

		/// <summary>
		/// Takes both the connection and the SQL tracing switch from X9Settings.
		/// </summary>
		public SqlOptions() : this(X9Settings.ConnectionString, null) { }
		/// <summary>
		/// Only the connection string is taken, not ci's open SqlConn or SqlTrans. DbCommon calls
		/// made with these options therefore run on a connection of their own, outside ci's
		/// transaction.
		/// </summary>
		public SqlOptions(ConnectionInfo ci) : this(ci.ConnectionString, null) { }
		public SqlOptions(string conn, DBLogger log)
		{
			ConnectionString = conn;
			// Without a given logger, one is created on the same connection, so Log is non-null
			// right after construction. CommandTimeout stays null and both key-error switches stay
			// false.
			Log = log ?? new DBLogger(conn);
			LogOn = true;
			TraceSQL = X9Settings.TraceSQL;
			NumberOfTries = 3;
			WaitBetweenRetriesMs = 1000;
		}
	}

	/// <summary>
	/// A connection string with the open connection and transaction it is used through.
	/// </summary>
	public class ConnectionInfo
	{
		public string ConnectionString { get; set; }
		public SqlConnection SqlConn { get; set; }
		public SqlTransaction SqlTrans { get; set; }
		public bool InTransaction { get { return SqlTrans != null; } }

		public ConnectionInfo(string conn)
		{
			ConnectionString = conn;
		}
	}

	/// <summary>
	/// Runs the database's functions, procedures and SQL text through the retrying command helpers.
	/// </summary>
	internal static class DbCommon
	{
		public static SqlOptions GetOptions()
		{
			return new SqlOptions();
		}
		public static bool DatabaseIsBusy(Exception ex)
		{
			return DBHelper.DatabaseIsBusy(ex);
		}
		/// <summary>
		/// The server cannot be reached or the database opened, so nothing can be logged to it.
		/// </summary>
		public static bool DatabaseIsDown(Exception ex)
		{
			// Only a SqlException can count as down. The lowered message text is matched against
			// three phrases.
			SqlException sx = ex as SqlException;
			if (sx == null)
				return false;
			string msg = sx.Message.ToLower();
			return msg.Contains("network-related") || msg.Contains("server was not found") || msg.Contains("cannot open database");
		}
		public static void HandleException(Exception ex, SqlOptions o, string strMessage = null)
		{
			// An unreachable database ends here without logging. Otherwise the error is logged
			// only when LogOn is true and a logger is set. The exception is never rethrown here.
			if (DatabaseIsDown(ex))
				return;
			if (o.LogOn && o.Log != null)
				o.Log.LogErrorMessage(ex, strMessage);
		}
		public static long? ExecuteFunctionAsLong(SqlOptions o, string strFunction, ItemIdentifier iid)
		{
			object v = ExecuteFunction(o, strFunction, SqlParameterEx.GetItemParameters(iid).ToList());
			// For example, a function result of 42 becomes 42L, and SQL NULL becomes null.
			return v == null ? (long?)null : Convert.ToInt64(v);
		}
		public static bool? ExecuteFunctionAsBool(SqlOptions o, string strFunction, List<SqlParameter> parms)
		{
			object v = ExecuteFunction(o, strFunction, parms);
			return v == null ? (bool?)null : Convert.ToBoolean(v);
		}
		static object ExecuteFunction(SqlOptions o, string strFunction, List<SqlParameter> parms)
		{
			// The list order becomes the argument order. For example, parameters @ItemID and
			// @FileID give "SELECT dbo.Fn(@ItemID, @FileID)", and an empty list gives "SELECT
			// dbo.Fn()".
			string sql = string.Format("SELECT dbo.{0}({1})", strFunction, string.Join(", ", parms.Select(p => p.ParameterName)));
			using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
			using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
			{
				sqlCmd.Parameters.AddRange(parms.ToArray());
				sqlCon.Open();
				object v = sqlCmd.ExecuteScalarWithRetry(o);
				// Turns SQL NULL into null, so the callers' null checks cover both cases.
				return v == DBNull.Value ? null : v;
			}
		}
		public static int? ExecuteStoredProc(SqlOptions o, string strProc, List<SqlParameter> parms = null)
		{
			return Execute(o, strProc, CommandType.StoredProcedure, parms);
		}
		public static int? ExecuteSQL(SqlOptions o, string strName, string sql, List<SqlParameter> parms)
		{
			// The text is traced under strName before the command runs, so a failing statement is
			// still traced.
			if (o.TraceSQL)
				DBHelper.TraceSQL(o.ConnectionString, strName, sql);
			return Execute(o, sql, CommandType.Text, parms);
		}
		static int? Execute(SqlOptions o, string strCommand, CommandType eType, List<SqlParameter> parms)
		{
			using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
			using (SqlCommand sqlCmd = new SqlCommand(strCommand, sqlCon))
			{
				// StoredProcedure makes strCommand a procedure name; Text makes it a SQL batch.
				sqlCmd.CommandType = eType;
				if (parms != null)
					sqlCmd.Parameters.AddRange(parms.ToArray());
				sqlCon.Open();
				return sqlCmd.ExecuteNonQueryWithRetry(o);
			}
		}
	}

	/// <summary>
	/// Reads a column by name; DBNull gives null, or 0 for the plain forms.
	/// </summary>
	internal static class SqlDataReaderEx
	{
		public static int GetInt(this SqlDataReader dr, string name)
		{
			// A NULL column reads as 0, which cannot be told apart from a stored 0.
			return GetIntOrNull(dr, name) ?? 0;
		}
		public static int? GetIntOrNull(this SqlDataReader dr, string name)
		{
			// The indexer throws for a column name that the reader does not return.
			object v = dr[name];
			return v == DBNull.Value ? (int?)null : Convert.ToInt32(v);
		}
		public static string GetString(this SqlDataReader dr, string name)
		{
			object v = dr[name];
			return v == DBNull.Value ? null : Convert.ToString(v);
		}
		public static decimal? GetDecimal(this SqlDataReader dr, string name)
		{
			object v = dr[name];
			return v == DBNull.Value ? (decimal?)null : Convert.ToDecimal(v);
		}
		public static DateTime GetDateTime(this SqlDataReader dr, string name)
		{
			// A NULL column reads as DateTime.MinValue.
			return GetDateTimeOrNull(dr, name) ?? DateTime.MinValue;
		}
		public static DateTime? GetDateTimeOrNull(this SqlDataReader dr, string name)
		{
			object v = dr[name];
			return v == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(v);
		}
	}
}
