/*
 * Represents return addendum A records (X9.37 record type 32) and reads them for one return item
 * through LINQ to SQL, newest addendum first. The query maps columns into detail objects, then
 * parses each business date string, leaving BusinessDate null when parsing fails.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;

using MelsaRia.X9SQL.ICL;
using MelsaRia.X9SQL.Maintain;

namespace MelsaRia.X9SQL.Query
{
	public class ReturnAddendumADetail:BaseAddendumDetail{
      public override int X9RecordType{get{	return 32;}}

    	public ReturnAddendumADetail(){}
	}
   internal class ReturnAddendumADetailQuery:BaseQuery<ReturnAddendumADetail>{
      protected override bool IsGrouped{
         get{ return false;}
      }
      public List<ReturnAddendumADetail> GetReturnAddendumADetail(string strConnection, int? nReturnItemID){
         X9SQLDataContext c=GetDataContext(strConnection);
         var q = from d in c._X937_32_ReturnAddendumAs
               where (d.ReturnItemID == nReturnItemID)
               orderby d.RetAddendAID descending
               select new ReturnAddendumADetail{
                  // ID receives the return item's id, not the addendum's, so every row in one
                  // result shares it.
                  ID = d.ReturnItemID,
                  BusinessDateString = d.BOFDBusinessDate,
                  ConversionIndicator = d.BOFDConversionIndicator,
                  RoutingNum = d.BOFDRoutingNum,
                  SequenceNum = d.BOFDSequenceNum,
                  TruncatorIndicator = d.TruncationIndicator
               };
         TraceSQL("ReturnAddendumADetail",q.ToString());
         List<ReturnAddendumADetail> list=CopyResults(q);
         foreach(ReturnAddendumADetail d in list){
            try{
               d.BusinessDate=X9SQLField.ToDateTime(d.BusinessDateString);
            }
            catch{
               d.BusinessDate=null;
            }
         }
         // The context is disposed only after the results are copied and their dates parsed.
         c.Dispose();
         return list;
      }

    }
}
