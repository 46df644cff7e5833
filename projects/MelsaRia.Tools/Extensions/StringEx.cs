using System;
using System.Linq;
using System.Text;

using System.Text.RegularExpressions;

namespace MelsaRia.Tools.Extensions
{
    /// <summary>
    /// Extension helpers for strings; most return null for null input unless noted.
    /// </summary>
    internal static class StringEx
    {
        /// <summary>
        /// translates method calls for common things
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static bool IsTrue(this String s)
        {
            // Throws on null because ToUpper is called when s is not "1".
            return (s == "1" || s.ToUpper() == "TRUE");
        }

        /// <summary>
        /// returns a substring of the input string from the left + number of characters.  
        /// Unlike String.Substring, this will not thrown an exception if you start beyond the 
        /// length of the string or go beyond the length.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static String Left(this String s, Int32 count)
        {
            if (s == null) return null;
            // A negative count throws from Substring.
            if (s.Length <= count)
                return s;

            return s.Substring(0, count);
        }

        /// <summary>
        /// Gets the left for a specified amount of words (delimited by a space)
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static String LeftWords(this String s, Int32 count)
        {
            if (s == null) return null;
            
            var sb = new StringBuilder();

            int idx = 0;
            foreach (char c in s) {
                // Each space ends a word, so the space before word number count stops the copy;
                // count 0 gives an empty string and leading spaces count as words.
                if (c == ' ') idx++;
                if (idx >= count) break;
                sb.Append(c);
            }


            return sb.ToString();
        }


        /// <summary>
        /// returns a substring from the input string the specified number of characters from the end.  
        /// Unlike string.Substring, this will not throw an exception if you start before the 
        /// beginning of the string or go beyond the bounds.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static String Right(this String s, Int32 count)
        {
            if (s == null) return null;
            if (s.Length <= count)
                return s;
            return s.Substring(s.Length - count, count);
        }

        /// <summary>
        /// returns a substring from the input string between the start index + length of substring
        /// </summary>
        /// <param name="s"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static String Mid(this String s, Int32 index, Int32 count)
        {
            if (s == null) return null;
            // No bounds checks here; out-of-range index or count throws from Substring.
            return s.Substring(index, count);
        }

        /// <summary>
        /// removes all characters that are not numeric (0 through 9)
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String RemoveNonNumerics(this String s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (var c in s)
                if (c >= '0' && c <= '9')
                    sb.Append(c);

            return sb.ToString();
        }

        /// <summary>
        /// remove leading zeros
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String RemoveLeadingZeros(this String s) {
            return RemoveLeadingCharacters(s, '0');
        }

