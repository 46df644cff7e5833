/*
 * Return addendum D detail, reporting X9.37 record type 35.
 */
using MelsaRia.X9SQL.Query;

namespace MelsaRia.X9SQL.Query
{
   public class ReturnAddendumDDetail : BaseAddendumDetail
   {
      public override int X9RecordType{get{   return 35;}}

      public ReturnAddendumDDetail(){}
   }
}
