/*
 * Holds two helpers placed in the System namespace: an inclusive integer Range whose default spans
 * 0 to Int32.MaxValue, and an exception that carries an x9Result. The exception's Message is the
 * result's ToString, which is only the table text, so extra detail in the result's Message is
 * reachable only through Result.
 */
using System;

namespace System
{
    public class Range
    {
        public int Begin { get; set; }
        public int End { get; set; }

        public Range()
        {
            Begin = 0;
            End = Int32.MaxValue;
        }

        public Range(int beg, int end)
        {
            Begin = beg;
            End = end;
        }

        /// <summary>
        /// Empty only when End is below Begin, so Begin equal to End still holds one value.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return End < Begin;
            }
        }

        public int Length
        {
            // Inclusive count, e.g. Begin 2, End 5 gives 4. With the default range this overflows
            // to Int32.MinValue; IsEmpty compares the ends directly instead.
            get { return End - Begin + 1; }
        }
    }

    public class x9Exception : Exception
    {
        public x9Exception(string message) : base(message)
        {
            // A plain-text exception still gets a result, so handlers can read Result without
            // checking for null.
            Result = new MelsaRia.IRDPrint.x9Result(MelsaRia.IRDPrint.x9Result.Code.INTERNAL);
        }

        public x9Exception(MelsaRia.IRDPrint.x9Result err) : base(err.ToString())
        {
            Result = err;
        }

        public MelsaRia.IRDPrint.x9Result Result { get; private set; }
    }
}
