/*
 * One database log row with the log type as ELogType and nullable log and file IDs.
 */
using System;
using MelsaRia.Tools.Sql;

namespace MelsaRia.X9SQL.Query
{
	public class LogEntry
	{
		public long? LogID { get; set; }
		public int? FileID { get; set; }
		public ELogType LogType { get; set; }
		public DateTime LogDateTime { get; set; }
		public string Subject { get; set; }
		public string Message { get; set; }
		public string TechyInfo { get; set; }
		public string UserName { get; set; }
		public string Computer { get; set; }
	}
}