        /// <summary>
        /// remove occurrences of a charatcher at the beginning of a string - stops at first match
        /// </summary>
        /// <param name="s"></param>
        /// <param name="leadingChar"></param>
        /// <returns></returns>
        public static String RemoveLeadingCharacters(this String s, Char leadingChar) {
            if (s == null) return null;
            
            var sb = new StringBuilder();
            var bStillInRemoveLeadingMode = true;

            foreach (var c in s)
            {
                // Only the leading run is dropped, e.g. "00100" becomes "100"; all zeros give an
                // empty string.
                if (c == leadingChar && bStillInRemoveLeadingMode) { 
                }
                else
                {
                    bStillInRemoveLeadingMode = false;
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// used to remove characters that are not safe for the web - like < and > signs.  We often
        /// often pass parameters through URL strings - recently we have encountered parameters that
        /// contains < and > signs.  But anytime characteres like these need to be removed, this method
        /// can be used - especially before including in a SQL string.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String RemoveBadWebChars(this String s)
        {
            if (s == null) return null;

            // Angle brackets are replaced before the filter, so the later < and > test never sees
            // them.
            var sReplaced = s.Replace(">", "_GT_").Replace("<", "_LT_");

            var sb = new StringBuilder();
            var c1 = ' ';
            var c2 = ' ';
            foreach (var c in sReplaced)
            {
                // Keeps letters, digits, punctuation, whitespace and '='; other symbols are
                // dropped. The final clause keeps any character that comes two places after a
                // number character.
                if (Char.IsLetterOrDigit(c) || 
                    Char.IsPunctuation(c) || 
                    Char.IsWhiteSpace(c) || 
                    c == '=' ||
                    (((c == '>' || c == '<') && Char.IsNumber(c1)) || Char.IsNumber(c2)))
                {
                    sb.Append(c);
                }
                // c1 and c2 hold the previous one and two characters.
                c2 = c1;
                c1 = c;
            }
                
            
            return sb.ToString();
        }

        /// <summary>
        /// Turns tabs and line breaks into spaces and collapses runs of spaces into one; throws on
        /// null.
        /// </summary>
        public static String Strip(this String s)
        {
            var sb = new StringBuilder();

            Char? cPrev = null;
            Char? c = null;

            foreach (var ch in s)
            {
                c = ch;
                if (ch == '\t') c = ' ';
                if (ch == '\n') c = ' ';
                if (ch == '\r') c = ' ';

                // Compares with the previous character after conversion, so "\r\n" collapses to a
                // single space.
                if (c == ' ' && cPrev == c)
                {
                }
                else
                {
                    sb.Append(c);
                }

                cPrev = c;
            }


            return sb.ToString();
        }
        /// <summary>
        /// Replaces each listed character with a space without collapsing runs; length is kept.
        /// Throws on null.
        /// </summary>
        public static String Strip(this String s, Char[] chars)
        {
            var sb = new StringBuilder();

            Char? c = null;
            foreach (var ch in s)
            {
                c = ch;
                foreach (var stripChar in chars)
                {
                    if (ch == stripChar)
                    {
                        c = ' ';
                        break;
                    }
                }
                sb.Append(c);
            }

            return sb.ToString();
        }


        /// <summary>
        /// Replaces each of the given characters with a space and pads the result 
        /// with spaces up to the given length.
        /// </summary>
        /// <param name="s"></param>
        /// <param name="chars"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static String StripAndPad(this String s, Char[] chars, Int32 len)
        {
            var sb = new StringBuilder();

            Char? c = null;
            foreach (var ch in s)
            {
                c = ch;
                foreach (var stripChar in chars)
                {
                    if (ch == stripChar)
                    {
                        c = ' ';
                        break;
                    }
                }
                sb.Append(c);
            }

            // Pads only; a result already longer than len is not cut.
            for (var x = sb.Length; x < len; x++)
                sb.Append(' ');


            return sb.ToString();
        }


        public static String TrimAndPadLeft(this String s, Int32 len, Char paddingChar, Char[] trimmingChars)
        {
            // Throws on null; a trimmed value longer than len is not cut.
            return s.Trim(trimmingChars).PadLeft(len, paddingChar);
        }
        public static String TrimAndPadLeft(this String s, Int32 len, Char paddingChar)
        {
            return s.TrimAndPadLeft(len, paddingChar, new Char[] { ' ' });
        }

        public static String TrimEnd(this String s, String sTrimIfExists) {
            if (s == null || sTrimIfExists == null) return s;

            var nTrimLength = sTrimIfExists.Length;
            
            // don't trim if the whole string is the same as the string to trim
            // only trim if there is some PRE string not just the trimmed stuff            
            if ( s.Length > nTrimLength && s.Right( nTrimLength) == sTrimIfExists)
                return s.Left(s.Length - nTrimLength);


            return s;
        }

        public static String TrimVersion(this String s)
        {
            if (s == null) return s;
            if (s.CountChar('.') > 2)
                return s.TrimEnd(".0");
            return s;
        }

        public static Int32 CountChar(this String s, Char cToCount)
        {
            if (s == null) return 0;
            var nCount = 0;
            foreach (var c in s)
                if (c == cToCount)
                    nCount++;
            return nCount;
        }

        
        public enum EIntNull { Zero = 0, NegOne = 1} ;
        /// <summary>
        /// converts a string to integer - has an optional parameter to handle nulls
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public static Int32 ToInteger(this String s)
        {
            return s.ToInteger(EIntNull.Zero);
        }

        public static Int32 ToInteger(this String s, EIntNull e)
        {
            // Null or empty follows e; unparsable text always gives 0 regardless of e.
            if (String.IsNullOrEmpty(s))
                switch (e)
                {
                    case EIntNull.Zero: return 0;
                    default: return -1;
                }

            Int32 nRes = 0;
            Int32.TryParse(s, out nRes);
            return nRes;
        }

        public static double ToDouble(this String s)
        {
            if (String.IsNullOrEmpty(s)) return 0;
            double dres = 0;
            Double.TryParse(s, out dres);
            return dres;
        }

        public static Decimal? ToDecimal(this String s)
        {
            if (String.IsNullOrEmpty(s)) return null;
            Decimal nRes = 0;
            // Unparsable text gives 0, not null; only null or empty gives null.
            Decimal.TryParse(s, out nRes);
            return (Decimal?)(nRes);
        }


        
        /// <summary>
        /// returns 0 if string is blank
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Int64 ToLong(this String s)
        {
            if (String.IsNullOrEmpty(s)) return 0;
            Int64 nLongVal = 0;
            Int64.TryParse(s, out nLongVal);
            return (nLongVal);
        }

        public static Int64? ToLongOrNull(this String s)
        {
            if (String.IsNullOrEmpty(s)) return null;
            Int64 nLongVal = 0;
            Int64.TryParse(s, out nLongVal);
            // Unparsable text gives 0; only null or empty gives null.
            return (nLongVal);
        }
        /// <summary>
        /// tests if string is integer value
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Boolean IsInteger(this String s)
        {
            // Optional leading minus, digits only; no spaces or plus sign. Throws on null.
            Regex regInt = new Regex(@"^-[0-9]+$|^[0-9]+$");

            Match m = regInt.Match(s);
            return m.Success;
        }
        /// <summary>
        /// tests if string is a digits only with no negative sign
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Boolean IsWholeNumber(this String s)
        {
            Regex regInt = new Regex(@"^[0-9]+$");

            Match m = regInt.Match(s);
            return m.Success;
        }

        public static Boolean IsNaturalNumber(this String s)
        {
            // True for digits-only strings that are not all zeros, e.g. "007" is true and "000" is
            // false.
            return (s.IsWholeNumber() && !s.IsEmptyBlankOrZeros());
        }

        public static Boolean IsEmptyBlankOrZeros(this String s)
        {
            if (s == null) return true;
            // An empty string does not match, so "" returns false while null returns true.
            Regex regIsBlank = new Regex(@"^[ 0]+$");

            Match m = regIsBlank.Match(s);
            return m.Success;
        }

        public static String InsertSpacesBeforeCaps(this String s)
        {
            var sb = new StringBuilder();
            var first = 0;

            var cPre = ' ';
            foreach (Char c in s)
            {
                // A space goes before an uppercase letter only when the previous one was not
                // uppercase, so "IDNumber" becomes "IDNumber" and "LicenseId" becomes "License
                // Id".
                if (first != 0 && Char.IsUpper(c) && !Char.IsUpper(cPre))
                    sb.Append(" ");
                sb.Append(c);
                cPre = c;
                first++;
            }

            return sb.ToString();
        }

        public static String InsertSpacesAtInterval(this String s, Int32 interval)
        {
            return InsertAtInterval(s, " ", interval);
        }


        public static String InsertAtInterval(this String s, String insertValue, Int32 interval)
        {
            var sb = new StringBuilder();

            var nPos = 0;
            var nOnPos = 0;
            foreach (Char c in s)
            {
                sb.Append(c);
                // Inserts after every interval characters, including after the last one when the
                // length divides evenly, e.g. "abcdef" with 3 gives "abc def ". Interval 1 or less
                // inserts after every character.
                if (nOnPos >= (interval - 1))
                {
                    sb.Append(insertValue);
                    nOnPos = 0;
                }
                else
                {
                    nOnPos++;
                }
                nPos++;
            }

            return sb.ToString();
        }
        public static String AddQuotes(this String s)
        {
            return string.Format("\"{0}\"", s);
        }


        /// <summary>
        /// converts a string in the form of "YYYYMMDD" to a datetime value.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(this String s)
        {
            var dtDefault = new DateTime();
            try
            {
                // Null, empty or wrong-length input gives DateTime.MinValue rather than throwing.
                if (String.IsNullOrEmpty(s) || s.Length != 8) return dtDefault;
                var _nYear = Convert.ToInt32(s.Substring(0, 4));
                var _nMonth = Convert.ToInt32(s.Substring(4, 2));
                var _nDay = Convert.ToInt32(s.Substring(6, 2));
                return (new DateTime(_nYear, _nMonth, _nDay, 0, 0, 0));
            }
            catch (Exception ex)
            {
                // Parse or range failures are rethrown with the input text appended.
                throw new Exception(
                    "(StringEx.ConvertToDate) " +
                    ex.Message +
                    "   " +
                    (s == null ? "empty" : s)
                    );
            }
        }


        /// <summary>
        /// If empty, returns the "na" value - else, returns the string value
        /// </summary>
        /// <param name="s"></param>
        /// <param name="na"></param>
        /// <returns></returns>
        public static string DefaultIfEmpty(this string s, string na)
        {
            // Only null is replaced; an empty string is returned as is despite the name.
            if (s == null) return na;
            return s;
        }

        /// <summary>
        /// If null or empty, returns the "na" value - else, returns the string value
        /// </summary>
        /// <param name="s"></param>
        /// <param name="na"></param>
        /// <returns></returns>
        public static string DefaultIfNullOrEmpty(this string s, string na)
        {
            if (string.IsNullOrEmpty(s)) return na;
            return s;
        }

        public static bool NullCheckEquals(this String str1, String str2, bool bNullEqualsEmpty)
        {
            if (bNullEqualsEmpty)
            {
                if (str1 == null) str1 = "";
                if (str2 == null) str2 = "";
            }

            // With bNullEqualsEmpty false, two nulls are equal and null never equals a string;
            // comparison ignores surrounding whitespace.
            if (str1 == null && str2 == null) return true;
            if (str1 == null || str2 == null) return false;

            return (str1.Trim() == str2.Trim());

        }


        public static String ToDisplayString(this Object obj)
        {
            if (obj == null) return null;

            var s = obj.ToString();
            var sOut = string.Empty;
            var bLastWasUpper = false;
            if (string.IsNullOrWhiteSpace(s)) return null;

            foreach (var c in s)
            {
                // ASCII 'A' to 'Z' or '(' starts a new word unless the previous character also
                // did, e.g. "LicenseType" becomes "License Type".
                if ((c <= 0x5A && c >= 0x41) || c == '(')
                {
                    if (!bLastWasUpper) sOut += " ";
                    bLastWasUpper = true;
                }
                else
                    bLastWasUpper = false;


                sOut += c.ToString();
            }
            return sOut.Trim();

        }


        public static String SafeTrim(this String str)
        {
            if (String.IsNullOrWhiteSpace(str)) return str;
            return str.Trim();
        }

        public static bool StartsWithLetter(this String s)
        {
            if (String.IsNullOrEmpty(s)) return false;
            return Char.IsLetter(s[0]);
        }


        /// <summary>
        /// converts any microt spaces to dashes and microt slasshes to forwardslashes
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static String MicrSlashesAndDashes(this String s)
        {
            if (s == null) return null;
            // 'A' is removed, 'C' becomes '/', 'D' becomes '-', and leading and trailing '/' are
            // trimmed.
            return s.Replace("A", "").Replace('C', '/').Replace('D', '-').Trim(new Char[] { '/' });
        }


        public static Boolean NullOrContains(this String s, String value)
        {
            // Returns false, not true, when either argument is null.
            if (s == null || value == null) return false;
            return (s.Contains(value));
        }
    }
}
