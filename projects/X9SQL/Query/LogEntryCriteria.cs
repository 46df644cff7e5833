/*
 * A filter and sort criterion on a log entry field, built as an equality value, a value list or a
 * low/high range. The field enum's name is used directly as the database column, so the enum names
 * must match the log table's columns. LogType compares as a number, LogDateTime as a date, and
 * every other field as a string.
 */
using System;
using System.Collections.Generic;

namespace MelsaRia.X9SQL.Query
{
	[Serializable]
	public class LogEntryCriteria : BaseCriteria<ELogEntryField>
	{
		public LogEntryCriteria() : base() { }
		public LogEntryCriteria(ELogEntryField tag, string strEqualValue, EFieldOrder order)
			: base(tag, strEqualValue, order) { }
		public LogEntryCriteria(ELogEntryField tag, List<string> EqualValueList, EFieldOrder order)
			: base(tag, EqualValueList, order) { }
		public LogEntryCriteria(ELogEntryField tag, string lowvalue, string highvalue, EFieldOrder order)
			: base(tag, lowvalue, highvalue, order) { }
		public override bool OkToOrderBy { get { return true; } }
		protected override string DBField { get { return FieldTag.ToString(); } }
		internal override bool FieldTagIsEqual(ELogEntryField tag) { return FieldTag == tag; }
		internal override EFieldDataType FieldDataType
		{
			get
			{
				switch (FieldTag)
				{
					case ELogEntryField.LogType: return EFieldDataType.Number;
					case ELogEntryField.LogDateTime: return EFieldDataType.Date;
					default: return EFieldDataType.String;
				}
			}
		}
	}
}
