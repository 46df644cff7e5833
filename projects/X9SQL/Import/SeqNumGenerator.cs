/*
 * Builds sequence numbers from a format string of the letters Y, M, D and C, filling them from the
 * current date and a counter from BaseIDGenerator. ValidateFormat is a separate check that callers
 * run on a format. GenerateID does not call it: it walks Format, groups runs of the same letter,
 * and appends date digits or counter digits for each run it closes. LastIdFromYesterday asks the
 * database for the previous day's last item ID.
 */
using System;
using System.Text;

using MelsaRia.X9SQL.ICL;

namespace MelsaRia.X9SQL.Import
{
    class SeqNumGenerator : BaseIDGenerator
    {
        /// <summary>
        /// Its default format is YY, MM, DD and nine C's, 15 letters in all, matching
        /// MaxFormatLength; LoadOptions uses a different 15-letter default.
        /// </summary>
        public SeqNumGenerator():
            base()
        {
            CounterType = ECounterType.Continuous;
            Format = "YYMMDDCCCCCCCCC";
            ID = -1;
            MaxFormatLength = 15;
        }

        /// <summary>
        /// Checks in order: null or empty, longer than MaxFormatLength, then every character.
        /// Lowercase letters fail, and each failure throws a plain System.Exception whose message
        /// LoadOptions.ToString shows. Run lengths are not checked, so "YYYYYY" passes even though
        /// GenerateID caps a year run at 4 digits.
        /// </summary>
        public override void ValidateFormat(string strFormat)
        {
            if (string.IsNullOrEmpty(strFormat))
                throw new System.Exception("Sequence number format is not specified.");

            if (strFormat.Length > MaxFormatLength)
                throw new System.Exception(string.Format("Sequence number format length cannot be more than {0} characters", MaxFormatLength));

            string strTempFormat = strFormat;

            for (int i = 0; i < strTempFormat.Length; i++)
            {
                char c = strTempFormat[i];

                if (c != 'Y' && c != 'M' && c != 'D' && c != 'C')
                    throw new System.Exception("Sequence number format can only cantain 'Y', 'M', 'D', and/or 'C'");
            }
        }

        public override int LastIdFromYesterday()
        {
            // A new data context is created on each call from the base class's DBConnection.
            X9SQLDataContext db = new X9SQLDataContext(DBConnection);
            // SQL NULL, for example when there is no row from the previous day, counts as 0.
            return (db._fnLastItemIDFromYesterday() ?? 0);
        }

        /// <summary>
        /// A run closes when the letter changes, at the last position, or at position 15, and is
        /// then written for the previous letter with its count capped. The caps are Y at 4, M and D
        /// at 2, and C at 15. Y, M and D take the rightmost digits: a single M writes only the
        /// month's last digit, e.g. "1" for month 11.
        /// </summary>
        public override string GenerateID()
        {
            //-----------------------------------------
            // Year 0000
            // Month 00
            // Day 00
            // Continuous Counter 00000000000000
            //-----------------------------------------
            DateTime dtNow = System.DateTime.Now;
            // The date is read once before the loop so every date part comes from the same
            // instant; the builder's size argument is only its starting capacity.
            StringBuilder strFinalFormat = new StringBuilder(Format.Length);

            char cPrev = ' ';
            int nCount = 0;

            // the format must be 15 or less
            for (int i = 0; i < Format.Length; i++)
            {
                char cCurr = Format[i];
                bool bAppend = false;

                if (i == 0)
                    cPrev = cCurr;

                if (cCurr == cPrev)
                    nCount++;
                else
                    bAppend = true;

                // Closing a run at index 14 and breaking below mean letters past the fifteenth are
                // ignored.
                if (i >= Format.Length - 1 || i >= (MaxFormatLength - 1))
                    bAppend = true;

                if (bAppend)
                {
                    if (nCount < 1)
                        nCount = 1;

                    switch (cPrev)
                    {
                        case 'Y':
                            {
                                if (nCount > 4)
                                    nCount = 4;

                                string strYear = dtNow.Year.ToString();
                                strFinalFormat.Append(strYear.Substring(strYear.Length - nCount, nCount));
                                break;
                            }
                        case 'M':
                            {
                                if (nCount > 2)
                                    nCount = 2;

                                string strMonth = string.Format("{0:00}", dtNow.Month);
                                strFinalFormat.Append(strMonth.Substring(strMonth.Length - nCount, nCount));
                                break;
                            }
                        case 'D':
                            {
                                if (nCount > 2)
                                    nCount = 2;

                                string strDay = string.Format("{0:00}", dtNow.Day);
                                strFinalFormat.Append(strDay.Substring(strDay.Length - nCount, nCount));
                                break;
                            }
                        case 'C':
                            {
                                if (nCount > 15)
                                    nCount = 15;

                                // The counter is padded to 15 digits and the run keeps its last
                                // nCount-1 digits behind one leading digit. With nine C's, a
                                // counter of 42 gives "00000042", which is nonzero, so "0" is
                                // prepended and the result is "000000042". A counter of 0 gives
                                // "100000000". Higher digits that do not fit are dropped, e.g.
                                // 123456789 in five C's becomes "06789".
                                string strCounter = GetCounter().ToString().PadLeft(MaxFormatLength, '0');
                                string strTempCounter = strCounter.Substring(strCounter.Length - (nCount - 1), nCount - 1);

                                // if we are starting a 15 position counter (which it will start at 
                                //  zero), we need to have at least 1 non-zero character in the sequence number
                                // TAC 1.2.6.1 (d) C must contain one or more nonzero digits according to
                                //  ANSI X9.100-185-1999 (1999) 9.1 
                                if (Convert.ToInt64(strTempCounter) == 0)
                                   strFinalFormat.Append("1");
                                else
                                    strFinalFormat.Append("0");

                                strFinalFormat.Append(strTempCounter);
                                break;
                            }
                    }
                    // The letter that ended the previous run starts the next one with a count of
                    // 1.
                    nCount = 1;
                }
                cPrev = cCurr;

                if (i >= MaxFormatLength - 1)
                    break;
            }

            return (strFinalFormat.ToString());
        }
    }
}
