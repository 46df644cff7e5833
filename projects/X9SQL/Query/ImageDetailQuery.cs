/*
 * Looks up image file details for either a forward item or a return item. Any item ID other than
 * -1 and 0 selects the item image view row with record type 25, matching the _X937_25 item table.
 * If the item ID is -1 or 0, the return item ID is used with record type 31, joined to the file
 * table. Only the first matching row is returned, or null when none match, and the context is
 * disposed afterwards.
 */
using System.Linq;
using MelsaRia.Tools;

namespace MelsaRia.X9SQL.Query
{
    class ImageDetailQuery : BaseQuery<ImageDetail>
    {
        protected override bool IsGrouped
        {
            get { return false; }
        }
        //******************************************************************************
        public ImageDetail GetImageDetail(string strConnection, int nItemID, int nReturnItemID)
        {
            X9SQLDataContext db = GetDataContext(strConnection);
            IQueryable<ImageDetail> query;
            // Example: nItemID 0 with nReturnItemID 42 takes the record type 31 branch.
            if (nItemID != -1 && nItemID != 0)
            {
                query =
                    db._vw_X937_ItemImages.Where(i => i.ID == nItemID && i.RecordType == "25").
                    Select(i => new ImageDetail
                    {
                        FileName = i.FileName,
                        FileURL = i.FileURL,
                        FrontImageDataIndex = i.FrontImageDataIndex,
                        FrontImageDataLength = i.FrontImageDataLength,
                        RearImageDataIndex = i.RearImageDataIndex,
                        RearImageDataLength = i.RearImageDataLength
                    });
            }
            else
            {
                query =
                    from i in db._vw_X937_ItemImages
                    join files in db._X937_01_Files on i.FileID equals files.FileID
                    where i.ID == nReturnItemID && i.RecordType == "31"
                    select new ImageDetail
                    {
                        FileName = i.FileName,
                        FileURL = i.FileURL,
                        FrontImageDataIndex = i.FrontImageDataIndex,
                        FrontImageDataLength = i.FrontImageDataLength,
                        RearImageDataIndex = i.RearImageDataIndex,
                        RearImageDataLength = i.RearImageDataLength
                    };
            }
            TraceSQL("ImageDetail", query.ToString());
            ImageDetail results = CopyFirstResult(query);
            db.Dispose();
            return results;
        }
        //******************************************************************************
    }
}
