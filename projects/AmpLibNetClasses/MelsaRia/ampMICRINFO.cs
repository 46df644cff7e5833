/*
 * Mirrors a native structure so it can be passed by ref to the engine's verify and vote calls.
 * Structs default to sequential layout, and each MarshalAs size fixes a text or array field to an
 * inline buffer of that length. The fields must therefore keep this order and these sizes for the
 * native side to find them.
 */
using System.Runtime.InteropServices;

namespace AmpLibNetClasses.MelsaRia
{
    public struct ampMICRINFO
    {
        public int lastChar;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string resultChar;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string bestChar;

        /// <summary>
        /// default(ampMICRINFO), as the image methods use for outputs, leaves this array and char_x
        /// null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] percent;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string infile;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string outfile;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string translator;

        public int Dorepair;
        public int Do180;
        public int DoneRepair;
        public int Done180;
        public int Filter;
        public int Resolution;
        public int Code;
        public int NoBlanks;
        public int UseTranslator;
        public int NoRules;
        public int Rules;
        public int MinCon;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] char_x;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string route;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
        public string account;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string check;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string amount;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string epc;

        public int DoImageRepair;
        public int MaxTime;
        public int StartTime;
        public int Reserved;
        public double skew;
    }
}
