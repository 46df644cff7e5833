/*
 * Plain data holder grouping an X9Result, confidence values, corrected MICR fields, and correction
 * and asterisk counters, which all start at zero.
 */
namespace MelsaRia.X9Lib
{
    public class MicrMatchResult
    {
        public X9Result X9Result;

        internal int TotalConfidence = 0;
        internal int MinConfidence = 0;

        public MicrFieldsConfidence MicrFieldsConfidence;

        public int NumCorrected = 0;
        public MicrFields CorrectedMicrFields;

        public int NumAsterisks = 0;
    }
}
