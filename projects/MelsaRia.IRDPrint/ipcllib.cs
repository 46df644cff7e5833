/*
 * Exposes three native image functions, TIFF page extraction, PDF page extraction and file
 * information, through static methods that hide the process bitness. The static constructor picks
 * a 32-bit or 64-bit implementation once, and every call goes through that single shared instance.
 * Both implementations declare the same entry points from differently named DLLs and turn the
 * native return code into a bool, where zero means success. The file size comes back as a
 * LARGE_INTEGER and is widened to a long.
 */
using System;
using System.Runtime.InteropServices;

namespace MelsaRia.IRDPrint
{
    class ipcllib
    {
        /// <summary>
        /// Set once by the static constructor and shared by all callers for the life of the
        /// process.
        /// </summary>
        static ipcllib_if m_obj;

        static ipcllib()
        {
            // IntPtr.Size is 8 only in a 64-bit process; any other size uses the 32-bit DLL. The
            // DLL itself loads on the first native call, so a missing DLL throws from the first
            // method called and not here.
            m_obj = IntPtr.Size != 8 ? (ipcllib_if)new ipcllib32() : new ipcllib64();
        }

        public static bool ExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI, out int pixelDepth)
        {
            return m_obj.ExtractTIFFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI,
                out yDPI, out pixelDepth);
        }

        public static bool ExtractPDFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI)
        {
            return m_obj.ExtractPDFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI,
                out yDPI);
        }

        public static bool GetFileInfo(string file, out long fileSize, out int images, out int compression,
            out int xDPI, out int yDPI)
        {
            return m_obj.GetFileInfo(file, out fileSize, out images, out compression, out xDPI, out yDPI);
        }
    }

    /* Structure used to hold an integer that may be larger than
     * 0x7FFFFFFF on 32-bit systems. */

    [StructLayout(LayoutKind.Explicit)]
    struct LARGE_INTEGER
    {
        /// <summary>
        /// Low and High overlay QuadPart: on a little-endian machine Low is its low 32 bits and
        /// High its high 32 bits.
        /// </summary>
        [FieldOffset(0)]
        public Int32 Low;
        [FieldOffset(4)]
        public Int32 High;
        [FieldOffset(0)]
        public Int64 QuadPart;
        /// <summary>
        /// Low is cast through uint so its sign bit is not extended into the high half; for example
        /// High 1 and Low -1 give 0x1FFFFFFFF, or 8589934591.
        /// </summary>
        public Int64 ToInt64()
        {
            return ((long)High << 32) | (uint)Low;
        }
        /// <summary>
        /// Low keeps the low 32 bits and High the rest; for example 5000000000 gives High 1 and Low
        /// 705032704.
        /// </summary>
        public static LARGE_INTEGER FromInt64(Int64 value)
        {
            return new LARGE_INTEGER
            {
                Low = (Int32)value,
                High = (Int32)(value >> 32)
            };
        }
    }


    class ipcllib32 : ipcllib_if
    {
        /// <summary>
        /// Ansi marshaling passes paths as single-byte strings, so characters outside the current
        /// code page cannot reach the native side unchanged.
        /// </summary>
        [DllImport("ipcllib.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclExtractTIFFImage")]
        private static extern int ipclExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI, out int pixelDepth);

        [DllImport("ipcllib.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclExtractPDFImage")]
        private static extern int ipclExtractPDFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI);

        [DllImport("ipcllib.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclGetFileInfo")]
        private static extern int ipclGetFileInfo(string fileName, out LARGE_INTEGER fileSize, out int images,
            out int compression, out int xDPI, out int yDPI);

        /// <summary>
        /// The native code returns zero on success; any other value becomes false and the code is
        /// lost.
        /// </summary>
        public bool ExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI, out int pixelDepth)
        {
            return ipclExtractTIFFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI, out yDPI,
                out pixelDepth) == 0;
        }

        public bool ExtractPDFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI)
        {
            return ipclExtractPDFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI,
                out yDPI) == 0;
        }

        public bool GetFileInfo(string file, out long fileSize, out int images, out int compression, out int xDPI,
            out int yDPI)
        {
            bool ok = false;
            // Gives fileSize a value on failure; the other out values come from the native call
            // either way.
            fileSize = 0;
            LARGE_INTEGER size;
            if (ipclGetFileInfo(file, out size, out images, out compression, out xDPI, out yDPI) == 0)
            {
                // QuadPart reads all 64 bits directly, so sizes above 0x7FFFFFFF survive on 32-bit
                // systems.
                fileSize = size.QuadPart;
                ok = true;
            }

            return ok;
        }
    }

    class ipcllib64 : ipcllib_if
    {
        /// <summary>
        /// Same entry points as the 32-bit class, loaded from the 64-bit DLL.
        /// </summary>
        [DllImport("ipcllib64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclExtractTIFFImage")]
        private static extern int ipclExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI, out int pixelDepth);

        [DllImport("ipcllib64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclExtractPDFImage")]
        private static extern int ipclExtractPDFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI);

        [DllImport("ipcllib64.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi,
            EntryPoint = "ipclGetFileInfo")]
        private static extern int ipclGetFileInfo(string fileName, out LARGE_INTEGER fileSize, out int images,
            out int compression, out int xDPI, out int yDPI);

        public bool ExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI, out int pixelDepth)
        {
            return ipclExtractTIFFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI, out yDPI,
                out pixelDepth) == 0;
        }

        public bool ExtractPDFImage(string sourceFile, string destinationFile, int imageIndex,
            out int compressionType, out int xDPI, out int yDPI)
        {
            return ipclExtractPDFImage(sourceFile, destinationFile, imageIndex, out compressionType, out xDPI,
                out yDPI) == 0;
        }

        public bool GetFileInfo(string file, out long fileSize, out int images, out int compression, out int xDPI,
            out int yDPI)
        {
            bool ok = false;
            fileSize = 0;
            LARGE_INTEGER size;
            // Returns true only when the native call returns zero; fileSize stays 0 otherwise.
            if (ipclGetFileInfo(file, out size, out images, out compression, out xDPI, out yDPI) == 0)
            {
                fileSize = size.QuadPart;
                ok = true;
            }

            return ok;
        }
    }
}
