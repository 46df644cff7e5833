/*
 * Declares the delegates and the interface for inspecting image files. One query reports size,
 * image count, compression and resolution, and two calls extract one indexed image from a TIFF or
 * PDF into a file.
 */
using System.Runtime.InteropServices;
using System;

namespace MelsaRia.IRDPrint
{
    internal delegate x9Image fnOpen(string filename);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate bool ProgressCallback(IntPtr h);

    // Prefix to avoid overloading with x9TIF (and future other x9-specific types).
    internal interface ipcllib_if
    {
        bool GetFileInfo(string file, out long fileSize, out int images, out int compression, out int xDPI, out int yDPI);

        bool ExtractTIFFImage(string sourceFile, string destinationFile, int imageIndex, out int compressionType, out int xDPI, out int yDPI, out int pixelDepth);

        bool ExtractPDFImage(string sourceFile, string destinationFile, int imageIndex, out int compressionType, out int xDPI, out int yDPI);
    }
}
