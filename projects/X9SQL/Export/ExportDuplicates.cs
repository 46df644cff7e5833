/*
 * Builds an XML report of duplicate items for one file, writes it to disk and logs the outcome to
 * the database. Export queries the item rows. GetItems groups them into one Item element per
 * duplicate, with the rows that follow it nested as OriginalItem children. GetItem turns each row
 * into attributes through GetAttribute and the two date formatters. DBConnection must be set
 * before Export, because both the logger and the query are built from it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Linq;

using MelsaRia.X9SQL.Query;
using MelsaRia.X9SQL.Export;
using MelsaRia.Tools.Sql;
using MelsaRia.Tools;

namespace MelsaRia.X9SQL.Export
{
    class ExportDuplicates
    {
        public string DBConnection { get; set; }

        /// <summary>
        /// A missing value becomes an empty string so the attribute is still written. The format is
        /// 24-hour, so half past two in the afternoon renders as 14:30:00.
        /// </summary>
        private string FormatDateTime(DateTime? dt)
        {
            if (dt.HasValue == false)
            {
                return "";
            }
            return dt.Value.ToString(@"yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Same empty-string rule as FormatDateTime, but the time part is dropped.
        /// </summary>
        private string FormatDateOnly(DateTime? dt)
        {
            if (dt.HasValue == false)
            {
                return "";
            }
            return dt.Value.ToString(@"yyyy-MM-dd");
        }

        /// <summary>
        /// A null value is swapped for an empty string because the XAttribute constructor rejects
        /// null. Any other failure is rethrown with the attribute name in its message so the bad
        /// field can be found.
        /// </summary>
        private XAttribute GetAttribute(string strName, object oValue)
        {
            XAttribute x = null;
            try
            {
                if (oValue == null)
                {
                    x = new XAttribute(strName, "");
                }
                else
                {
                    x = new XAttribute(strName, oValue);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Attibute {0}. {1}", strName, ex.Message));
            }
            return x;
        }

        /// <summary>
        /// Duplicates and originals share one attribute layout. They differ only in element name
        /// and in the extra DuplicateType attribute written for duplicates.
        /// </summary>
        private XElement GetItem(ItemDetail item)
        {
            XElement eItem;
            string strElementType;
            if (item.IsTheDuplicate == true)
            {
               strElementType = @"Item";
            }
            else
            {
               strElementType = @"OriginalItem";
            }
            eItem = new XElement(strElementType);
            
            if (item.IsTheDuplicate == true)
            {
               eItem.Add(new XAttribute("DuplicateType", item.DuplicateType.ToString()));
            }
            eItem.Add(GetAttribute("RoutingNum", item.RoutingNum));
            eItem.Add(GetAttribute("OnUs", item.OnUs));
            eItem.Add(GetAttribute("AuxOnUs", item.AuxOnUs));
            eItem.Add(GetAttribute("SequenceNum", item.SequenceNum));
            eItem.Add(GetAttribute("PayorRoutingNum", item.PayorRoutingNum));
            eItem.Add(GetAttribute("Amount", item.ItemAmount));
            eItem.Add(GetAttribute("ReceivedDate", FormatDateTime(item.RecordedDateTime)));
            eItem.Add(GetAttribute("FileName", item.FileName));
            eItem.Add(GetAttribute("CashLetterID", item.X9CashLetterID));
            eItem.Add(GetAttribute("BundleID", item.X9BundleID));
            eItem.Add(GetAttribute("BusinessDate", FormatDateOnly(item.BusinessDate)));
            return eItem ;
        }

        /// <summary>
        /// Relies on the list order. Each duplicate row opens a group, and the non-duplicate rows
        /// after it, up to the next duplicate, are its originals. For rows D1, O1, O2, D2, O3 the
        /// result is Item D1 holding O1 and O2, then Item D2 holding O3. Non-duplicate rows before
        /// the first duplicate are not written.
        /// </summary>
        private XElement GetItems(List<ItemDetail> items)
        {
            XElement eDuplicates;

            eDuplicates = new XElement("Duplicates");
            eDuplicates.Add(new XAttribute("Type", "Item"));
            for (int iOuter = 0; iOuter < items.Count(); iOuter++)
            {
                if (items[iOuter].IsTheDuplicate == true)
                {
                    XElement eDuplicate;
                     
                    eDuplicate = GetItem(items[iOuter]);

                    // The inner scan stops at the next duplicate, which the outer loop then takes
                    // as the start of its own group.
                    for (int iInner = iOuter + 1; iInner < items.Count(); iInner++)
                    {
                        if (items[iInner].IsTheDuplicate == true)
                        {
                            break;
                        }
                        eDuplicate.Add(GetItem(items[iInner]));
                    }
                    eDuplicates.Add(eDuplicate);
                }
            }
            return eDuplicates;
        }

        /// <summary>
        /// Errors from querying, building or writing are logged through the DBLogger and not
        /// rethrown, so callers see no exception.
        /// </summary>
        public void Export(string strFullPath, int nFileID)
        {


            DBLogger dbl = new DBLogger(this.DBConnection, "Duplicate Report");
            try
            {
                dbl.FileID = nFileID;
                string strFileName;
                strFileName = Path.GetFileName(strFullPath);
                dbl.Subject = "Duplicate Item Report " + strFileName;


                X9Query x9Query = new X9Query(DBConnection);
                QueryOptions options = new QueryOptions();
                options.Top = 100;

                List<ItemDetail> items = x9Query.GetDuplicateItemDetail(options, EByID.FileID, nFileID);
                // With no duplicate rows the method returns before any file is created or any
                // information message is logged.
                if (items.Count == 0)
                {
                    return;
                }


                // Created after the query, so whatever it measures does not include the database
                // read.
                Benchmark benchmark = new Benchmark();
                XElement eDuplicates = GetItems(items);

                XmlWriter writer = XmlWriter.Create(strFullPath);

                eDuplicates.WriteTo(writer);

                writer.Close();

                dbl.Benchmark = benchmark.Duration;
                dbl.LogInformationMessage("Created duplicate item report");
            }
            catch (Exception ex)
            {
                dbl.LogErrorMessage(ex);
            }
        }
    }

}
