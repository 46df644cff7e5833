/*
 * Maps the 80-byte check detail record (type 25) to the _X937_25_Item table and adds columns
 * derived from its MICR data. Parse runs the base fixed-width parse, then splits the On-Us field
 * into up to six trimmed pieces. Save always calls PreSave before the base save, which fills the
 * two option parameters and the numeric-only and account/check number columns. It also sets the
 * credit flag by testing the routing number and On-Us against the configured credit item criteria.
 * The fixed field widths add up to 80 bytes, the size of the buffer that Default builds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MelsaRia.X9SQL;
using MelsaRia.X9SQL.Import;
using MelsaRia.X9SQL.Utils;

using MelsaRia.Tools.Extensions;
using MelsaRia.Tools.Sql;
using System.IO;

namespace MelsaRia.X9SQL.ICL
{
    public class X937Record25 : BaseRecord
    {
        public X937Record25()
            : base()
        {
            m_strRecType = "25";
            m_strTableName = "_X937_25_Item";
            m_strIDName = "ItemID";

            // The accessors below read this array by position, so any insert or reorder must be
            // matched in them, in the OnUsField indices used by Parse and in Default's buffer.
            // Entries given false instead of a width have no byte width; the widths of the others
            // add up to 80 bytes (2+15+1+8+1+20+10+15+1+1+1+1+2+1+1).
            m_arFields = new X9SQLField[]{
                new X9SQLField(false, "N", true, "@BundleID", SqlDbType.Int), 
                new X9SQLField(2, "N", true, "Record Type", SqlDbType.VarChar), 
                new X9SQLField(15, "NBSM", false, "@AuxOnUs", SqlDbType.VarChar), 
                new X9SQLField(1, "ANS", false, "@EPC", SqlDbType.VarChar), 
                new X9SQLField(8, "N", true, "@RoutingNum", SqlDbType.VarChar), 
                new X9SQLField(1, "NBSM", false, "@CheckDigit", SqlDbType.VarChar),
                new X9SQLField(20, "NBSMOS", false, "@OnUs", SqlDbType.VarChar),
                new X9SQLField(10, "N", true, "@ItemAmt", SqlDbType.Money),
                new X9SQLField(15, "NB", true, "@SequenceNum", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@DocTypeIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@ReturnAcceptIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "N", false, "@MICRValidIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "A", true, "@BOFDIndicator", SqlDbType.VarChar),
                new X9SQLField(2, "N", true, "@RecAddendumCount", SqlDbType.TinyInt),
                new X9SQLField(1, "N", false, "@CorrectionIndicator", SqlDbType.VarChar),
                new X9SQLField(1, "AN", false, "@ArchiveTypeIndicator", SqlDbType.VarChar),
                new X9SQLField(false, "N", true, "@OnUsField1", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@OnUsField2", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@OnUsField3", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@OnUsField4", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@OnUsField5", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@OnUsField6", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@IngestedAsDuplicate", SqlDbType.Bit), 
                new X9SQLField(false, "N", true, "@IsMicrDuplicate", SqlDbType.Bit), 
                new X9SQLField(false, "N", true, "@IsImageDuplicate", SqlDbType.Bit), 
                new X9SQLField(false, "N", true, "@IXRoutingNum", SqlDbType.BigInt), 
                new X9SQLField(false, "N", true, "@IXOnUs", SqlDbType.BigInt), 
                new X9SQLField(false, "N", true, "@IXAuxOnUs", SqlDbType.BigInt), 
                new X9SQLField(false, "N", true, "@AccountNum", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@CheckNum", SqlDbType.VarChar), 
                new X9SQLField(false, "N", true, "@IXAccountNum", SqlDbType.BigInt), 
                new X9SQLField(false, "N", true, "@IXCheckNum", SqlDbType.BigInt),
                new X9SQLField(false, "N", true, "@IsCreditItem", SqlDbType.Bit), 
            };

            // Only these two duplicate flags are marked IsOut; @IsImageDuplicate at index 24 is
            // not, and has no field accessor.
            IsMicrDuplicate.IsOut = true;
            IngestedAsDuplicate.IsOut = true;

            // Two extra bit parameters kept outside m_arFields; PreSave fills them from
            // LoadOptions before every save.
            m_arMiscParams = new X9SQLField[]{
               new X9SQLField(false, "PARAM", true, "@CheckForDuplicateItems", SqlDbType.Bit),
               new X9SQLField(false, "PARAM", true, "@IgnoreAuxIfNull", SqlDbType.Bit),
           };
        }

        public bool IsImageDuplicate { get; set; }

        #region property accessors

        public X9SQLField BundleID
        {
            get { return m_arFields[0]; }
        }
        public X9SQLField RecordType
        {
            get { return m_arFields[1]; }
        }
        public X9SQLField AuxilliaryOnUs
        {
            get { return m_arFields[2]; }
        }
        public X9SQLField ExternalProcessingCode
        {
            get { return m_arFields[3]; }
        }
        public X9SQLField PayorBankRoutingNumber
        {
            get { return m_arFields[4]; }
        }
        public X9SQLField PayorBankRoutingNumberCheckDigit
        {
            get { return m_arFields[5]; }
        }
        public X9SQLField OnUs
        {
            get { return m_arFields[6]; }
        }
        public X9SQLField ItemAmount
        {
            get { return m_arFields[7]; }
        }
        public X9SQLField ECEInstitutionItemSequenceNumber
        {
            get { return m_arFields[8]; }
        }
        public X9SQLField DocumentationTypeIndicator
        {
            get { return m_arFields[9]; }
        }
        public X9SQLField ReturnAcceptanceIndicator
        {
            get { return m_arFields[10]; }
        }
        public X9SQLField MICRValidIndicator
        {
            get { return m_arFields[11]; }
        }
        public X9SQLField BOFDIndicator
        {
            get { return m_arFields[12]; }
        }
        public X9SQLField CheckDetailRecordAddendumCount
        {
            get { return m_arFields[13]; }
        }
        public X9SQLField CorrectionIndicator
        {
            get { return m_arFields[14]; }
        }
        public X9SQLField ArchiveTypeIndicator
        {
            get { return m_arFields[15]; }
        }
        public X9SQLField OnUsField1
        {
            get { return m_arFields[16]; }
        }
        public X9SQLField OnUsField2
        {
            get { return m_arFields[17]; }
        }
        public X9SQLField OnUsField3
        {
            get { return m_arFields[18]; }
        }
        public X9SQLField OnUsField4
        {
            get { return m_arFields[19]; }
        }
        public X9SQLField OnUsField5
        {
            get { return m_arFields[20]; }
        }
        public X9SQLField OnUsField6
        {
            get { return m_arFields[21]; }
        }
        public X9SQLField IngestedAsDuplicate
        {
            get { return m_arFields[22]; }
        }
        public X9SQLField IsMicrDuplicate
        {
            get { return m_arFields[23]; }
        }
        /// <summary>
        /// From here on the accessors are not in array order: IXOnUs is index 26 and IXAuxOnUs is
        /// 27, and AccountNum and CheckNum (28, 29) come after IsCreditItem (32).
        /// </summary>
        public X9SQLField IXRoutingNum
        {
            get { return m_arFields[25]; }
        }
        public X9SQLField IXAuxOnUs
        {
            get { return m_arFields[27]; }
        }
        public X9SQLField IXOnUs
        {
            get { return m_arFields[26]; }
        }
        public X9SQLField IXAccountNum
        {
            get { return m_arFields[30]; }
        }
        public X9SQLField IXCheckNum
        {
            get { return m_arFields[31]; }
        }

        public X9SQLField IsCreditItem
        {
            get { return m_arFields[32]; }
        }

        public X9SQLField AccountNum
        {
            get { return m_arFields[28]; }
        }
        public X9SQLField CheckNum
        {
            get { return m_arFields[29]; }
        }
        #endregion

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record25;
            }
        }

        public override void Parse(byte[] buf, int length, Encoding enc)
        {
            base.Parse(buf, length, enc);

            // The base parse must run first so that OnUs.Data holds the raw 20-byte field that
            // gets split here.
            String[] arPieces = ParseOnUs(this.OnUs.Data);

            // Pieces map in order to OnUsField1 through OnUsField6 (indices 16 to 21); a seventh
            // or later piece is dropped, and with fewer pieces the remaining fields keep their
            // earlier values.
            for (Int32 i = 0; i < arPieces.Length; i++)
            {
                String piece = arPieces[i].Trim();

                switch (i)
                {
                    case 0:
                        this.m_arFields[16].Data = piece;
                        break;
                    case 1:
                        this.m_arFields[17].Data = piece;
                        break;
                    case 2:
                        this.m_arFields[18].Data = piece;
                        break;
                    case 3:
                        this.m_arFields[19].Data = piece;
                        break;
                    case 4:
                        this.m_arFields[20].Data = piece;
                        break;
                    case 5:
                        this.m_arFields[21].Data = piece;
                        break;
                }
            }
        }

        /// <summary>
        /// Every field index is reported valid.
        /// </summary>
        public override bool Valid(Int32 idx)
        {
            return true;
        }

        #region database access methods

        internal override void PreSave()
        {
            // The bit parameters are passed as the strings "1" and "0" rather than as booleans.
            String doDuplicateItemCheck = "0";
            if (LoadOptions.CheckForDuplicateItems)
                doDuplicateItemCheck = "1";
            String doOnUsAuxOnUsMatchIfAuxOnUsIsNull = "0";
            if (LoadOptions.IfAuxIsNullUseRTandOnUsOnly)
                doOnUsAuxOnUsMatchIfAuxOnUsIsNull = "1";
            this.m_arMiscParams[0].Data = doDuplicateItemCheck;
            this.m_arMiscParams[1].Data = doOnUsAuxOnUsMatchIfAuxOnUsIsNull;

            // The IX columns are BigInt, so only digits are kept; On-Us and account number are cut
            // to 18 digits, since 18 nines (999,999,999,999,999,999) still fit below the Int64
            // maximum while a full 20-digit On-Us might not.
            IXRoutingNum.Data = PayorBankRoutingNumber.Data.RemoveNonNumerics();
            IXOnUs.Data = OnUs.Data.RemoveNonNumerics().Left(18);
            IXAuxOnUs.Data = AuxilliaryOnUs.Data.RemoveNonNumerics();

            try
            {
                String accnt, checknum;
                // If the split throws, the error is swallowed and AccountNum and CheckNum keep
                // whatever Data they had before, which the IX lines below then use.
                BaseRecord.GetAccountAndCheckNum(OnUs.Data, AuxilliaryOnUs.Data, out accnt, out checknum);
                AccountNum.Data = accnt;
                CheckNum.Data = checknum;
            }
            catch (Exception)
            {
            }

            IXAccountNum.Data = AccountNum.Data.RemoveNonNumerics().Left(18);
            IXCheckNum.Data = CheckNum.Data.RemoveNonNumerics();

            // Reset to "0" on each call so a record saved again is not left flagged from a
            // previous match.
            IsCreditItem.Data = "0";
            if (IsCreditItemMatch(PayorBankRoutingNumber.Data, OnUs.Data))
                IsCreditItem.Data = "1";
        }

        public override bool Save()
        {
            return Save(null, null);
        }

        /// <summary>
        /// PreSave must come before the base save; without it the derived columns and the two
        /// option parameters would go out empty or stale.
        /// </summary>
        public override bool Save(SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            PreSave();
            return base.Save(sqlConn, sqlTrans);
        }
        #endregion

        public override int FieldCount
        {
            get { return base.m_arFields.Length; }
        }

        /// <summary>
        /// Hides the base Default and builds a blank type-25 record: "25" in the first two bytes
        /// and spaces in the other 78, parsed as ASCII.
        /// </summary>
        public static new BaseRecord Default
        {
            get
            {
                BaseRecord brecDefault = new X937Record25();
                Byte[] arBytes = new Byte[80];
                String strData = "25";
                arBytes[0] = Convert.ToByte(strData[0]);
                arBytes[1] = Convert.ToByte(strData[1]);

                //if you add a field, you'll need to bump this start index:
                for (Int32 idx = 2; idx < 80; idx++)
                    arBytes[idx] = Convert.ToByte(' ');

                brecDefault.Parse(arBytes, arBytes.Length, new ASCIIEncoding());
                brecDefault.IsGenerated = true;
                // A generated record starts invalid whatever its content.
                brecDefault.IsValid = false;	// by definition

                return brecDefault;
            }
        }

        public override bool PopulateFromDB(SqlDataReader rdr, Int32 nOffsetIndex, FileStream fs, String strDBConn)
        {
            return base.PopulateFromDB(rdr, nOffsetIndex, fs, strDBConn);
        }
     
        /// <summary>
        /// Walks GlobalSettings.CreditItemCriteria and stops at the first criterion that matches; a
        /// criterion with both values set needs both to match. For example, a criterion with only
        /// RoutingNum "123456789" matches an item whose trimmed routing number starts with
        /// "12345678", whatever its On-Us.
        /// </summary>
        private bool IsCreditItemMatch(string rt, string onus)
        {
            bool isOnMatch=false;

            try 
            {
                foreach (CreditItemMatch cdi in GlobalSettings.CreditItemCriteria) 
                {
                    bool haveOn = !String.IsNullOrWhiteSpace(cdi.OnUs);
                    bool haveRt = !String.IsNullOrWhiteSpace(cdi.RoutingNum);

                    // A criterion with neither value set would match every item, so it is skipped.
                    if (!haveOn && !haveRt)  
                        continue;

                    // Both sides are cut to 8 characters, so a ninth (check digit) character in
                    // the criterion is ignored; On-Us must match exactly after trimming the item's
                    // side only.
                    var rtTrimmed = rt.Trim().Left(8);
                    var onusTrimmed = onus.Trim();

                    // Reset to true for each criterion and then narrowed, so a partial match from
                    // an earlier criterion never carries over.
                    isOnMatch = true;
                    if (haveOn)
                        isOnMatch = isOnMatch && (cdi.OnUs==onusTrimmed);
                    if (haveRt)
                        isOnMatch = isOnMatch && (cdi.RoutingNum.Left(8) == rtTrimmed);       
                   
                    if (isOnMatch)
                        break;
                }    
            }
            catch(Exception ex)
            {
                // A failure here is logged, not rethrown; the item is then saved as not a credit
                // unless a match was already found.
                var l = new DBLogger(m_strConn);
                l.LogErrorMessage(ex, "Error determining if the item is a credit");
            }
            return isOnMatch;
        }

    } // X937Record25
}
