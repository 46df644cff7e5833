/*
 * Picks a reader for an image file by sniffing its first bytes, then pulls single pages out
 * through the native ipcllib wrapper. Open tries each format probe in list order and returns the
 * first non-null image, or null when no signature matches. After Open, a caller calls SetPage with
 * an image index; on success Page names a temporary TIFF that holds that page, and the
 * compression, resolution and, for TIFF, pixel depth describe it. Every image writes to the same
 * temporary file name, so each SetPage call overwrites the page extracted before it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MelsaRia.IRDPrint
{
    abstract class x9Image
    {
        public string File { get; protected set; }
        public string Page { get; protected set; }
        protected int page;
        public int PixelDepth { get; protected set; }
        public int xDPI { get; protected set; }
        public int yDPI { get; protected set; }

        internal CompressionType CompressionType { get; set; }

        public abstract bool SetPage(int page);

        public x9Image(string filename)
        {
            File = filename;
            page = 0;
            CompressionType = CompressionType.None;
            PixelDepth = 1;
            xDPI = 0;
            yDPI = 0;
        }

        /// <summary>
        /// Forwards the stored file name to the native library; the out values go to the caller
        /// only and do not update the xDPI, yDPI or CompressionType properties.
        /// </summary>
        public bool GetFileInfo(out long cbFile, out int images, out int compression, out int xDPI, out int yDPI)
        {
            return ipcllib.GetFileInfo(File, out cbFile, out images, out compression, out xDPI, out yDPI);
        }

        /// <summary>
        /// Order sets priority: TIFF is probed first, then PDF. A new format joins by adding its
        /// static Open here.
        /// </summary>
        private static List<fnOpen> OpenDelegates = new List<fnOpen>
        {
            x9TIF_Image.Open,
            x9PDF_Image.Open
        };

        /// <summary>
        /// Each probe opens the file again, so a missing or locked file throws from the first probe
        /// instead of returning null.
        /// </summary>
        public static x9Image Open(string filename)
        {
            foreach (fnOpen opener in OpenDelegates)
            {
                x9Image img = opener(filename);
                if (img != null)
                    return img;
            }

            return null;
        }
    }

    class x9PDF_Image : x9Image
    {
        public x9PDF_Image(string filename) : base(filename)
        {
        }

        public static x9Image Open(string filename)
        {
            Byte[] PDFHeader = new Byte[] {0x25, 0x50, 0x44, 0x46}; // '%', 'P', 'D', 'F'
            // FileShare.ReadWrite lets the probe read a file that another process still has open
            // for writing.
            using (BinaryReader reader = new BinaryReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Byte[] startBytes = reader.ReadBytes(PDFHeader.Length);
                // ReadBytes returns fewer bytes for a file shorter than the header, so the
                // comparison fails and the probe returns null.
                if (startBytes.SequenceEqual(PDFHeader))
                {
                    return new x9PDF_Image(filename);
                }
            }

            return null;
        }

        public override bool SetPage(int imageIndex)
        {
            // Fixed name in the temp folder, shared with the TIFF reader, so each extraction
            // replaces the last one.
            Page = Path.Combine(Path.GetTempPath(), "printbatch.tif");
            int compressionType, xDPI, yDPI;
            bool ok = ipcllib.ExtractPDFImage(File, Page, imageIndex, out compressionType, out xDPI, out yDPI);
            // Page is set before the call, but format data changes only on success; PixelDepth is
            // never set here and keeps its earlier value, 1 unless changed elsewhere.
            if (ok)
            {
                CompressionType = (CompressionType)compressionType;
                this.xDPI = xDPI;
                this.yDPI = yDPI;
            }

            return ok;
        }
    }

    class x9TIF_Image : x9Image
    {
        private x9TIF_Image(string filename)
            : base(filename)
        {
        }

        public static x9Image Open(string filename)
        {
            // TIFF byte-order marks followed by the value 42, stored in the matching byte order.
            Byte[] TIFF_LittleEndian = new Byte[] {0x49, 0x49, 0x2A, 0}; // 'II'
            Byte[] TIFF_BigEndian = new Byte[] {0x4D, 0x4D, 0, 0x2A}; // 'MM'

            using (BinaryReader reader = new BinaryReader(new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                var startBytes = reader.ReadBytes(TIFF_LittleEndian.Length);
                if (startBytes.SequenceEqual(TIFF_LittleEndian) || startBytes.SequenceEqual(TIFF_BigEndian))
                {
                    return new x9TIF_Image(filename);
                }
            }

            return null;
        }

        public override bool SetPage(int imageIndex)
        {
            Page = Path.Combine(Path.GetTempPath(), "printbatch.tif");
            int compressionType, xDPI, yDPI, pixelDepth;
            bool ok = ipcllib.ExtractTIFFImage(File, Page, imageIndex, out compressionType, out xDPI, out yDPI,
                out pixelDepth);
            // On failure Page already points at the temporary name while the other properties keep
            // the values of the previous page.
            if (ok)
            {
                CompressionType = (CompressionType)compressionType;
                this.xDPI = xDPI;
                this.yDPI = yDPI;
                PixelDepth = pixelDepth;
            }

            return ok;
        }
    }
}
