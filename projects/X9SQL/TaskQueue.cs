/*
 * Sends and receives XML task messages through two stored procedures, and checks or turns on the
 * database's Service Broker. Each call opens its own connection, so a send and a later receive
 * share no transaction. TaskReceive returns null when no message is waiting, and GetTaskType also
 * accepts null, so a receive result can be passed straight to it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Linq;

namespace MelsaRia.X9SQL
{
	/// <summary>
	/// The database's task queue: a task is an XML element whose TaskType attribute names the job.
	/// _TaskSend queues it; _TaskReceive takes the oldest one off (its @MessageXML output, NULL when
	/// the queue is empty).
	/// </summary>
	public class TaskQueue
	{
		public static string GetTaskType(XElement task)
		{
			if (task == null)
				return null;
			// The explicit string conversion yields null when the attribute is missing.
			return (string)task.Attribute("TaskType");
		}

		public static void TaskSend(string strConnection, XElement task)
		{
			using (SqlConnection conn = new SqlConnection(strConnection))
			using (SqlCommand cmd = new SqlCommand("_TaskSend", conn))
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.Parameters.Add(new SqlParameter("@MessageXML", SqlDbType.Xml) { Value = task.ToString() });
				conn.Open();
				cmd.ExecuteNonQuery();
			}
		}

		public static XElement TaskReceive(string strConnection)
		{
			using (SqlConnection conn = new SqlConnection(strConnection))
			using (SqlCommand cmd = new SqlCommand("_TaskReceive", conn))
			{
				cmd.CommandType = CommandType.StoredProcedure;
				// Size -1 lets the output parameter carry XML of any length.
				SqlParameter p = cmd.Parameters.Add(new SqlParameter("@MessageXML", SqlDbType.Xml) { Direction = ParameterDirection.Output, Size = -1 });
				conn.Open();
				cmd.ExecuteNonQuery();
				object o = p.Value;
				if (o == null || o == DBNull.Value)
					return null;
				return XElement.Parse(o.ToString());
			}
		}

		public static bool IsServiceBrokerEnabled(string strConnection)
		{
			using (SqlConnection conn = new SqlConnection(strConnection))
			using (SqlCommand cmd = new SqlCommand("SELECT dbo._fnIsServiceBrokerEnabled()", conn))
			{
				conn.Open();
				object o = cmd.ExecuteScalar();
				// A NULL or missing result counts as not enabled.
				return o != null && o != DBNull.Value && Convert.ToBoolean(o);
			}
		}

		public static void EnableServiceBroker(string strConnection)
		{
			string strDatabase = new SqlConnectionStringBuilder(strConnection).InitialCatalog;
			// Doubling "]" keeps the name inside the brackets. ROLLBACK IMMEDIATE rolls back other
			// connections' open transactions so that the ALTER can go ahead.
			using (SqlConnection conn = new SqlConnection(strConnection))
			using (SqlCommand cmd = new SqlCommand(string.Format("ALTER DATABASE [{0}] SET ENABLE_BROKER WITH ROLLBACK IMMEDIATE", strDatabase.Replace("]", "]]")), conn))
			{
				conn.Open();
				cmd.ExecuteNonQuery();
			}
		}
	}
}
