/*
 * Sends a file to the native print routine with a page range, picking the 32-bit or 64-bit DLL
 * once by process bitness. Print covers the whole file by giving the widest range and passes it to
 * PrintRange. Each implementation copies the parameters and the range into unmanaged memory,
 * passes pointers to the native reader, frees both and returns the native code unchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace MelsaRia.IRDPrint
{
    class x9plib
    {
        static x9plib_if m_obj;
        public static int MaxPath = 304;

        static x9plib()
        {
            // IntPtr.Size is 8 only in a 64-bit process, so only then is x9plib64.dll used.
            m_obj = IntPtr.Size != 8 ? (x9plib_if)new x9plib32() : new x9plib64();
        }

        public static int Print(string source, x9Parameters parameters)
        {
            // Every field must be assigned before this struct local can be passed, so a new field
            // in x9PrintRange needs a line here too.
            x9PrintRange printRange;
            printRange.startCl = 0;
            printRange.startBu = 0;
            printRange.startIt = 0;
            // Starts at 0 and stops at Int32.MaxValue for each level, so no item, bundle or cash
            // letter is left out.
            printRange.stopIt = Int32.MaxValue;
            printRange.stopBu = Int32.MaxValue;
            printRange.stopCl = Int32.MaxValue;
            return PrintRange(source, parameters, printRange);
        }

        public static int PrintRange(string source, x9Parameters parameters, x9PrintRange printRange)
        {
            return m_obj.PrintRange(source, parameters, printRange);
        }
    }

    class x9plib32 : x9plib_if
    {
        [DllImport("x9plib.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "x9plReaderRange")]
        static extern int x9plReaderRange(string szInputFileName,
            IntPtr pX9Param, IntPtr printRange);

        public int PrintRange(string source, x9Parameters parameters, x9PrintRange printRange)
        {
            // The native side gets a pointer to a copy, so changes it makes never reach the
            // managed parameters.
            IntPtr pParameters = Marshal.AllocHGlobal(Marshal.SizeOf(parameters));
            Marshal.StructureToPtr(parameters, pParameters, false);

            IntPtr pPrintRange = Marshal.AllocHGlobal(Marshal.SizeOf(printRange));
            Marshal.StructureToPtr(printRange, pPrintRange, false);

            int code = x9plReaderRange(source, pParameters, pPrintRange);

            // Both blocks are freed as soon as the call returns, so the native code must not keep
            // the pointers afterwards.
            Marshal.FreeHGlobal(pPrintRange);
            Marshal.FreeHGlobal(pParameters);

            return code;
        }
    }

    class x9plib64 : x9plib_if
    {
        [DllImport("x9plib64.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall,
            EntryPoint = "x9plReaderRange")]
        static extern int x9plReaderRange([MarshalAs(UnmanagedType.LPStr)] string szInputFileName,
            IntPtr pX9Param, IntPtr printRange);

        public int PrintRange(string source, x9Parameters parameters, x9PrintRange printRange)
        {
            IntPtr pParameters = Marshal.AllocHGlobal(Marshal.SizeOf(parameters));
            Marshal.StructureToPtr(parameters, pParameters, false);

            IntPtr pPrintRange = Marshal.AllocHGlobal(Marshal.SizeOf(printRange));
            Marshal.StructureToPtr(printRange, pPrintRange, false);

            int code = x9plReaderRange(source, pParameters, pPrintRange);

            Marshal.FreeHGlobal(pPrintRange);
            Marshal.FreeHGlobal(pParameters);

            return code;
        }
    }
}
