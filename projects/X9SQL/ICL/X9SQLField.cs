/*
 * Holds one record field: its width, X9 data type, SQL type, label, mandatory flag and current
 * value as a string, and converts that value between database form, fixed-width X9 text and
 * display text. PopulateFromDB reads a column into Data, normalising dates to YYYYMMDD and money
 * to whole cents. FormatDataForX937 then pads or cuts the value to its byte width for export, and
 * Write sends that text to a BinaryWriter. The static helpers parse and format the dates, times,
 * money and numbers used on both paths. Fields made without a byte length export as empty text.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using MelsaRia.X9SQL.Export;

#pragma warning disable CS1591 // no XML comments on public items

namespace MelsaRia.X9SQL.ICL
{
    using Tools.Extensions;

    public class X9SQLField
    {
        /// <summary>
        /// Byte width in the X9 record; -1 for fields built without a length.
        /// </summary>
        private int m_nBytes;
        private int m_nBytes_errata;
        private string m_strType;
        private string m_strType_errata;
        private bool m_bMandatory;
        private string m_strLabel;
        private string m_strData;
        private SqlDbType m_dbType;
        /// <summary>
        /// False only for fields from the bool constructor given false; such fields export as empty
        /// text.
        /// </summary>
        private bool m_bX937Field = true;
        /// <summary>
        /// Stays -1 until a caller sets StartPositionInFile.
        /// </summary>
        private long m_nStartPositionInFile = -1;

        public bool IsDateOnly { get; set; }
        public bool IsOut { get; set; }

        /// <summary>
        /// Delegates with bOkIfEmpty false, so an empty, null or malformed day throws rather than
        /// returning null.
        /// </summary>
        internal static DateTime ToDateTime(string strDay)
        {
            DateTime? dt = ToDateTime(strDay, false);
            if (dt.HasValue == false)
            {
                return new DateTime(1900, 1, 1, 0, 0, 0, 0);
            }
            return dt.Value;
        }

        /// <summary>
        /// Parses YYYYMMDD by fixed slices: characters 0-3 are the year, 4-5 the month and 6-7 the
        /// day, with the time at midnight. With bOkIfEmpty true, null or empty returns null;
        /// otherwise any wrong length, non-digit slice or impossible date is rethrown with the
        /// "(ToDateTime)" prefix and the input appended.
        /// </summary>
        internal static DateTime? ToDateTime(string strDay, bool bOkIfEmpty)
        {
            DateTime? dtReturn = null;
            try
            {
                string strYYYYMMDD = strDay;
                if (bOkIfEmpty)
                {
                    if (string.IsNullOrEmpty(strYYYYMMDD))
                    {
                        return null;
                    }
                }
                if (strYYYYMMDD.Length != 8)
                    throw new Exception("Input string is not in YYYYMMDD format");
                int nYear = Convert.ToInt32(strYYYYMMDD.Substring(0, 4));
                int nMonth = Convert.ToInt32(strYYYYMMDD.Substring(4, 2));
                int nDay = Convert.ToInt32(strYYYYMMDD.Substring(6, 2));
                dtReturn = new DateTime(nYear, nMonth, nDay, 0, 0, 0);
            }
            catch (Exception e) { throw new Exception("(ToDateTime) " + e.Message + "   " + strDay); }
            return dtReturn;
        }

        /// <summary>
        /// Treats a value with a decimal point as dollars and converts it to whole cents: "12.34"
        /// gives "1234", and "12.345" gives 1234.5, which Convert.ToInt64 rounds to the even
        /// "1234". A value without a point is returned unchanged, as already in cents; null or
        /// unparsable input yields "0".
        /// </summary>
        public static string ToX9Money(string str)
        {
            string strRtn = str;
            try
            {
                if (str.Contains("."))
                {
                    strRtn = Convert.ToInt64(Convert.ToDecimal(str) * 100).ToString();
                }
                else
                {
                    strRtn = str;
                }
            }
            catch { strRtn = "0"; }
            return strRtn;
        }

        public static string ToYYYYMMDD(DateTime dt)
        {
            string strRetVal = "";
            try
            {
                strRetVal = dt.ToString("yyyyMMdd");
            }
            catch (Exception e) { throw new Exception("(ToYYYYMMDD)  -  " + e.Message); }
            return strRetVal;
        }
        /// <summary>
        /// An 8-character value passing IsInteger is returned as is, without checking that it is a
        /// real date; anything else is parsed with Convert.ToDateTime under the current culture and
        /// reformatted.
        /// </summary>
        public static string ToYYYYMMDD(string strDate)
        {
            string strRetVal = "";
            try
            {
                if (strDate.IsInteger() && (strDate.Length == 8))
                    strRetVal = strDate;
                if (strRetVal == "")
                    strRetVal = ToYYYYMMDD(Convert.ToDateTime(strDate));
            }
            catch (Exception e) { throw new Exception("(ToYYYYMMDD)  -  " + e.Message); }
            return strRetVal;
        }

        /// <summary>
        /// Reads the concatenation of day and time by position, so the time must supply at least
        /// HHMM; characters after position 12, such as seconds, are ignored and seconds are set to
        /// zero.
        /// </summary>
        internal static DateTime ToDateTime(string strDay, string strTime)
        {
            DateTime dtRet = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            try
            {
                string strFld = strDay + strTime;
                int nInt_Year = Convert.ToInt32(strFld.Substring(0, 4));
                int nInt_Month = Convert.ToInt32(strFld.Substring(4, 2));
                int nInt_Day = Convert.ToInt32(strFld.Substring(6, 2));
                int nInt_Hour = Convert.ToInt32(strFld.Substring(8, 2));
                int nInt_Minute = Convert.ToInt32(strFld.Substring(10, 2));
                dtRet = new DateTime(nInt_Year, nInt_Month, nInt_Day, nInt_Hour, nInt_Minute, 0);
            }
            catch (Exception e) { throw new Exception("(ToDateTime)  -  " + e.Message); }
            return dtRet;
        }

        /// <summary>
        /// Returns seconds since midnight from HHMM: "1530" gives 3600*15 + 60*30 = 55800. Hours
        /// and minutes are not range-checked, and fewer than four characters throws.
        /// </summary>
        internal static int ToTimeInt(string strTime)
        {
            int nRetVal = -1;
            try
            {
                int nInt_Hour = Convert.ToInt32(strTime.Substring(0, 2));
                int nInt_Minute = Convert.ToInt32(strTime.Substring(2, 2));
                nRetVal = (3600 * nInt_Hour) + (60 * nInt_Minute);
            }
            catch (Exception e) { throw new Exception("(ToTimeInt)  -  " + e.Message); }
            return nRetVal;
        }

        /// <summary>
        /// Reads an integer string as cents: "12345" gives 123.45. A value containing a decimal
        /// point fails the Int64 parse and throws.
        /// </summary>
        internal static decimal ToDecimal(string strFld)
        {
            decimal dRetVal = Convert.ToDecimal(-999.99);
            try
            {
                decimal dTemp = Convert.ToDecimal(Convert.ToInt64(strFld));
                dRetVal = dTemp / 100;
            }
            catch (Exception e) { throw new Exception("(StringToDecimal)  -  " + e.Message); }
            return dRetVal;
        }

        internal static int ToInt(string strFld)
        {
            int nRetVal = -999;
            try
            {
                nRetVal = Convert.ToInt32(strFld);
            }
            catch (Exception e) { throw new Exception("(StringToInt)  -  " + e.Message); }
            return nRetVal;
        }

        /// <summary>
        /// Returns an empty input as is for non-VarChar types. Otherwise whitespace-only input
        /// returns "", and types the switch does not name, VarChar and Int among them, return the
        /// original untrimmed text.
        /// </summary>
        internal static string FormatValue(string strVal, SqlDbType eType)
        {
            string strReturnVal = strVal;
            if (((strVal == string.Empty) && (eType != SqlDbType.VarChar)))
                return strReturnVal;
            strVal = strVal.Trim();
            if (strVal == "")
            {
                return strVal;
            }
            switch (eType)
            {
                case SqlDbType.Decimal:
                    strReturnVal = (ToDecimal(strVal)).ToString();
                    break;
                case SqlDbType.Money:
                    strReturnVal = (ToDecimal(strVal)).ToString();
                    break;
                case SqlDbType.SmallDateTime:
                    // An 8-character value with "20" at positions 4-5 is read as MMDD20YY and
                    // rotated to 20YYMMDD before parsing.
                    if (strVal.Trim().Length == 8)
                    {
                        if (strVal.Substring(4, 2) == "20")
                        {
                            strVal = $"{strVal.Substring(4, 4)}{strVal.Substring(0, 4)}";
                        }
                    }
                    // All zeros means no date and maps to empty text.
                    if ((strVal == "00000000") || (strVal == ""))
                    {
                        strReturnVal = "";
                    }
                    else
                    {
                        // The parsed date is rendered with DateTime.ToString, so the text depends
                        // on the current culture.
                        strReturnVal = (ToDateTime(strVal)).ToString();
                    }
                    break;
                case SqlDbType.Bit:
                    strReturnVal = strVal;
                    break;
                case SqlDbType.BigInt:
                    try
                    {
                        // Normalises digits, so "00042" becomes "42"; a parse failure is rethrown
                        // with the offending value.
                        strReturnVal= Convert.ToInt64(strVal).ToString();
                    }  catch (Exception ex)
                    {
                        throw new Exception(ex.Message +" value:" +strVal);
                    }
                    break;
                default:
                    break;
            }
            return strReturnVal;
        }

        public long StartPositionInFile
        {
            get
            {
                return m_nStartPositionInFile;
            }
            set
            {
                m_nStartPositionInFile = value;
            }
        }

        public X9SQLField() { Init(); }

        /// <summary>
        /// Both constructors call this. Because IsDateOnly is true here, PopulateFromDB cuts
        /// SmallDateTime values to YYYYMMDD unless a record turns it off.
        /// </summary>
        private void Init()
        {
            IsOut = false;
            IsDateOnly = true;
        }

        /// <summary>
        /// Builds a field with no byte width; bFixed sets IsX937Field, and the type also becomes
        /// the initial Type_Errata.
        /// </summary>
        public X9SQLField(
            bool bFixed,
            string _type,
            bool bRequired,
            string _label,
            SqlDbType _dbType)
        {
            Init();
            m_bX937Field = bFixed;
            m_dbType = _dbType;
            m_nBytes = -1;
            m_nBytes_errata = -1;
            m_strType = _type;
            m_strType_errata = _type;
            m_bMandatory = bRequired;
            m_strLabel = _label;
        }

        /// <summary>
        /// Builds a fixed-width field that always takes part in X9 export.
        /// </summary>
        public X9SQLField(
            int _bytes,
            string _type,
            bool bRequired,
            string _label,
            SqlDbType _dbType)
        {
            Init();
            m_bX937Field = true;
            m_dbType = _dbType;
            m_nBytes = _bytes;
            m_nBytes_errata = -1;
            m_strType = _type;
            m_strType_errata = _type;
            m_bMandatory = bRequired;
            m_strLabel = _label;
        }

        public int Length { get { return m_nBytes; } }
        public bool IsX937Field { get { return m_bX937Field; } }
        public SqlDbType DBDataType { get { return m_dbType; } }
        public int Length_Errata { get { return m_nBytes_errata; } set { m_nBytes_errata = value; } }
        public string Type { get { return m_strType; } }
        public string Type_Errata { get { return m_strType_errata; } set { m_strType_errata = value; } }

        /// <summary>
        /// Reading Data replaces a null value with "" and keeps it, so after any read
        /// DisplayFormattedData returns "" instead of null.
        /// </summary>
        public string Data
        {
            get { if (m_strData == null) { m_strData = ""; } return m_strData; }
            set { m_strData = value; }
        }

        public string DisplayFormattedData()
        {
            // A value never set (a database NULL) comes back as null for every type, so
            // Convert.ToInt32 reads it as 0; Money does not throw on it.
            if (m_strData == null)
                return null;
            if (m_strData == string.Empty)
                return "";
            string strRetVal = "";
            switch (m_dbType.ToString().ToUpper())
            {
                case "VARCHAR":
                case "BIGINT":
                case "INT":
                case "SMALLINT":
                case "TINYINT":
                    strRetVal = m_strData;
                    break;
                // Money text is whole cents: "5" pads to "005", gains a point as "0.05" and is
                // then formatted as currency under the current culture; if that parse fails, the
                // dotted text is returned.
                case "MONEY":
                    strRetVal = m_strData;
                    if (strRetVal.Length < 3)
                        strRetVal = strRetVal.PadLeft(3, '0');
                    strRetVal = strRetVal.Insert(strRetVal.Length - 2, ".");
                    try
                    {
                        strRetVal = Convert.ToDecimal(strRetVal).ToString("c");
                    }
                    catch (Exception) { }
                    break;
                // Expects YYYYMMDD and rebuilds it as month/day/year for Convert.ToDateTime, which
                // depends on the current culture; anything it cannot parse is shown raw.
                case "SMALLDATETIME":
                    try
                    {
                        string strYear = m_strData.Substring(0, 4);
                        string strMonth = m_strData.Substring(4, 2);
                        string strDay = m_strData.Substring(6, 2);
                        strRetVal = Convert.ToDateTime($"{strMonth}/{strDay}/{strYear}").ToString("yyyy-MM-dd");
                    }
                    catch
                    {
                        strRetVal = m_strData;
                    }
                    break;
                default:
                    strRetVal = m_strData;
                    break;
            }
            return strRetVal;
        }

        public string Label { get { return m_strLabel; } set { m_strLabel = value; } }

        public bool Mandatory { get { return m_bMandatory; } }

        /// <summary>
        /// Returns true only when the column held a non-NULL value that converted. A database NULL
        /// leaves m_strData as it was, so a reused field keeps its previous value; a conversion
        /// error sets it to "" and returns false.
        /// </summary>
        public bool PopulateFromDB(SqlDataReader rdr, int nIndex)
        {
            bool bRetVal = false;
            try
            {
                if (rdr.IsDBNull(nIndex) == false)
                {
                    string strVal = rdr[nIndex].ToString();
                    if ((m_dbType == SqlDbType.SmallDateTime) && (IsDateOnly))
                    {
                        // Goes through the reader's string form of the date, which ToYYYYMMDD
                        // parses back under the current culture.
                        m_strData = ToYYYYMMDD(strVal);
                    }
                    else if (m_dbType == SqlDbType.Money)
                    {
                        // Money reaches ToX9Money as decimal text, so "12.3400" becomes "1234"
                        // cents.
                        m_strData = ToX9Money(strVal);
                    }
                    else if (m_dbType == SqlDbType.Bit)
                    {
                        m_strData = strVal;
                    }
                    else
                    {
                        m_strData = strVal;
                    }
                    bRetVal = true;
                }
            }
            catch (Exception)
            {
                m_strData = "";
                bRetVal = false;
            }
            return bRetVal;
        }

        public string ToString(ExportOptions o)
        {
            return FormatDataForX937(o);
        }

        /// <summary>
        /// Returns fixed-width text of exactly Length characters for the known X9 types; non-X937
        /// fields, "Binary" and unknown types give "". A null value is replaced by "" first and
        /// stays that way.
        /// </summary>
        private string FormatDataForX937(ExportOptions o)
        {
            string strRetVal = "";
            if (m_strData == null) { m_strData = ""; }
            if (IsX937Field)
            {
                switch (m_strType)
                {
                    case "Binary":
                        break;
                    case "A":
                    case "B":
                    case "S":
                    case "AN":
                    case "ANS":
                        // Alphanumeric types are cut from the right or padded with trailing
                        // spaces: "ABC" in 5 becomes "ABC  ".
                        if (m_strData.Length > m_nBytes)
                            strRetVal = m_strData.Substring(0, m_nBytes);
                        else if (m_strData.Length < m_nBytes)
                            strRetVal = m_strData.PadRight(m_nBytes, ' ');
                        else
                            strRetVal = m_strData;
                        break;
                    case "ANS-RIGHT":
                        // Same width rule but right-justified: "AB" in 4 becomes "  AB".
                        if (m_strData.Length > m_nBytes)
                            strRetVal = m_strData.Substring(0, m_nBytes);
                        else if (m_strData.Length < m_nBytes)
                            strRetVal = m_strData.PadLeft(m_nBytes, ' ');
                        else
                            strRetVal = m_strData;
                        break;
                    case "N":
                        string strValueAsString = m_strData;
                        // Dates go through ToYYYYMMDD; an empty value, or one that fails to parse,
                        // becomes "" and then exports as zeros or blanks by the padding rule
                        // below.
                        if (DBDataType == SqlDbType.SmallDateTime) // handle datetime formatting
                        {
                            strValueAsString = "";
                            try
                            {
                                if (m_strData == null || m_strData == string.Empty)
                                {
                                    strValueAsString = "";
                                }
                                else
                                {
                                    strValueAsString = ToYYYYMMDD(m_strData);
                                }
                            }
                            catch (Exception)
                            {
                                strValueAsString = "";
                            }
                        }
                        else
                        {
                            // Money is normalised to cents first; then any point or comma is
                            // removed from every numeric value, so "1,234" becomes "1234" and a
                            // non-money "12.5" becomes "125".
                            if (DBDataType == SqlDbType.Money && strValueAsString != string.Empty)
                                strValueAsString = ToX9Money(m_strData);
                            strValueAsString = strValueAsString.Replace(".", "");           // do not send special chars in numbers
                            strValueAsString = strValueAsString.Replace(",", "");
                        }
                        // pad on the left with a '0' if the field is mandatory
                        char cPaddingLeft = '0';
                        // Example: an empty mandatory 4-byte field gives "0000", an empty optional
                        // one "    ", and "42" gives "0042" either way.
                        if ((!Mandatory) && (strValueAsString == string.Empty))
                        {
                            // pad on the left with a ' ' if the field is NOT mandatory and empty
                            cPaddingLeft = ' ';
                        }

                        // Too-long numbers keep their leftmost characters: "123456" in 4 becomes
                        // "1234".
                        if (strValueAsString.Length > m_nBytes)
                        {
                            strRetVal = strValueAsString.Substring(0, m_nBytes);
                        }
                        else if (strValueAsString.Length < m_nBytes)
                        {
                            strRetVal = strValueAsString.PadLeft(m_nBytes, cPaddingLeft);
                        }
                        else
                        {
                            strRetVal = strValueAsString;
                        }
                        break;

                    case "NS":
                    case "NB":
                        // Trimmed, then left-justified with spaces: " 12 " in 4 becomes "12  ".
                        string strValTrimmed = m_strData.Trim();
                        if (strValTrimmed.Length > m_nBytes)
                            strRetVal = strValTrimmed.Substring(0, m_nBytes);
                        else if (strValTrimmed.Length < m_nBytes)
                            strRetVal = strValTrimmed.PadRight(m_nBytes, ' ');
                        else
                            strRetVal = strValTrimmed;
                        break;

                    case "NB-CONFIG":
                        string strValTrim = m_strData.Trim();
                        if (strValTrim.Length > m_nBytes)
                            strRetVal = strValTrim.Substring(0, m_nBytes);
                        else if (strValTrim.Length < m_nBytes)
                        {
                            // The only type whose output depends on ExportOptions:
                            // NBConfigLeftJustify true pads on the right, false on the left.
                            if (o.NBConfigLeftJustify == true)
                            {
                                strRetVal = strValTrim.PadRight(m_nBytes, ' ');
                            }
                            else
                            {
                                strRetVal = strValTrim.PadLeft(m_nBytes, ' ');
                            }
                        }
                        else
                            strRetVal = strValTrim;
                        break;

                    case "NBSM":
                    case "NBSMOS":
                        // Untrimmed and right-justified with leading spaces.
                        if (m_strData.Length > m_nBytes)
                            strRetVal = m_strData.Substring(0, m_nBytes);
                        else if (m_strData.Length < m_nBytes)
                            strRetVal = m_strData.PadLeft(m_nBytes, ' ');
                        else
                            strRetVal = m_strData;
                        break;

                    case "NB-LEFT":
                        // Untrimmed and left-justified with trailing spaces, unlike NB, which
                        // trims first.
                        if (m_strData.Length > m_nBytes)
                            strRetVal = m_strData.Substring(0, m_nBytes);
                        else if (m_strData.Length < m_nBytes)
                            strRetVal = m_strData.PadRight(m_nBytes, ' ');
                        else
                            strRetVal = m_strData;
                        break;

                    default:
                        break;
                }
            }
            return strRetVal;
        }
        public void Write(BinaryWriter wrt, ExportOptions o)
        {
            // The export writers (BigEndianWriter, LittleEndianWriter) override Write(string) to
            // write the encoded characters alone, with no length prefix.
            wrt.Write(FormatDataForX937(o));
        }
    }

}
