/*
 * Base for the query classes. It opens a LINQ to SQL data context with the configured command
 * timeout, traces SQL under a "Query"-prefixed name, and copies results into a list or a single
 * record. QueryOptions is created on first use by GetDataContext or CopyResults, so callers may
 * leave it null. Grouped subclasses must override both count methods, because CopyResults compares
 * them for every row and throws when they differ.
 */
using System;
using System.Data.Linq;
using System.Collections.Generic;
using MelsaRia.X9SQL.Utils;

namespace MelsaRia.X9SQL.Query
{
	abstract class BaseQuery<T>
	{
		public delegate List<T> CopyResultsDelegate(IEnumerable<T> fromlist);
		public QueryOptions QueryOptions { get; set; }
		public string DBConnection { get; set; }
		protected abstract bool IsGrouped { get; }
		protected virtual int? GetNumItems(T row)
		{
			if (IsGrouped)
				throw new Exception("Must override GetNumItems.");
			return null;
		}
		protected virtual int? GetNumDistinctItems(T row)
		{
			if (IsGrouped)
				throw new Exception("Must override GetNumDistinctItems.");
			return null;
		}
		protected List<T> CopyResults(IEnumerable<T> fromlist)
		{
			List<T> results = new List<T>();
			if (QueryOptions == null)
				QueryOptions = new QueryOptions();
			int i = 0;
			// Every source row is enumerated, and i is the row's 1-based position. ProcStart 3
			// keeps rows 3 onward, and ProcStart 1 or less keeps all of them.
			foreach (T row in fromlist)
			{
				if (IsGrouped)
				{
					int? numDistinctItems = GetNumDistinctItems(row);
					int? numItems = GetNumItems(row);
					if (numDistinctItems != numItems)
					{
						throw new Exception("Too many data rows were returned.");
					}
				}
				i++;
				// Only process the rows required for the requested page of results.
				if (i >= QueryOptions.ProcStart)
					results.Add(row);
			}
			return results;
		}
		protected T CopyFirstResult(IEnumerable<T> fromlist)
		{
			// An empty source returns default(T), which is null for the reference types used here.
			T firstRecord = default(T);
			foreach (T row in fromlist)
			{
				firstRecord = row;
				break;
			}
			return firstRecord;
		}
		protected void TraceSQL(string strRoot, string strSQL)
		{
			DBHelper.TraceSQL(DBConnection, "Query" + strRoot, strSQL);
		}
		protected X9SQLDataContext GetDataContext(string strConnection)
		{
			if (QueryOptions == null)
				QueryOptions = new QueryOptions();
			X9SQLDataContext dc = new X9SQLDataContext(strConnection);
			dc.CommandTimeout = QueryOptions.CommandTimeout;
			return dc;
		}
		protected SQLHelper m_SQL = new SQLHelper();
	}
}
