/*
 * Endorsement Addendum C detail that reports X9 record type 28.
 */
namespace MelsaRia.X9SQL.Query
{
	public class AddendumCDetail : BaseAddendumDetail
	{
		public override int X9RecordType
		{
			get { return 28; }
		}
	}
}
