/*
 * Common addendum detail shape: each subclass fixes X9RecordType, and the queries fill the shared
 * routing, date, sequence and indicator fields.
 */
using MelsaRia.Tools;
using System;
namespace MelsaRia.X9SQL.Query
{
	public abstract class BaseAddendumDetail
	{
		public abstract int X9RecordType { get; }
		public int ID { get; set; }
		public string RoutingNum { get; set; }
		public DateTime? BusinessDate { get; set; }
		internal string BusinessDateString { get; set; }
		public string SequenceNum { get; set; }
		public char? TruncatorIndicator { get; set; }
		public char? ConversionIndicator { get; set; }
	}
}
