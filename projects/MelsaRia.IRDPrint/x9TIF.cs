/*
 * Gets TIFF file information through the native wrapper, turning any exception, such as a native
 * library that fails to load, into a false result with every out value set to zero.
 */
using System;

namespace MelsaRia.IRDPrint
{
    class x9TIF
    {
        public static bool GetFileInfo(string file, out long fileSize, out int images, out int compression,
            out int xDPI, out int yDPI)
        {
            bool ok = false;
            try
            {
                // ok stays false if the call throws, so the caller sees failure instead of the
                // exception.
                ok = ipcllib.GetFileInfo(file, out fileSize, out images, out compression, out xDPI, out yDPI);
            }
            catch (Exception)
            {
                fileSize = 0;
                images = 0;
                compression = 0;
                xDPI = 0;
                yDPI = 0;
            }

            return ok;
        }

        public int Print(string tifFile, int imageIndex, string printer)
        {
            return 0;
        }
    }
}
