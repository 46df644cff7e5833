/*
 * Maps the fixed-width X9.37 return item record (31), its addenda (32 to 35) and the account total
 * (40) and non-hit total (41) records to and from rows of SQL tables. Each constructor sets the
 * two-character record type code, the target table name and an ordered array of X9SQLField
 * descriptors. The typed properties read fixed slots of that array, and the inherited BaseRecord
 * members do the generic parsing, loading and saving. Record 31 splits its On-Us field on parse,
 * and before a save it fills extra match parameters from string properties that callers set
 * beforehand. Record 34 is variable length, so it walks field offsets itself, stores the file
 * position of its variable part, and then reads that part back and writes it out again. Records 32
 * and 35 rewrite their endorsement or business date into YYYYMMDD form before saving.
 */
namespace MelsaRia.X9SQL.ICL
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text;
    using MelsaRia.Tools;
    using MelsaRia.Tools.Extensions;
    using MelsaRia.Tools.Sql;
    using MelsaRia.X9SQL.Export;
    using MelsaRia.X9SQL.Utils;

    /// <summary>
    /// Return item record. Besides the 80-byte layout, it carries derived columns (the split On-Us
    /// parts, the resolved account and check numbers, the vendor match data) and a second array of
    /// stored-procedure parameters used for matching.
    /// </summary>
    public class X937Record31 : BaseRecord
    {
        public X937Record31()
        {
            this.m_strRecType = "31";
            // The table that saved rows go to. The parameter labels in the arrays below are what
            // the save binds, so a renamed column must be renamed in the label too.
            this.m_strTableName = "_X937_31_ReturnItem";
            this.m_strIDName = "";
            // The order of this array is binding, because every property and every Parse and
            // PreSave step below uses a fixed index into it. The fields with a numeric width add
            // up to 2+8+1+20+10+1+2+1+8+15+1+1+1+9 = 80 bytes, which matches the 80-byte buffer
            // built by Default.
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@BundleID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(8, "N", true, "@RoutingNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "NBSM", false, "@CheckDigit", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(20, "NBSMOS", false, "@OnUs", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(10, "N", true, "@ItemAmt", System.Data.SqlDbType.Money), 
                        new X9SQLField(1, "AN", true, "@ReturnReason", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(2, "N", true, "@AddendumCount", System.Data.SqlDbType.TinyInt), 
                        new X9SQLField(1, "AN", false, "@DocTypeIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(8, "N", false, "@ForwardBundleDate", System.Data.SqlDbType.SmallDateTime), 
                        new X9SQLField(15, "NB", false, "@SequenceNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "ANS", false, "@EPC", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "N", false, "@NotifyIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "AN", false, "@ArchiveTypeIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(9, "B", true, "@Reserved", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField1", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField2", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField3", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField4", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField5", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@OnUsField6", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@ImageFileID", System.Data.SqlDbType.Int), 
                        new X9SQLField(false, "N", true, "@AccountNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@CheckNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@ItemStatus", System.Data.SqlDbType.TinyInt), 
                        new X9SQLField(false, "N", true, "@IngestedItemStatus", System.Data.SqlDbType.TinyInt), 
                        new X9SQLField(false, "N", true, "@VendorIdentifier", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@VendorMatchType", System.Data.SqlDbType.TinyInt)
                    };
            // Parameters outside the record layout, filled only by PreSave. Slot 0 is the match
            // switch, 1 to 3 are numeric index keys, 4 to 9 are the values copied from the string
            // properties for records 35 and 32, and 10 to 11 are the image hash and its numeric
            // key.
            this.m_arMiscParams =
                new X9SQLField[]
                    {
                        new X9SQLField
                            (false, "PARAM", true, "@MatchWithItems", System.Data.SqlDbType.Bit), 
                        new X9SQLField
                            (false, "PARAM", true, "@IXRoutingNum31", System.Data.SqlDbType.BigInt), 
                        new X9SQLField
                            (false, "PARAM", true, "@IXAccountNum31", System.Data.SqlDbType.BigInt), 
                        new X9SQLField
                            (false, "PARAM", true, "@IXCheckNum31", System.Data.SqlDbType.BigInt), 
                        new X9SQLField
                            (false, "PARAM", false, "@BankDate35", System.Data.SqlDbType.SmallDateTime), 
                        new X9SQLField
                            (15, "PARAM", false, "@SequenceNum35", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (9, "PARAM", false, "@RoutingNum35", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (false, "PARAM", false, "@BankDate32", System.Data.SqlDbType.SmallDateTime), 
                        new X9SQLField
                            (15, "PARAM", false, "@SequenceNum32", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (9, "PARAM", false, "@RoutingNum32", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (false, "PARAM", true, "@ImageDataHash52", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (false, "PARAM", true, "@IXImageDataHash52", System.Data.SqlDbType.BigInt)
                    };
            // Starts as an empty string, so PreSave passes "" and not null to
            // GetAccountAndCheckNum when no caller sets it.
            this.AuxilliaryOnUs = "";
        }

        public string AccountNum32 { get; set; }

        /// <summary>
        /// This property and the five after it are plain strings that are copied into
        /// m_arMiscParams[4..9] only when LoadOptions.ProcessVendors is set, so they must be
        /// assigned before Save.
        /// </summary>
        public string BankDate35 { get; set; }

        public string SequenceNum35 { get; set; }

        public string RoutingNum35 { get; set; }

        public string BankDate32 { get; set; }

        public string SequenceNum32 { get; set; }

        public string RoutingNum32 { get; set; }

        /// <summary>
        /// Copied as is into parameter 10. A digits-only, 18-character form of it goes into
        /// parameter 11, and an empty or null value becomes "0".
        /// </summary>
        public string ImageDataHash52 { get; set; }

        /// <summary>
        /// The second input, after the On-Us field, to the account and check number resolution in
        /// PreSave.
        /// </summary>
        public string AuxilliaryOnUs { get; set; }

        /// <summary>
        /// Slot 0 holds the parent bundle key and is not among the 80 bytes of the record. The
        /// accessors below follow the constructor's order, so inserting a field into the array
        /// shifts every index after it.
        /// </summary>
        public X9SQLField BundleID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        /// <summary>
        /// Slot 21, which sits among the derived columns and not next to BundleID.
        /// </summary>
        public X9SQLField ImageFileID
        {
            get
            {
                return this.m_arFields[21];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField PayorBankRoutingNumber
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        public X9SQLField PayorBankRoutingNumberCheckDigit
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        /// <summary>
        /// The raw 20-character On-Us field as read from the file. Parse splits it into OnUsField1
        /// to OnUsField6, and PreSave resolves the account and check numbers from it.
        /// </summary>
        public X9SQLField OnUs
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField ItemAmount
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField ReturnReason
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField ReturnRecordAddendumCount
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public X9SQLField ReturnDocumentationType
        {
            get
            {
                return this.m_arFields[8];
            }
        }

        public X9SQLField ForwardBundleDate
        {
            get
            {
                return this.m_arFields[9];
            }
        }

        public X9SQLField ECEInstitutionItemSequenceNumber
        {
            get
            {
                return this.m_arFields[10];
            }
        }

        public X9SQLField ExternalProcessingCode
        {
            get
            {
                return this.m_arFields[11];
            }
        }

        public X9SQLField ReturnNotificationIndicator
        {
            get
            {
                return this.m_arFields[12];
            }
        }

        public X9SQLField ReturnArchiveTypeIndicator
        {
            get
            {
                return this.m_arFields[13];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[14];
            }
        }

        /// <summary>
        /// OnUsField1 to OnUsField6 (slots 15 to 20) hold nothing from the file directly. They are
        /// filled only by Parse from the parts of OnUs.
        /// </summary>
        public X9SQLField OnUsField1
        {
            get
            {
                return this.m_arFields[15];
            }
        }

        public X9SQLField OnUsField2
        {
            get
            {
                return this.m_arFields[16];
            }
        }

        public X9SQLField OnUsField3
        {
            get
            {
                return this.m_arFields[17];
            }
        }

        public X9SQLField OnUsField4
        {
            get
            {
                return this.m_arFields[18];
            }
        }

        public X9SQLField OnUsField5
        {
            get
            {
                return this.m_arFields[19];
            }
        }

        public X9SQLField OnUsField6
        {
            get
            {
                return this.m_arFields[20];
            }
        }

        /// <summary>
        /// Identifies the concrete record kind as an enum value, separate from the "31" text code
        /// set in the constructor.
        /// </summary>
        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record31;
            }
        }

        /// <summary>
        /// Lets the base parser cut the fixed-width fields first, so that OnUs.Data is set before
        /// it is split here.
        /// </summary>
        public override void Parse(byte[] buf, int length, Encoding enc)
        {
            base.Parse(buf, length, enc);
            // ParseOnUs returns the On-Us parts in order, and part i lands in slot 15+i.
            var arOnUs = this.ParseOnUs(this.OnUs.Data);
            for (var i = 0; i < arOnUs.Length; i++)
            {
                // Trims each part, so a part padded with spaces is stored without the padding.
                var strVal = arOnUs[i].Trim();
                // Parts beyond the sixth fall through the switch and are dropped. If there are
                // fewer than six parts, the remaining OnUsField slots keep whatever Data they
                // already had.
                switch (i)
                {
                    case 0:
                        this.m_arFields[15].Data = strVal;
                        break;
                    case 1:
                        this.m_arFields[16].Data = strVal;
                        break;
                    case 2:
                        this.m_arFields[17].Data = strVal;
                        break;
                    case 3:
                        this.m_arFields[18].Data = strVal;
                        break;
                    case 4:
                        this.m_arFields[19].Data = strVal;
                        break;
                    case 5:
                        this.m_arFields[20].Data = strVal;
                        break;
                }
            }
        }

        /// <summary>
        /// Derives the values that the save binds but that are not cut from the file. It must run
        /// after Parse and after the caller sets the string properties, and Save calls it just
        /// before base.Save.
        /// </summary>
        internal override void PreSave()
        {
            // Any failure in the resolution is swallowed, so AccountNum and CheckNum then keep
            // their earlier Data and the save goes on.
            try
            {
                string strResolvedAcctNum, strResolvedCheckNum;
                // Resolves the account and check numbers from the On-Us text together with
                // AuxilliaryOnUs and writes them into slots 22 and 23.
                GetAccountAndCheckNum(this.OnUs.Data, this.AuxilliaryOnUs, out strResolvedAcctNum, out strResolvedCheckNum);

                this.AccountNum.Data = strResolvedAcctNum;
                this.CheckNum.Data = strResolvedCheckNum;
            }
            catch (Exception)
            {
            }

            // Vendor matching is off ("0") unless ProcessVendors is set. In both cases the flag is
            // written last into parameter 0.
            var strMatch = "0";
            if (LoadOptions.ProcessVendors)
            {
                strMatch = "1";
                // Moves the addendum values set by the caller into parameters 4 to 9. A property
                // that was never set is stored as null.
                this.m_arMiscParams[4].Data = this.BankDate35;
                this.m_arMiscParams[5].Data = this.SequenceNum35;
                this.m_arMiscParams[6].Data = this.RoutingNum35;
                this.m_arMiscParams[7].Data = this.BankDate32;
                this.m_arMiscParams[8].Data = this.SequenceNum32;
                this.m_arMiscParams[9].Data = this.RoutingNum32;
                // The IX parameters are BigInt keys, so non-digits are removed from the source
                // text first.
                this.m_arMiscParams[1].Data = RemoveNonNumericsForData(this.PayorBankRoutingNumber.Data);
                // The account key is cut to 18 digits. Any 18-digit number, up to
                // 999,999,999,999,999,999, fits below the BigInt limit of about 9.22 × 10^18,
                // while some 19-digit numbers would not.
                this.m_arMiscParams[2].Data = RemoveNonNumericsForData(this.AccountNum.Data).Left(18);
                // The check number key is not truncated the way the account key is.
                this.m_arMiscParams[3].Data = RemoveNonNumericsForData(this.CheckNum.Data);
                // Parameter 10 gets the hash text unchanged, and parameter 11 gets only its
                // numeric key.
                this.m_arMiscParams[10].Data = this.ImageDataHash52;
                // Stays "0" when there is no hash, so the BigInt parameter still gets a number.
                var strImageHash = "0";
                if (!string.IsNullOrEmpty(this.ImageDataHash52))
                {
                    // Keeps only the digits and then the first 18 of them. For example, "a1b2c3"
                    // becomes "123".
                    strImageHash = this.ImageDataHash52.RemoveNonNumerics().Left(18);
                }

                this.m_arMiscParams[11].Data = strImageHash;
            }

            this.m_arMiscParams[0].Data = strMatch;
        }

        /// <summary>
        /// Routes the no-argument save through the overload below with a null connection and a null
        /// transaction, so PreSave also runs on this path.
        /// </summary>
        public override bool Save()
        {
            return this.Save(null, null);
        }

        public override bool Save(SqlConnection sqlConn, SqlTransaction sqlTrans)
        {
            // PreSave has to come first: base.Save binds m_arFields and m_arMiscParams, and the
            // derived values only exist after PreSave fills them.
            this.PreSave();
            return base.Save(sqlConn, sqlTrans);
        }

        /// <summary>
        /// Reports every field index as valid, for any index passed in.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }

        /// <summary>
        /// Must equal the length of m_arFields (28 entries, slots 0 to 27), because field loops
        /// stop at FieldCount.
        /// </summary>
        public override int FieldCount
        {
            get
            {
                return 28;
            }
        }

        /// <summary>
        /// Slot 22, written by PreSave from the On-Us resolution and then stripped and truncated
        /// into the account key.
        /// </summary>
        public X9SQLField AccountNum
        {
            get
            {
                return this.m_arFields[22];
            }
        }

        public X9SQLField CheckNum
        {
            get
            {
                return this.m_arFields[23];
            }
        }

        /// <summary>
        /// Slot 27. It sits after VendorIdentifier (slot 26), although it is declared before it
        /// here.
        /// </summary>
        public X9SQLField VendorMatchType
        {
            get
            {
                return this.m_arFields[27];
            }
        }

        public X9SQLField VendorIdentifier
        {
            get
            {
                return this.m_arFields[26];
            }
        }

        /// <summary>
        /// Builds a blank record 31 by parsing an 80-byte buffer. Each call returns a new instance.
        /// </summary>
        public static BaseRecord Default
        {
            get
            {
                BaseRecord rec = new X937Record31();
                // Bytes 0 and 1 are ASCII '3' and '1', the record type, and bytes 2 to 79 are
                // ASCII spaces, so each fixed field parses as blanks.
                byte[] buff = new byte[80];
                buff[0] = 0x33;
                buff[1] = 0x31;
                for (int x = 2; x < 80; x++)
                {
                    buff[x] = 0x20;
                }

                // Parsed with ASCII, which also splits the blank On-Us field into OnUsField1 to
                // OnUsField6.
                rec.Parse(buff, buff.Length, new ASCIIEncoding());
                // Marked as generated and not valid, so it can be told apart from a record read
                // from a file.
                rec.IsGenerated = true;
                rec.IsValid = false;
                return rec;
            }
        }
    }

    /// <summary>
    /// Return Addendum A record. Slot 0 links it to the parent return item row.
    /// </summary>
    public class X937Record32 : BaseRecord
    {
        public X937Record32()
        {
            this.m_strRecType = "32";
            this.m_strTableName = "_X937_32_ReturnAddendumA";
            this.m_strIDName = "";
            // The fields with a numeric width add up to 2+1+9+8+15+18+5+15+1+1+1+1+3 = 80 bytes.
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@ReturnItemID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "N", true, "@RetAddendARecordNum", System.Data.SqlDbType.TinyInt), 
                        new X9SQLField(9, "N", false, "@BOFDRoutingNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(8, "NS", false, "@BOFDBusinessDate", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(15, "NS", false, "@BOFDSequenceNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(18, "ANS", false, "@BOFDDepAccountNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(5, "ANS", false, "@BOFDDepBranch", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(15, "ANS", false, "@PayeeName", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "A", false, "@TruncationIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "AN", false, "@BOFDConversionIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "N", false, "@BOFDCorrectionIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "ANS", false, "@UserField", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(3, "B", true, "@Reserved", System.Data.SqlDbType.VarChar)
                    };
            // Gives the BOFD sequence number field an alternate type code of "NB" alongside its
            // declared "NS". The base class decides how the alternate code is used.
            this.m_arFields[5].Type_Errata = "NB";
        }

        public X9SQLField ReturnItemID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField ReturnAddendumARecordNumber
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        public X9SQLField BOFDRoutingNumber
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField BOFDBusinessDate
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField BOFDItemSequenceNumber
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField BOFDDepositAccountNumber
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField BOFDDepositBranch
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public X9SQLField PayeeName
        {
            get
            {
                return this.m_arFields[8];
            }
        }

        public X9SQLField TruncationIndicator
        {
            get
            {
                return this.m_arFields[9];
            }
        }

        public X9SQLField BOFDConversionIndicator
        {
            get
            {
                return this.m_arFields[10];
            }
        }

        public X9SQLField BOFDCorrectionIndicator
        {
            get
            {
                return this.m_arFields[11];
            }
        }

        public X9SQLField UserField
        {
            get
            {
                return this.m_arFields[12];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[13];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record32;
            }
        }

        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get
            {
                return 14;
            }
        }

        /// <summary>
        /// Rewrites the BOFD business date in place into YYYYMMDD form. The field is a VarChar, so
        /// the result is stored as text.
        /// </summary>
        public void FixDates()
        {
            this.BOFDBusinessDate.Data = this.ForceYYYYMMDD(this.BOFDBusinessDate.Data, true, false);
        }

        /// <summary>
        /// Unlike record 31, a failure here is not swallowed. It is rethrown with a record-specific
        /// message and the original exception as the inner exception.
        /// </summary>
        internal override void PreSave()
        {
            try
            {
                this.FixDates();
            }
            catch (Exception e)
            {
                throw new Exception("Error in record32 presave.", e);
            }
        }

        /// <summary>
        /// Runs PreSave and then hands off to the two-argument Save with no connection and no
        /// transaction.
        /// </summary>
        public override bool Save()
        {
            this.PreSave();
            return this.Save(null, null);
        }
    }

    /// <summary>
    /// Return Addendum B record. The fields with a numeric width add up to 2+18+15+15+8+22 = 80
    /// bytes.
    /// </summary>
    public class X937Record33 : BaseRecord
    {
        public X937Record33()
        {
            this.m_strRecType = "33";
            this.m_strTableName = "_X937_33_ReturnAddendumB";
            this.m_strIDName = "";
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@ReturnItemID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(18, "A", false, "@PayorBankName", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(15, "NBSM", false, "@AuxOnUs", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(15, "NB", false, "@PayorSequenceNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(8, "N", false, "@PayorBusinessDate", System.Data.SqlDbType.SmallDateTime), 
                        new X9SQLField(22, "ANS", false, "@PayorAccountName", System.Data.SqlDbType.VarChar)
                    };
        }

        public X9SQLField ReturnItemID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField PayorBankName
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        /// <summary>
        /// Slot 3, the 15-character auxiliary On-Us text of this addendum. This is a field, not the
        /// string property of the same name on record 31.
        /// </summary>
        public X9SQLField AuxilliaryOnUs
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField PayorBankItemSequenceNumber
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField PayorBankBusinessDate
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField PayorAccountName
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record33;
            }
        }

        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get
            {
                return 7;
            }
        }
    }

    /// <summary>
    /// Return Addendum C record. Its length changes with the image archive sequence number, so it
    /// replaces the base parse, load and write with versions that handle the variable part.
    /// </summary>
    public class X937Record34 : BaseRecord
    {
        /// <summary>
        /// Raw bytes of the variable-length image archive sequence number, set only by
        /// PopulateFromDB and null until then.
        /// </summary>
        private byte[] m_arImageArcSeqNumBuf;
        /// <summary>
        /// String form of the same bytes, which is what Write puts back into the output.
        /// </summary>
        private string m_strImageArcSeqNum;

        public X937Record34()
        {
            this.m_strRecType = "34";
            this.m_strTableName = "_X937_34_ReturnAddendumC";
            this.m_strIDName = "";
            // The fixed parts take 2+1+15+4 bytes before the variable data and 15+4+5 bytes after
            // it, 46 bytes in all. Slot 2 receives the total record length, slot 6 the file
            // position of the variable data, and slot 7 its hash.
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@ReturnItemID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(false, "N", true, "@Length", System.Data.SqlDbType.Int), 
                        new X9SQLField(1, "N", true, "@VariableRecIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (15, "NB", false, "@MicrofileArchiveSeqNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(4, "N", true, "@ImageArchiveSeqNumLength", System.Data.SqlDbType.Int), 
                        new X9SQLField
                            (false, "NB", false, "@ImageArchiveSeqNumIndex", System.Data.SqlDbType.BigInt), 
                        new X9SQLField(
                            false, "HASH", true, "@ImageArchiveSeqNumHash", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(15, "ANS", false, "@Description", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(4, "ANS", false, "@UserField", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(5, "B", true, "@Reserved", System.Data.SqlDbType.VarChar)
                    };
        }

        /// <summary>
        /// Null unless PopulateFromDB has read the variable data from a file stream.
        /// </summary>
        public byte[] ImageArchiveSequenceNumberData
        {
            get
            {
                return this.m_arImageArcSeqNumBuf;
            }
        }

        public string ImageArchiveSequenceNumber
        {
            get
            {
                return this.m_strImageArcSeqNum;
            }
        }

        public X9SQLField ReturnItemID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField VariableSizeRecordIndicator
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField MicrofilmArchiveSequenceNumber
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField LengthOfImageArchiveSequence
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField ImageArchiveSequenceNumberIndex
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField ImageArchiveSequenceNumberHash
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public X9SQLField Description
        {
            get
            {
                return this.m_arFields[8];
            }
        }

        public X9SQLField UserField
        {
            get
            {
                return this.m_arFields[9];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[10];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record34;
            }
        }

        public override int FieldCount
        {
            get
            {
                return 11;
            }
        }

        public override bool Valid(int idx)
        {
            return true;
        }

        /// <summary>
        /// Loads the row through the base class first and then, when a file stream is given, reads
        /// the variable-length bytes from that file.
        /// </summary>
        public override bool PopulateFromDB(SqlDataReader rdr, int nOffsetIndex, FileStream fsX937, string strDBConn)
        {
            var bRet = base.PopulateFromDB(rdr, nOffsetIndex, fsX937, strDBConn);
            try
            {
                // Skips the read when there is no stream or the stored length is 0, which leaves
                // both buffers as they were.
                if (fsX937 != null
                    && Convert.ToInt32(this.LengthOfImageArchiveSequence.DisplayFormattedData()) > 0)
                {
                    // Slot 6 holds the file offset saved by Parse, and slot 5 holds the byte
                    // count, so the read pulls exactly the original bytes.
                    this.m_arImageArcSeqNumBuf =
                        X9File.GetVariableLengthDataFromFile(
                            fsX937, 
                            Convert.ToInt32(this.ImageArchiveSequenceNumberIndex.Data), 
                            Convert.ToInt32(this.LengthOfImageArchiveSequence.Data));
                    // Keeps a string copy of the bytes, because Write emits the string and not the
                    // byte array.
                    this.m_strImageArcSeqNum = ConvertToString(this.m_arImageArcSeqNumBuf);
                }
            }
            catch (Exception)
            {
                // A bad length or offset, or a failed read, is only logged as a warning. The
                // record stays loaded without its variable part.
                var l = new DBLogger(this.m_strConn, "Record 34 Field Format");
                l.LogWarningMessage(
                    string.Format("Could not retrieve LengthOfImageArchiveSequence from Record 34. Processing will continue."));
            }

            // Returns the base result whether or not the variable read worked.
            return bRet;
        }

        /// <summary>
        /// Writes the fields in array order between BeginRecord and EndRecord, and puts the
        /// variable data in the place the format needs it.
        /// </summary>
        public override void Write(MyBinaryWriter wrt, ExportOptions o)
        {
            wrt.BeginRecord();
            for (var i = 0; i < this.FieldCount; i++)
            {
                var y = this.m_arFields[i];
                // Fields whose IsX937Field is false, such as the stored offset and hash, are not
                // written.
                if (y.IsX937Field)
                {
                    y.Write(wrt, o);
                    // The variable bytes go right after the 4-digit length field and before
                    // Description, but only when the length is above 0 and PopulateFromDB has
                    // loaded the buffer.
                    if (y.Label == "@ImageArchiveSeqNumLength" && Convert.ToInt32(y.Data) > 0
                        && this.m_arImageArcSeqNumBuf != null)
                    {
                        wrt.Write(this.m_strImageArcSeqNum);
                    }
                }
            }

            wrt.EndRecord();
        }

        /// <summary>
        /// Record 34 is variable length, so the fields cannot be cut at fixed offsets the way the
        /// base parser does. Offsets are summed as the loop goes. Apart from field 6, fields that
        /// are not X937 fields take no bytes, because nLen stays 0 for them.
        /// </summary>
        public override void Parse(byte[] buf, int length, Encoding enc)
        {
            int nIndexPosition = 0;
            // Stores the length passed in for the whole record in slot 2. That slot is not read
            // from the buffer.
            this.m_arFields[2].Data = length.ToString();
            for (int i = 0; i < this.FieldCount; i++)
            {
                int nLen = 0;
                // Every field records its absolute position in the file, which is the record start
                // plus the running offset. For field 6 that position is later used as the read
                // offset.
                this.m_arFields[i].StartPositionInFile = this.RecordStartPosition + nIndexPosition;
                if (this.m_arFields[i].IsX937Field || i == 6)
                {
                    if (i == 6)
                    {
                        try
                        {
                            // The length comes from slot 5, which the loop has already parsed. If
                            // it is blank or not a number, int.Parse throws before nLen is
                            // assigned, so nLen stays 0 and the variable part takes no bytes.
                            if (((nLen = int.Parse(this.m_arFields[5].Data)) > 0))
                            {
                                // Saves the absolute file position of the variable data as text,
                                // so PopulateFromDB can seek back to it.
                                this.m_arFields[i].Data = this.m_arFields[i].StartPositionInFile.ToString();
                                // Computes the hash over the nLen variable bytes that start at the
                                // current offset and puts it into slot 7.
                                this.GetVariableLengthHashValue(7, buf, nLen, nIndexPosition);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // Fixed fields are cut at their declared width from the running offset and
                        // decoded with the given encoding.
                        nLen = this.FieldLength(i);
                        this.m_arFields[i].Data = enc.GetString(buf, nIndexPosition, nLen);
                    }

                    // For example, with a length of "0012", the variable data takes bytes 22 to
                    // 33, Description starts at 34, UserField at 49 and Reserved at 53, and the
                    // record ends at 58, which is 46 + 12.
                    nIndexPosition += nLen;
                }
            }
        }
    }

    /// <summary>
    /// Return Addendum D record. The fields with a numeric width add up to 2+2+9+8+15+1+1+1+1+19+21
    /// = 80 bytes.
    /// </summary>
    public class X937Record35 : BaseRecord
    {
        public X937Record35()
        {
            this.m_strRecType = "35";
            this.m_strTableName = "_X937_35_ReturnAddendumD";
            this.m_strIDName = "";
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@ReturnItemID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(2, "N", true, "@RetAddendDRecNum", System.Data.SqlDbType.TinyInt), 
                        new X9SQLField(9, "N", false, "@EndorsingRoutingNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField
                            (8, "N", false, "@EndorsingBankDt", System.Data.SqlDbType.SmallDateTime), 
                        new X9SQLField(15, "NB", false, "@EndorsingSeqNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "A", false, "@TruncationIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(
                            1, "AN", false, "@EndorsingConversionIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(
                            1, "N", false, "@EndorsingCorrectionIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "AN", false, "@ReturnReason", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(19, "ANS", false, "@UserField", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(21, "B", true, "@Reserved", System.Data.SqlDbType.VarChar)
                    };
            // Alternate widths of 15 and 25 for UserField and Reserved. Their sum is 40, the same
            // as 19 + 21, so a layout that uses them still comes to 80 bytes.
            this.m_arFields[10].Length_Errata = 15;
            this.m_arFields[11].Length_Errata = 25;
        }

        public X9SQLField ReturnItemID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField ReturnAddendumDRecordNumber
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        public X9SQLField EndorsingBankRoutingNumber
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField EndorsingBankEndorsementDate
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        /// <summary>
        /// A string view of the Data of slot 4, which FixDates uses to read and write the date in
        /// one expression.
        /// </summary>
        public string EndorsingBankEndorsementDate2
        {
            get
            {
                return this.m_arFields[4].Data;
            }

            set
            {
                this.m_arFields[4].Data = value;
            }
        }

        public X9SQLField EndorsingBankItemSequenceNumber
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField TruncationIndicator
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField EndorsingBankConversionIndicator
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public X9SQLField EndorsingBankCorrectionIndicator
        {
            get
            {
                return this.m_arFields[8];
            }
        }

        public X9SQLField ReturnReason
        {
            get
            {
                return this.m_arFields[9];
            }
        }

        public X9SQLField UserField
        {
            get
            {
                return this.m_arFields[10];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[11];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record35;
            }
        }

        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get
            {
                return 12;
            }
        }

        /// <summary>
        /// Rewrites the endorsement date into YYYYMMDD form through the string view of slot 4.
        /// </summary>
        public void FixDates()
        {
            this.EndorsingBankEndorsementDate2 = this.ForceYYYYMMDD(this.EndorsingBankEndorsementDate2, true, false);
        }

        /// <summary>
        /// As in record 32, a date failure is rethrown with a record-specific message and not
        /// swallowed.
        /// </summary>
        internal override void PreSave()
        {
            try
            {
                this.FixDates();
            }
            catch (Exception e)
            {
                throw new Exception("Error in record35 presave.", e);
            }
        }

        /// <summary>
        /// Runs PreSave and then hands off to the two-argument Save with no connection and no
        /// transaction.
        /// </summary>
        public override bool Save()
        {
            this.PreSave();
            return this.Save(null, null);
        }
    }

    /// <summary>
    /// Account total record. Slot 0 is the cash letter key that the row links to and is not among
    /// the 80 bytes in the file.
    /// </summary>
    public class X937Record40 : BaseRecord
    {
        public X937Record40()
        {
            this.m_strRecType = "40";
            this.m_strTableName = "_X937_40_AccountTotal";
            this.m_strIDName = "";
            // The in-file widths add up to 80: 2+9+18+18+12+14+4+3.
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@CLID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(9, "N", true, "@DestRoutingNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(18, "N", true, "@LowAccount", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(18, "N", true, "@HighAccount", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(12, "N", true, "@TotalItemCount", System.Data.SqlDbType.Int), 
                        new X9SQLField(14, "N", true, "@TotalItemAmt", System.Data.SqlDbType.Money), 
                        new X9SQLField(4, "ANS", false, "@UserField", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(3, "B", false, "@Reserved", System.Data.SqlDbType.VarChar)
                    };
        }

        public X9SQLField CashLetterID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField DestinationRoutingNumber
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        public X9SQLField LowKeyAccount
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField HighKeyAccount
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField TotalItemCount
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField TotalItemAmount
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField UserField
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[8];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record40;
            }
        }

        public override bool Valid(int idx)
        {
            return true;
        }

        public override int FieldCount
        {
            get
            {
                return 9;
            }
        }
    }

    /// <summary>
    /// Non-hit total record. Slot 0 links the row to its cash letter, as in record 40.
    /// </summary>
    public class X937Record41 : BaseRecord
    {
        public X937Record41()
        {
            this.m_strRecType = "41";
            this.m_strTableName = "_X937_41_NonHitTotal";
            this.m_strIDName = "";
            // The in-file widths add up to 80: 2+9+1+12+14+12+30. The amount field here is 14
            // digits, the same as in record 40.
            this.m_arFields =
                new X9SQLField[]
                    {
                        new X9SQLField(false, "N", true, "@CLID", System.Data.SqlDbType.Int), 
                        new X9SQLField(2, "N", true, "Record Type", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(9, "N", true, "@DestRoutingNum", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(1, "AN", true, "@NonHitIndicator", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(12, "N", true, "@TotalItemCount", System.Data.SqlDbType.Int), 
                        new X9SQLField(14, "N", true, "@TotalItemAmt", System.Data.SqlDbType.Money), 
                        new X9SQLField(12, "ANS", false, "@UserField", System.Data.SqlDbType.VarChar), 
                        new X9SQLField(30, "B", true, "@Reserved", System.Data.SqlDbType.VarChar)
                    };
        }

        /// <summary>
        /// Reports every field index as valid, for any index passed in.
        /// </summary>
        public override bool Valid(int idx)
        {
            return true;
        }

        public X9SQLField CashLetterID
        {
            get
            {
                return this.m_arFields[0];
            }
        }

        public X9SQLField RecordType
        {
            get
            {
                return this.m_arFields[1];
            }
        }

        public X9SQLField DestinationRoutingNumber
        {
            get
            {
                return this.m_arFields[2];
            }
        }

        /// <summary>
        /// Slot 3, a single alphanumeric character between the routing number and the item count.
        /// </summary>
        public X9SQLField NonHitIndicator
        {
            get
            {
                return this.m_arFields[3];
            }
        }

        public X9SQLField TotalItemCount
        {
            get
            {
                return this.m_arFields[4];
            }
        }

        public X9SQLField TotalItemAmount
        {
            get
            {
                return this.m_arFields[5];
            }
        }

        public X9SQLField UserField
        {
            get
            {
                return this.m_arFields[6];
            }
        }

        public X9SQLField Reserved
        {
            get
            {
                return this.m_arFields[7];
            }
        }

        public override X937RecordType Type
        {
            get
            {
                return X937RecordType.X937Record41;
            }
        }

        public override int FieldCount
        {
            get
            {
                return 8;
            }
        }
    }
}
