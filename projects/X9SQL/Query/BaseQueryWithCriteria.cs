using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MelsaRia.X9SQL.Query
{
	/// <summary>
	/// The field tag of queries that take no criteria.
	/// </summary>
	[Serializable]
	public enum EmptyFieldTag
	{
		None,
	}

	/// <summary>
	/// What the criteria queries share: criterion values go into the SQL as numbered placeholders
	/// {w0}, {w1} ... and become the data context's query parameters after the caller's own.
	/// </summary>
	static class QueryBase
	{
		public static string WherePlaceholder(int n)
		{
			return "{w" + n + "}";
		}

		/// <summary>
		/// Numbers the where placeholders after the caller's arguments and joins both lists.
		/// </summary>
		public static string ResolveWhereArgs(string sql, object[] args, List<object> whereArgs, out object[] allArgs)
		{
			int nFirst = args == null ? 0 : args.Length;
			for (int i = whereArgs.Count - 1; i >= 0; i--)
				sql = sql.Replace(WherePlaceholder(i), "{" + (nFirst + i) + "}");
			allArgs = (args ?? new object[0]).Concat(whereArgs).ToArray();
			return sql;
		}
	}

	/// <summary>
	/// One condition on a field: equal to a value (or matching its leading or trailing part, by
	/// CompareMethod), in a list of values, or within a range (either end may be left out); an
	/// ordered criterion also sorts the results.
	/// </summary>
	[Serializable]
	public abstract class BaseCriteria<F>
	{
		public F FieldTag { get; set; }
		public string EqualValue { get; set; }
		public List<string> EqualValueList { get; set; }
		public string LowValue { get; set; }
		public string HighValue { get; set; }
		public bool IsRange { get; set; }
		public EFieldOrder Order { get; set; }
		public EFieldCompareMethod CompareMethod { get; set; }

		protected BaseCriteria() { }
		protected BaseCriteria(F tag, string strEqualValue, EFieldOrder order)
		{
			FieldTag = tag;
			EqualValue = strEqualValue;
			Order = order;
		}
		protected BaseCriteria(F tag, List<string> EqualValueList, EFieldOrder order)
		{
			FieldTag = tag;
			this.EqualValueList = EqualValueList;
			Order = order;
		}
		protected BaseCriteria(F tag, string lowvalue, string highvalue, EFieldOrder order)
		{
			FieldTag = tag;
			EqualValue = "";
			LowValue = lowvalue;
			HighValue = highvalue;
			IsRange = true;
			Order = order;
		}
		protected BaseCriteria(BaseCriteria<F> c)
		{
			FieldTag = c.FieldTag;
			EqualValue = c.EqualValue;
			EqualValueList = c.EqualValueList == null ? null : new List<string>(c.EqualValueList);
			LowValue = c.LowValue;
			HighValue = c.HighValue;
			IsRange = c.IsRange;
			Order = c.Order;
			CompareMethod = c.CompareMethod;
		}

		public abstract bool OkToOrderBy { get; }
		protected abstract string DBField { get; }
		/// <summary>
		/// The name the results are sorted by; the column itself unless the select renames it.
		/// </summary>
		internal virtual string OrderByField { get { return DBField; } }
		internal abstract bool FieldTagIsEqual(F tag);
		internal abstract EFieldDataType FieldDataType { get; }

		/// <summary>
		/// The value as the field's type, for the query parameter.
		/// </summary>
		internal object ToValue(string s)
		{
			switch (FieldDataType)
			{
				case EFieldDataType.Number:
					return decimal.Parse(s.Trim(), CultureInfo.InvariantCulture);
				case EFieldDataType.Date:
					return DateTime.Parse(s, CultureInfo.InvariantCulture);
				case EFieldDataType.Bool:
					return s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
				default:
					return s;
			}
		}

		/// <summary>
		/// The condition's SQL; its values are added to args and named by their placeholders.
		/// </summary>
		internal string GetCondition(List<object> args)
		{
			Func<object, string> param = v => { args.Add(v); return QueryBase.WherePlaceholder(args.Count - 1); };
			Func<string, string> arg = s => param(ToValue(s));
			if (EqualValueList != null)
			{
				if (EqualValueList.Count == 0)
					return "1 = 0";
				return string.Format("{0} IN ({1})", DBField, string.Join(", ", EqualValueList.Select(arg).ToArray()));
			}
			if (IsRange)
			{
				if (LowValue != null && HighValue != null)
					return string.Format("{0} BETWEEN {1} AND {2}", DBField, arg(LowValue), arg(HighValue));
				if (LowValue != null)
					return string.Format("{0} >= {1}", DBField, arg(LowValue));
				if (HighValue != null)
					return string.Format("{0} <= {1}", DBField, arg(HighValue));
				return "1 = 1";
			}
			if (EqualValue == null)
				return string.Format("{0} IS NULL", DBField);
			// a LIKE pattern stays text whatever the field's type
			if (CompareMethod == EFieldCompareMethod.Left)
				return string.Format("{0} LIKE {1}", DBField, param(EqualValue + "%"));
			if (CompareMethod == EFieldCompareMethod.Right)
				return string.Format("{0} LIKE {1}", DBField, param("%" + EqualValue));
			return string.Format("{0} = {1}", DBField, arg(EqualValue));
		}
	}

	/// <summary>
	/// A query built from a select list, a FROM clause and a list of criteria, read into T by the
	/// data context (columns to members by name).
	/// </summary>
	abstract class BaseQueryWithCriteria<T, F> : BaseQuery<T>
	{
		List<object> m_WhereArgs = new List<object>();

		protected abstract string GetSelectFields(object parms);
		/// <summary>
		/// Queries that write their own SQL have no criteria FROM clause.
		/// </summary>
		protected virtual string GetFromClause(List<BaseCriteria<F>> criteria, object parms)
		{
			throw new NotSupportedException("Criteria queries are not supported by this query.");
		}
		protected virtual void Validate(List<BaseCriteria<F>> criteria)
		{
		}

		/// <summary>
		/// SELECT DISTINCT, with the page's TOP unless all rows are asked for.
		/// </summary>
		protected string GetSelectClause(object parms)
		{
			if (QueryOptions == null)
				QueryOptions = new QueryOptions();
			if (QueryOptions.ProcTop < QueryOptions.MaxTop)
				return string.Format("SELECT DISTINCT TOP ({0}) {1}", QueryOptions.ProcTop, GetSelectFields(parms));
			return "SELECT DISTINCT " + GetSelectFields(parms);
		}

		protected string GetWhereClause(List<BaseCriteria<F>> criteria)
		{
			if (criteria == null || criteria.Count == 0)
				return "";
			return "WHERE " + string.Join(" AND ", criteria.Select(c => c.GetCondition(m_WhereArgs)).ToArray());
		}

		protected string GetOrderByClause(List<BaseCriteria<F>> criteria)
		{
			var ordered = criteria.Where(c => c.Order != EFieldOrder.NoOrder && c.OkToOrderBy)
				.Select(c => c.OrderByField + (c.Order == EFieldOrder.Descending ? " DESC" : " ASC")).ToArray();
			if (ordered.Length == 0)
				return "";
			return "ORDER BY " + string.Join(", ", ordered);
		}

		protected List<T> GetData(string strConnection, List<BaseCriteria<F>> criteria, string strRoot, bool bDistinct)
		{
			Validate(criteria);
			DBConnection = strConnection;
			StringBuilder sql = new StringBuilder(GetSelectClause(null));
			sql.Append("\n");
			sql.Append(GetFromClause(criteria, null));
			sql.Append("\n");
			sql.Append(GetWhereClause(criteria));
			sql.Append("\n");
			sql.Append(GetOrderByClause(criteria));
			return ExecuteQuery(sql.ToString(), strRoot);
		}

		protected List<T> ExecuteQuery(string sql, string strRoot, params object[] args)
		{
			return ExecuteQuery(null, null, sql, strRoot, args);
		}

		protected List<T> ExecuteQuery(SqlConnection sqlConn, SqlTransaction sqlTrans, string sql, string strRoot, params object[] args)
		{
			return ExecuteQuery(sqlConn, sqlTrans, sql, strRoot, new CopyResultsDelegate(CopyResults), args);
		}

		/// <summary>
		/// Runs the query on the given connection and transaction, or on its own connection to
		/// DBConnection, and copies the rows through copy.
		/// </summary>
		protected List<T> ExecuteQuery(SqlConnection sqlConn, SqlTransaction sqlTrans, string sql, string strRoot, CopyResultsDelegate copy, params object[] args)
		{
			object[] allArgs;
			sql = QueryBase.ResolveWhereArgs(sql, args, m_WhereArgs, out allArgs);
			m_WhereArgs.Clear();
			TraceSQL(strRoot, sql);
			X9SQLDataContext dc;
			if (sqlConn != null)
			{
				dc = new X9SQLDataContext(sqlConn);
				dc.CommandTimeout = (QueryOptions ?? new QueryOptions()).CommandTimeout;
				dc.Transaction = sqlTrans;
			}
			else
				dc = GetDataContext(DBConnection);
			try
			{
				return copy(dc.ExecuteQuery<T>(sql, allArgs));
			}
			finally
			{
				if (sqlConn == null)
					dc.Dispose();
			}
		}
	}
}
