/*
 * Reads _DBLog rows that match the given criteria. It supplies the select list and the FROM clause
 * to the criteria-based query base, whose GetData builds and runs the SQL. No criteria are
 * rejected, because Validate does nothing.
 */
using System.Collections.Generic;
using System.Text;

namespace MelsaRia.X9SQL.Query
{
	class LogEntryQuery : BaseQueryWithCriteria<LogEntry, ELogEntryField>
	{
		//******************************************************************************
		public List<LogEntry> GetLogEntries(string strConnection, QueryOptions o, List<LogEntryCriteria> criteria)
		{
			// The criteria are copied into a list of the base type because a
			// List<LogEntryCriteria> cannot be passed where a List<BaseCriteria<ELogEntryField>>
			// is expected.
			List<BaseCriteria<ELogEntryField>> criteriaBase = new List<BaseCriteria<ELogEntryField>>();
			foreach (LogEntryCriteria c in criteria)
				criteriaBase.Add(c);
			return GetData(strConnection, criteriaBase, "LogEntries", false);
		}

		protected override string GetSelectFields(object parms)
		{
			StringBuilder sb = new StringBuilder();
			m_SQL.AppendWithComma("LogID", ref sb);
			m_SQL.AppendWithComma("CAST(LogType AS int) AS LogType", ref sb);
			m_SQL.AppendWithComma("LogDateTime", ref sb);
			m_SQL.AppendWithComma("Subject", ref sb);
			m_SQL.AppendWithComma("Message", ref sb);
			m_SQL.AppendWithComma("TechyInfo", ref sb);
			m_SQL.AppendWithComma("UserName", ref sb);
			// The last column uses no comma, so the list ends cleanly before the FROM clause.
			m_SQL.AppendWithNoComma("Computer", ref sb);
			return sb.ToString();
		}

		protected override bool IsGrouped
		{
			get { return false; }
		}
		protected override string GetFromClause(List<BaseCriteria<ELogEntryField>> criteria, object parms)
		{
			return "FROM _DBLog";
		}
		protected override void Validate(List<BaseCriteria<ELogEntryField>> criteria)
		{
		}
		//******************************************************************************
	}
}
