/*
 * Loads every file recorded for a cash letter date and formats the results for display. Setting
 * CashLetterDate (the constructor does this too) runs the query, so the list always follows the
 * last date set. The three string properties walk the same list in the same order, so line n of
 * FileListing and line n of IsProcessingListing describe the same file. An empty list gives empty
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Text;

using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Query;


using GaltaVia;

public class ExportImagesItem
{
    private DateTime _cashLetterDate;
    private List<FileDetail> _fileDetailList = new List<FileDetail>();

    public ExportImagesItem(DateTime CLDate)
    {
        CashLetterDate = CLDate;
    }
    public DateTime CashLetterDate
    {
        get { return _cashLetterDate; }
        set
        {
            _cashLetterDate = value;

            X9Query query = Globals.NewX9Query();
            QueryOptions options = new QueryOptions();
            options.QueryRows = EQueryRows.All;

            // All rows are requested, so the list holds every file for the date; the getter
            // returns this same list instance, not a copy.
            _fileDetailList = query.GetFiles(options, _cashLetterDate, true);
        }
    }

    public List<FileDetail> FileDetailList
    {
        get { return _fileDetailList; }
    }

    public string FileIDList
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            foreach (FileDetail fd in _fileDetailList)
            {
                // The separator is written before every value except the first; for example, files
                // 4 and 7 give "4,7".
                if (sb.Length == 0)
                    sb.AppendFormat("{0}", fd.FileID);
                else
                    sb.AppendFormat("{1}{0}", fd.FileID, ",");
            }
            return sb.ToString();
        }
    }
    public string FileListing
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            foreach (FileDetail fd in _fileDetailList)
            {
                if (sb.Length == 0)
                    sb.AppendFormat("{0}", fd.FileName);
                else
                    sb.AppendFormat("{1}{0}", fd.FileName, "<br />");
            }
            return sb.ToString();
        }
    }
    public string IsProcessingListing
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            foreach (FileDetail fd in _fileDetailList)
            {
                if (sb.Length > 0)
                    sb.Append("<br />");
                // A null IsProcessing counts as "OK"; only an explicit true shows "Processing".
                sb.AppendFormat("{0}", fd.IsProcessing.HasValue && fd.IsProcessing.Value ? "Processing" : "OK");
            }
            return sb.ToString();
        }
    }
}
