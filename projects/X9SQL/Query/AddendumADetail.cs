/*
 * Item-level Addendum A detail that reports X9 record type 26.
 */
namespace MelsaRia.X9SQL.Query
{
	public class AddendumADetail : BaseAddendumDetail
	{
		public override int X9RecordType
		{
			get { return 26; }
		}
	}
}
