/*
 * Wraps SqlCommand execution in retry loops and builds typed SqlParameter objects for the commands
 * it runs. Each WithRetry method makes up to SqlOptions.NumberOfTries attempts. It sleeps
 * WaitBetweenRetriesMs whenever DbCommon reports the database busy and rethrows any other error
 * after logging it. SqlOptions carries the settings for one call: whether logging is on, the
 * logger, SQL tracing, the command timeout and which key violations become negative return codes.
 * The CreateAs builders turn C# nulls into DBNull and check ranges first, while the OutputAs and
 * ValueAs readers map DBNull back to null or a default after execution.
 */
using MelsaRia.Tools.Extensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace MelsaRia.X9SQL
{
	static class SqlCommandEx
	{
		/// <summary>
		/// Negative codes returned by ExecuteNonQueryWithRetry: Default is the starting result, and
		/// the two key codes replace the row count when SqlOptions asks for that violation to be
		/// handled.
		/// </summary>
		public enum ENegResult
		{
			Default = -1,
			DuplicateKey = -2,
			ForeignKey = -3
		}
		/// <summary>
		/// Logs nothing when DbCommon classes the error as the database being down; otherwise, with
		/// logging on, it records the command text first when tracing so it accompanies the error
		/// entry.
		/// </summary>
		public static void HandleException(this SqlCommand cmd, Exception ex, SqlOptions o)
		{
			if ( DbCommon.DatabaseIsDown(ex) )
				return;
			if ( o.LogOn )
			{
				if ( o.TraceSQL )
					o.Log.TechyInfo = cmd.CommandText;
				o.Log.LogErrorMessage(ex);
			}
		}
		/// <summary>
		/// Busy warnings here depend on the global X9Settings.TraceSQL, not on the per-call
		/// o.TraceSQL that HandleException uses.
		/// </summary>
		public static bool DatabaseIsBusy(Exception ex, SqlOptions o)
		{
			bool bBusy = DatabaseIsBusy(ex);
			if ( bBusy )
			{
				if ( X9Settings.TraceSQL && o.LogOn )
					o.Log.LogWarningMessage("Trace why database is busy. " + ex.Message);
			}
			return bBusy;
		}
		public static bool DatabaseIsBusy(Exception ex)
		{
			return DbCommon.DatabaseIsBusy(ex);
		}
		/// <summary>
		/// A case-insensitive substring match on the message, so any exception whose text mentions
		/// a duplicate key counts, not only SqlException.
		/// </summary>
		public static bool IsDuplicateKey(Exception ex)
		{
			return (ex.Message.ToLower().Contains("duplicate key"));
		}
		public static bool IsForeignKey(Exception ex)
		{
			return (ex.Message.ToLower().Contains("foreign key"));
		}
		/// <summary>
		/// Commands made on a connection inside a transaction must be enlisted in it, so the
		/// transaction is passed whenever InTransaction is set.
		/// </summary>
		public static SqlCommand GetSqlCommand(string cmdName, ConnectionInfo conn)
		{
			if ( conn.InTransaction )
				return new SqlCommand(cmdName, conn.SqlConn, conn.SqlTrans);
			else
				return new SqlCommand(cmdName, conn.SqlConn);
		}
		public static SqlCommand GetSqlCommand(ConnectionInfo conn)
		{
			if ( conn.InTransaction )
				return new SqlCommand(conn.ConnectionString, conn.SqlConn, conn.SqlTrans);
			else
				return new SqlCommand(conn.ConnectionString, conn.SqlConn);
		}

		/// <summary>
		/// Runs the scalar command up to NumberOfTries times, sleeping between attempts while the
		/// database is busy. Any other failure is logged through HandleException and rethrown. If
		/// every attempt was busy, the last busy error is logged and rethrown the same way.
		/// </summary>
		public static Object ExecuteScalarWithRetry(this SqlCommand cmd, SqlOptions o)
		{
			// Later logging dereferences o.Log without a null check, so the missing logger is
			// caught here before anything runs.
			if ( o.LogOn && o.Log == null )
				throw new Exception("Logger object is not set");
			// Stays null if NumberOfTries is zero or less, because then the command is never
			// executed.
			Object o1 = null;
			try
			{
				for ( int i = 0; i < o.NumberOfTries; i++ )
				{
					try
					{
						o1 = cmd.ExecuteScalar();
						break;
					}
					catch ( Exception ex )
					{
						// Example with NumberOfTries 3: busy on attempts 0 and 1 sleeps each time,
						// and busy on attempt 2 rethrows to the outer catch.
						if ( DatabaseIsBusy(ex, o) )
						{
							// On the last attempt a busy error is rethrown instead of sleeping again.
							if ( i >= o.NumberOfTries - 1 )
								throw;

							// The first busy attempt sleeps without a warning; warnings start from
							// the second failed attempt.
							if ( i > 0 && o.LogOn )
								o.Log.LogWarningMessage
									(string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...",
									(i + 1), o.WaitBetweenRetriesMs));

							System.Threading.Thread.Sleep(o.WaitBetweenRetriesMs);
						}
						else
							throw;
					}
				}
			}
			catch ( Exception ex )
			{
				// Busy errors from the last attempt and non-busy errors both arrive here, so each
				// failure is logged once before it propagates.
				cmd.HandleException(ex, o);
				throw;
			}
			return o1;
		}
		public static long? ExecuteInsertWithRetry(this SqlCommand cmd, SqlOptions o)
		{
			// Stays null when the non-query returns a negative code, such as a handled duplicate
			// or foreign key.
			long? nID = null;
			// The command text must write the new key into @nID and may use @nErr, since both are
			// added as InputOutput parameters before execution.
			cmd.Parameters.Add(SqlParameterEx.IDParamAsLong()); // to get the ID from INSERT via OUTPUT
			cmd.Parameters.Add(SqlParameterEx.ErrParam());
			if ( cmd.ExecuteNonQueryWithRetry(o) >= 0 )
				nID = cmd.OutputAsLong("@nID");
			return nID;
		}

		/// <summary>
		/// Returns the affected row count, or a negative ENegResult code when the matching Handle
		/// flag is set and the error message names a duplicate or foreign key. If every attempt found
		/// the database busy, the last busy error is logged and rethrown.
		/// </summary>
		public static int ExecuteNonQueryWithRetry(this SqlCommand cmd, SqlOptions o)
		{
			if ( o.LogOn && o.Log == null )
				throw new Exception("Logger object is not set");
			int nResult = (int)ENegResult.Default;
			try
			{
				// The timeout is set once before the loop, so every retry uses the same value.
				if ( o.CommandTimeout != null )
					cmd.CommandTimeout = o.CommandTimeout.Value;
				// Any attempt that finds the connection closed reopens it before executing.
				for ( int i = 0; i < o.NumberOfTries; i++ )
				{
					try
					{
						if ( cmd.Connection.State == System.Data.ConnectionState.Closed )
						{
							// This logs only when LogOn is true, which guarantees Log is set.
							if ( o.LogOn )
								o.Log.LogInformationMessage("Reopening connection");
							cmd.Connection.Open();
						}
						nResult = cmd.ExecuteNonQuery();
						break;
					}
					catch ( SqlException ex )
					{
						if ( DatabaseIsBusy(ex, o) )
						{
							if ( i >= o.NumberOfTries - 1 )
								throw;

							if ( o.LogOn )
							{
								if ( o.NumberOfTries == 1 )
									o.Log.LogWarningMessage("Database is busy.");
								else
									o.Log.LogWarningMessage(
										string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...",
										(i + 1), o.WaitBetweenRetriesMs));
							}

							System.Threading.Thread.Sleep(o.WaitBetweenRetriesMs);
						}
						else
						{
							// Only non-busy SqlExceptions reach these checks; a handled violation
							// breaks out and returns the negative code instead of throwing.
							if ( o.HandleDuplicateKey && IsDuplicateKey(ex) )
							{
								nResult = (int)ENegResult.DuplicateKey;
								break;
							}
							if ( o.HandleForeignKey && IsForeignKey(ex) )
							{
								nResult = (int) ENegResult.ForeignKey;
								break;
							}
							throw;
						}
					}
					catch ( Exception )
					{
						throw;
					}
				}
			}
			catch ( Exception ex )
			{
				cmd.HandleException(ex, o);
				throw;
			}
			return nResult;
		}
		public static SqlDataReader ExecuteReaderWithRetry(this SqlCommand cmd, SqlOptions o)
		{
			if ( o.LogOn && o.Log == null )
				throw new Exception("Logger object is not set");
			// Stays null when no attempt produced a reader, which the check after the loop turns
			// into a generic exception.
			SqlDataReader dr = null;
			try
			{
				for ( int i = 0; i < o.NumberOfTries; i++ )
				{
					try
					{
						if ( cmd.Connection.State == System.Data.ConnectionState.Closed )
						{
							if ( o.LogOn )
								o.Log.LogInformationMessage("Reopening connection in ExecuteReaderWithRetry");
							cmd.Connection.Open();
						}
						dr = cmd.ExecuteReader();
						break;
					}
					catch ( Exception ex )
					{
						if ( DatabaseIsBusy(ex, o) )
						{
							// Outside a transaction the connection is closed after a busy error, so
							// the next attempt reopens it through the Closed check.
							if ( cmd.Transaction == null )
								cmd.Connection.Close();
							if ( i > o.NumberOfTries - 1 )
								throw;

							if ( i > 0 && o.LogOn )
								o.Log.LogWarningMessage(
									string.Format("Database is busy. Attempt {0} failed.  Trying again in {1}ms...",
									(i + 1), o.WaitBetweenRetriesMs));

							System.Threading.Thread.Sleep(o.WaitBetweenRetriesMs);
						}
						else
							throw;
					}
				}
			}
			catch ( Exception ex )
			{
				cmd.HandleException(ex, o);
				throw;
			}
			// Reaching here with no reader means every attempt was busy, so callers get a plain
			// error rather than a null reader.
			if ( dr == null )
				throw new Exception("Unable to access the database. Please try again later.");
			return dr;
		}
		/// <summary>
		/// The first attempt advances the reader with Read. A retry does not call Read again; it
		/// reports HasRows and, if rows exist, calls GetSqlValue(0) to test that the current record
		/// is readable.
		/// </summary>
		public static bool ReadWithRetry(SqlDataReader dr, SqlOptions o)
		{
			if ( o.LogOn && o.Log == null )
				throw new Exception("Logger object is not set");
			bool bResult = false;
			try
			{
				for ( int i = 0; i < o.NumberOfTries; i++ )
				{
					try
					{
						if ( i == 0 )
							bResult = dr.Read();
						else
						{
							bResult = dr.HasRows;
							if ( bResult )
								dr.GetSqlValue(0);  // test read any record (record is not loaded) without record context changed
						}
						break;
					}
					catch ( Exception ex )
					{
						if ( DatabaseIsBusy(ex, o) )
						{
							if ( i >= o.NumberOfTries - 1 )
								throw;

							if ( i > 0 && o.LogOn )
								o.Log.LogWarningMessage(string.Format
									("Database is busy for DataReader. Attempt {0} failed.  Trying again in {1}ms...",
										(i + 1), o.WaitBetweenRetriesMs));
							System.Threading.Thread.Sleep(o.WaitBetweenRetriesMs);
						}
						else
							throw;
					}
				}
			}
			catch ( Exception ex )
			{

				// Unlike the command methods, errors here are logged with the message only,
				// without the command text from HandleException.
				if ( o.LogOn )
				{
					string sMsg = string.Format("Error getting reading data reader. {0}", ex.Message);
					o.Log.LogErrorMessage(sMsg);
				}
				throw;
			}
			return bResult;

		}

		/// <summary>
		/// Reads an output parameter after execution; DBNull becomes null, and any other value must
		/// already be a string for the cast.
		/// </summary>
		public static string OutputAsString(this SqlCommand cmd, string param)
		{
			if ( cmd.Parameters[param].Value == DBNull.Value )
				return null;
			else
				return (string)cmd.Parameters[param].Value;
		}
		public static int? OutputAsInt(this SqlCommand cmd, string param)
		{
			// Convert accepts any convertible numeric type, so a BigInt or SmallInt output still
			// yields an int if it fits.
			if ( cmd.Parameters[param].Value == DBNull.Value )
				return null;
			else
				return Convert.ToInt32(cmd.Parameters[param].Value);
		}
		public static long? OutputAsLong(this SqlCommand cmd, string param)
		{
			if ( cmd.Parameters[param].Value == DBNull.Value )
				return null;
			else
				return Convert.ToInt64(cmd.Parameters[param].Value);
		}
		public static bool? OutputAsBool(this SqlCommand cmd, string param)
		{
			if ( cmd.Parameters[param].Value == DBNull.Value )
				return null;
			else
				return Convert.ToBoolean(cmd.Parameters[param].Value);
		}
		/// <summary>
		/// dDefault lets the caller choose what a DBNull output becomes, for example 0 instead of
		/// null.
		/// </summary>
		public static decimal? OutputAsDecimal(this SqlCommand cmd, string param, decimal? dDefault = null)
		{
			if ( cmd.Parameters[param].Value == DBNull.Value )
				return dDefault;
			else
				return Convert.ToDecimal(cmd.Parameters[param].Value);
		}
	}
	static class SqlParameterEx
	{
		public static SqlParameter IDParamAsInt()
		{
			var p = new SqlParameter("@nID", System.Data.SqlDbType.Int);
			p.Direction = System.Data.ParameterDirection.InputOutput;
			p.Value = DBNull.Value;
			return p;
		}
		public static SqlParameter IDParamAsLong()
		{
			var p = new SqlParameter("@nID", System.Data.SqlDbType.BigInt);
			p.Direction = System.Data.ParameterDirection.InputOutput;
			p.Value = DBNull.Value;
			return p;
		}
		public static SqlParameter ErrParam()
		{
			var p = new SqlParameter("@nErr", System.Data.SqlDbType.Int);
			p.Direction = System.Data.ParameterDirection.InputOutput;
			p.Value = DBNull.Value;
			return p;
		}
		/// <summary>
		/// Builds the three item identifiers as BigInt inputs; any null identifier is sent as
		/// DBNull.
		/// </summary>
		public static SqlParameter[] GetItemParameters(ItemIdentifier iid)
		{
			var pList = new List<SqlParameter> {
				CreateAsBigInt("@ItemID", iid.ForwardItemID,	System.Data.ParameterDirection.Input),
				CreateAsBigInt("@ReturnItemID", iid.ReturnItemID, System.Data.ParameterDirection.Input),
				CreateAsBigInt("@CreditItemID", iid.CreditItemID, System.Data.ParameterDirection.Input)
		 };
			return pList.ToArray();
		}



		public static SqlParameter CreateAsBigInt(string param, long? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.BigInt);
			// IsNullable plus DBNull is the pattern used by every builder below to pass SQL NULL
			// for a null C# value.
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value;
			return p;
		}
		public static SqlParameter CreateAsMoney(string param, decimal? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.Money);
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value;
			return p;
		}
		public static SqlParameter CreateAsSmallInt(string param, int? value)
		{
			try
			{
				// Comparisons with a null int? are false, so null skips the check. For example,
				// 40000 fails and is rethrown as "@p=40000." with the range error inside.
				if ( value > Int16.MaxValue || value < Int16.MinValue )
					throw new Exception("SmallInt value is too big or too small");

				var p = new SqlParameter(param, System.Data.SqlDbType.SmallInt);
				p.IsNullable = true;
				if ( value == null )
					p.Value = DBNull.Value;
				else
					p.Value = value;
				return p;
			}
			catch ( Exception ex )
			{
				// The wrapper puts the parameter name and value in the message, with 0 shown for
				// null.
				throw new Exception(string.Format("{0}={1}.", param, value ?? 0), ex);
			}
		}
		public static SqlParameter CreateAsBit(string param, bool? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.Bit);
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = ((bool)value == true ? 1 : 0);
			return p;
		}
		public static SqlParameter CreateAsTinyInt(string param, int? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			try
			{
				// Null again passes because lifted comparisons with null are false; 256 or -1 is
				// rejected and wrapped with the parameter name.
				if ( value > 255 || value < 0 )
					throw new Exception("TinyInt value must be 0 to 255");
				var p = new SqlParameter(param, System.Data.SqlDbType.TinyInt);
				p.IsNullable = true;
				p.Direction = d;
				if ( value == null )
					p.Value = DBNull.Value;
				else
					p.Value = value;
				return p;
			}
			catch ( Exception ex )
			{
				throw new Exception(string.Format("{0}={1}.", param, value ?? 0), ex);
			}
		}
		public static SqlParameter CreateAsDateTime(string param, DateTime? value)
		{
			try
			{
				if ( value != null )
				{
					// Any non-null date before the year 2000 is rejected before the parameter is
					// built.
					if ( value.Value.Year < 2000 )
						throw new Exception("Date value is too early");
				}

				var p = new SqlParameter(param, System.Data.SqlDbType.DateTime);
				p.IsNullable = true;
				if ( value == null )
					p.Value = DBNull.Value;
				else
					p.Value = value;
				return p;
			}
			catch ( Exception ex )
			{
				throw new Exception(string.Format("{0}={1}.", param, value ?? new DateTime(0)), ex);
			}
		}
		public static SqlParameter CreateAsInt(string param, int? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.Int);
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value;
			return p;
		}
		public static SqlParameter CreateAsVarChar(string param, char? value)
		{
			// Size 1 matches the single character passed.
			var p = new SqlParameter(param, System.Data.SqlDbType.VarChar, 1);
			p.IsNullable = true;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value.ToString();
			return p;
		}
		public static SqlParameter CreateAsVarChar(string param, string value, int maxlen, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.VarChar, maxlen);
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value.Strip().Left(maxlen);
			return p;
		}

		public static SqlParameter CreateAsXml(string param, string value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			var p = new SqlParameter(param, System.Data.SqlDbType.Xml);
			p.IsNullable = true;
			p.Direction = d;
			if ( value == null )
				p.Value = DBNull.Value;
			else
				p.Value = value;
			return p;
		}
		public static SqlParameter CreateAsSmallDateTime(string param, DateTime? value, System.Data.ParameterDirection d = System.Data.ParameterDirection.Input)
		{
			try
			{
				if ( value != null )
				{
					// Same year-2000 lower bound as CreateAsDateTime.
					if ( value.Value.Year < 2000 )
						throw new Exception("Date value is too early");
				}

				var p = new SqlParameter(param, System.Data.SqlDbType.SmallDateTime);
				p.IsNullable = true;
				p.Direction = d;
				if ( value == null )
					p.Value = DBNull.Value;
				else
					p.Value = value;
				return p;
			}
			catch ( Exception ex )
			{
				throw new Exception(string.Format("{0}={1}.", param, value ?? new DateTime(0)), ex);
			}
		}


		public static string ValueAsString(this SqlParameter p)
		{
			// Unlike OutputAsString, these readers cast directly, so the value must already be
			// exactly the target type or the cast throws.
			string s = null;
			if ( p.Value != DBNull.Value )
				s = (string)((p).Value);

			return s;
		}
		public static int? ValueAsInt(this SqlParameter p)
		{
			int? n = null;
			if ( p.Value != DBNull.Value )
				n = (int?)((p).Value);

			return n;
		}
		public static long? ValueAsLong(this SqlParameter p)
		{
			long? n = null;
			if ( p.Value != DBNull.Value )
				n = (long?)((p).Value);

			return n;
		}
		public static bool ValueAsBool(this SqlParameter p)
		{
			// DBNull reads as false rather than null.
			bool b = false;
			if ( p.Value != DBNull.Value )
				b = (bool)(p.Value);

			return b;
		}
	}
}
