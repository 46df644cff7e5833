/*
 * Holds one return-exception row read from a CSV line, checks it, and turns it into a SQL UPDATE
 * on matching items. ParseCSV fills the properties from the eight fields, and Validate then
 * enforces the key and field rules. GetUpdateSQL matches items by whichever of the ECE key and the
 * payor key is complete, and by both when both are complete. Parse and validation errors name the
 * field that was being handled when the failure happened.
 */
using MelsaRia.Tools.Extensions;
using MelsaRia.X9SQL.ICL;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MelsaRia.X9SQL.Update
{
    //
    // All spreadsheet values will be enclosed with ".
    //   " will be removed when the row is parsed.
    //
    //   < routing number of ECE institution>,<ECE Business Date>,<ECE Sequence>,<Payor Business Date>,<Payor Sequence>,<Return Status>,<Return Reason>,<Return Routing Number>
    //
    //   One of the sets of keys (ECE or Payor) must be complete.
    //
    //   if the ECE and Payor keys are set then updates all item where the keys match


    public class ReturnException
    {
        /// <summary>
        /// Column positions in the CSV row. Count is both the required field count (8) and the
        /// field reported when a failure happens before any field is reached.
        /// </summary>
        private enum EField
        {
            ECEInstitionRoutingNum,
            ECEBusinessDate,
            ECESequenceNum,
            PayorBusinessDate,
            PayorSequenceNum,
            Status,
            ReturnReason,
            ReturnRoutingNum,
            Count
        };
        /// <summary>
        /// Parsed from the Status column by an integer cast: 0 is UpdateOnly, 1 is MarkForReview
        /// and 2 is MarkForReturn.
        /// </summary>
        public enum EStatus
        {
            UpdateOnly,
            MarkForReview,
            MarkForReturn
        };

        public String ECEInstitutionRoutingNum { get; set; }
        public DateTime? ECEBusinessDate { get; set; }
        public String ECESequenceNum { get; set; }
        public DateTime? PayorBusinessDate { get; set; }
        public String PayorSequenceNum { get; set; }
        public EStatus Status { get; set; }
        private String m_ReturnReason;
        /// <summary>
        /// Null, empty and whitespace-only values are all stored and read back as null, so a value
        /// such as "  " reads back as null.
        /// </summary>
        public String ReturnReason
        {
            get
            {
                if ((m_ReturnReason == null) || (m_ReturnReason.Trim() == ""))
                    return null;
                return m_ReturnReason;
            }
            set
            {
                if ((value == null) || (value.Trim() == ""))
                    m_ReturnReason = null;
                else
                    m_ReturnReason = value;
            }
        }
        public String ReturnRoutingNum { get; set; }

        public bool IsComment(String str)
        {
            return str.StartsWith("--");
        }

        /// <summary>
        /// Removes every double quote, splits on commas and trims each piece, so a value cannot
        /// itself contain a comma, and a line with 7 or 9 pieces is rejected. eField is set before
        /// each assignment so the wrapping error names the failing field, for example
        /// ECEBusinessDate. Status is cast from the integer without a range check, so a value such
        /// as 5 is kept and GetUpdateSQL then writes no ItemStatus for it.
        /// </summary>
        public void ParseCSV(String str)
        {
            EField eField = EField.Count;
            try
            {
                if (IsComment(str))
                    throw new Exception("Cannot parse a comment");
                var rgStr = str.Replace("\"","").Split(",".ToCharArray());
                for (int i = 0; i < rgStr.Length; i++)
                    rgStr[i] = rgStr[i].Trim();
                if (rgStr.Length != (int)EField.Count)
                    throw new Exception(String.Format("CSV line does not have the correct number of fields. CSV has {0} and expected {1}.", rgStr.Length, (int)EField.Count));
                eField = EField.ECEInstitionRoutingNum; ECEInstitutionRoutingNum = rgStr[(int)eField];
                eField = EField.ECEBusinessDate; ECEBusinessDate = X9SQLField.ToDateTime(rgStr[(int)eField], true);
                eField = EField.ECESequenceNum; ECESequenceNum = rgStr[(int)eField];
                eField = EField.PayorBusinessDate; PayorBusinessDate = X9SQLField.ToDateTime(rgStr[(int)eField], true);
                eField = EField.PayorSequenceNum; PayorSequenceNum = rgStr[(int)eField];
                eField = EField.ReturnRoutingNum; ReturnRoutingNum = rgStr[(int)eField];
                eField = EField.Status; Status = (EStatus)rgStr[(int)eField].ToInteger();
                eField = EField.ReturnReason; ReturnReason = rgStr[(int)eField];
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Unable to parse row. {0} - {1}.", eField, e.Message));
            }
        }

        /// <summary>
        /// The ECE key needs all three of the institution routing number, business date and
        /// sequence number, while the payor key needs only its date and sequence number.
        /// </summary>
        public bool HaveECEKey()
        {
            return (!String.IsNullOrEmpty(ECEInstitutionRoutingNum)) && (ECEBusinessDate != null) && (!String.IsNullOrEmpty(ECESequenceNum));
        }
        public bool HavePayorKey()
        {
            return (PayorBusinessDate != null) && (!String.IsNullOrEmpty(PayorSequenceNum));
        }

        /// <summary>
        /// Empty routing numbers pass ValidateRoutingNumber, while non-empty ones must be 9 numeric
        /// characters. At least one complete key is required. An UpdateOnly row must also set a
        /// reason or a routing number; with neither set, its UPDATE would only write nulls.
        /// </summary>
        public void Validate()
        {
            EField eField = EField.Count;
            try
            {
                eField = EField.ECEInstitionRoutingNum; X9Update.ValidateRoutingNumber(ECEInstitutionRoutingNum);
                eField = EField.ReturnRoutingNum; X9Update.ValidateRoutingNumber(ReturnRoutingNum);
                eField = EField.ReturnReason;
                if ((!String.IsNullOrEmpty(ReturnReason)) && (ReturnReason.Length != 1))
                    throw new Exception("Field must be empty or have a length of 1");

                if ((!HaveECEKey()) && (!HavePayorKey()))
                    throw new Exception("ECE and Payor Key information is incomplete");
                if ((Status == EStatus.UpdateOnly) && (String.IsNullOrEmpty(ReturnReason)) && (String.IsNullOrEmpty(ReturnRoutingNum)))
                    throw new Exception("Status, return reason or return routing number must be set");
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("Field in row is invalid. {0} - {1}.", eField, e.Message));
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a SQL string literal; for example O'B
        /// becomes O''B.
        /// </summary>
        private static String SqlEscape(String str)
        {
            return str.Replace("'", "''");
        }

        /// <summary>
        /// The SET list always writes MarkedForReturnReason and ManualReturnRoutingNum, using null
        /// when they are unset, and writes ItemStatus only for MarkForReturn or MarkForReview. For
        /// example, MarkForReview with reason A and no routing number gives the WaitingReview
        /// status value, MarkedForReturnReason = 'A' and ManualReturnRoutingNum = null.
        /// </summary>
        public string GetUpdateSQL()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sbItem = new StringBuilder();
            if (Status == EStatus.MarkForReturn)
                sbItem.AppendFormat("ItemStatus = {0}", (int)EItemStatus.MarkedForReturned);
            else if (Status == EStatus.MarkForReview)
                sbItem.AppendFormat("ItemStatus = {0}", (int)EItemStatus.WaitingReview);
            if (sbItem.Length > 0)
                sbItem.Append(", ");
            if (ReturnReason == null)
                sbItem.Append("MarkedForReturnReason = null");
            else
                sbItem.AppendFormat("MarkedForReturnReason = '{0}'", SqlEscape(ReturnReason));
            // sbItem already holds the reason assignment at this point, so this check always adds
            // the separator.
            if (sbItem.Length > 0)
                sbItem.Append(", ");
            if (ReturnRoutingNum == null)
                sbItem.AppendFormat("ManualReturnRoutingNum = null");
            else
                sbItem.AppendFormat("ManualReturnRoutingNum = '{0}'", SqlEscape(ReturnRoutingNum));

            sb.AppendFormat("UPDATE _X937_25_Item SET {0}", sbItem);
            sb.Append("\nFROM _X937_25_Item AS I");
            sb.Append("\n\tINNER JOIN _X937_20_Bundle AS B ON B.BundleID = I.BundleID");
            // FindPayor picks, for each item, the highest AddendCID among its internal addendum C
            // records, and Payor joins back to that record for its endorsing date and sequence
            // number. Items without such a record get NULLs and cannot match a payor key.
            sb.Append("\n\tLEFT OUTER JOIN (SELECT MAX(AddendCID) AS AddendCID, ItemID FROM _X937_28_AddendumC WHERE IsInternal=1 GROUP BY ItemId) AS FindPayor ON FindPayor.ItemID = I.ItemID");
            sb.Append("\n\tLEFT OUTER JOIN (SELECT AddendCID, EndorsingSeqNum, EndorsingRoutingNum, EndorsingBankDt  FROM _X937_28_AddendumC) AS Payor ON Payor.AddendCID = FindPayor.AddendCID");
            // Conditions come from each complete key and are joined with AND when both keys are
            // complete; Validate requires that at least one key is complete.
            sb.Append("\nWHERE ");
            if (HaveECEKey())
            {
                sb.AppendFormat("B.BusinessDt = '{0}'", ECEBusinessDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                sb.AppendFormat("AND B.SequenceNum = '{0}'", SqlEscape(ECESequenceNum));
                sb.AppendFormat("AND B.InstRoutingNum = '{0}'", SqlEscape(ECEInstitutionRoutingNum));
            }
            if (HaveECEKey() && HavePayorKey())
                sb.Append(" AND ");
            if (HavePayorKey())
            {
                sb.AppendFormat("Payor.EndorsingBankDt = '{0}'", PayorBusinessDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                sb.AppendFormat("AND Payor.EndorsingSeqNum = '{0}'", SqlEscape(PayorSequenceNum));
            }
            // Only items whose status is currently Presented or WaitingReview are updated; items
            // in any other status are left unchanged.
            sb.AppendFormat(" AND (I.ItemStatus = {0} OR I.ItemStatus = {1})", (int)EItemStatus.Presented, (int)EItemStatus.WaitingReview);
            return sb.ToString();
        }
    }
}
