/*
 * Decodes one glyph record from a byte array into a WorkImage bitmap, given the font's DPI and the
 * DPI it will be rendered at. The constructor reads big-endian 16-bit header fields for position,
 * size and advance. If there is data past the 16-byte header, it unpacks the rows, either
 * uncompressed or run-length encoded, into a buffer whose rows are padded to 4 bytes. A record
 * with no data past the header, or one whose decoding throws, leaves Bitmap null while the metrics
 * are still set.
 */
using System;

namespace MelsaRia.IRDPrint.x9Out
{
    class x9Glyph
    {
        private WorkImage m_bmp;

        public WorkImage Bitmap { get { return m_bmp; } }
        public int DX { get; private set; }
        public int Height { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }

        /// <summary>
        /// The array must hold at least 16 bytes; the header reads happen outside the try, so a
        /// shorter array throws from the constructor. Byte 3 selects the row format, and bytes 6 to
        /// 15 hold Left, Top, Width, Height and DX as big-endian pairs, e.g. bytes 0x01 0x2C give
        /// 300.
        /// </summary>
        public x9Glyph(byte[] b, int fontDPI, int renderDPI)
        {
            int format = b[3];
            Left = (b[6] << 8) | b[7];
            Top = (b[8] << 8) | b[9];
            Width = (b[10] << 8) | b[11];
            Height = (b[12] << 8) | b[13];
            DX = (b[14] << 8) | b[15];

            // Default is a space, or an un-located glyph
            if (b.Length > 16)
            {
                // Source rows are packed to whole bytes: Width 20 gives (20+7)/8 = 3 bytes per
                // row.
                int widthBytes = (Width + 7) / 8;
                try
                {
                    // Destination rows are padded to a multiple of 32 bits: Width 20 gives
                    // ((20+31)/32)*4 = 4 bytes, so each row ends with one byte of zeros.
                    int bmpWidthBytes = ((Width + 31) / 32) * 4;
                    byte[] bmp = new byte[bmpWidthBytes * Height];
                    for (int i = 0; i < bmp.Length; i++)
                        bmp[i] = 0;
                    // A format other than 1 or 2 leaves the buffer all zeros, and a blank
                    // WorkImage of full size is still built.
                    switch (format)
                    {
                        // Uncompressed glyph
                        case 1:
                            int destStartOffset = 0;
                            // Format 1 copies each source row from offset 16 + y*widthBytes into
                            // the start of its padded destination row.
                            for (int y = 0; y < Height; y++)
                            {
                                Array.Copy(b, y * widthBytes + 16, bmp, destStartOffset, widthBytes);
                                destStartOffset+=bmpWidthBytes;
                            }
                            break;
                        // RLE-compressed glyph
                        case 2:
                            // Format 2 encodes each row as a repeat byte (copies minus one), then
                            // run lengths that alternate between unset and set pixels, starting
                            // with unset. The runs must sum to at least Width.
                            int bmpOffset = 0;
                            byte[] scanLine = new byte[bmpWidthBytes];
                            int offset = 16;
                            while (offset < b.Length)
                            {
                                // A stored 0 means the row appears once, and 2 means it appears
                                // three times.
                                int repeat = b[offset++] + 1;
                                byte work = 0;
                                int workBits = 0;
                                int workByteIndex = 0;
                                bool currentColor = true;
                                int colIndex = 0;
                                while (colIndex < Width)
                                {
                                    int colRun = (int)b[offset++];
                                    while (colRun > 0)
                                    {
                                        // A run that would cross a byte boundary is split. With 5
                                        // bits already pending and a run of 6, the first step
                                        // takes 3 bits and closes the byte; the remaining 3 go
                                        // into the next byte.
                                        int runBits = ((workBits + colRun) > 8) ? (8 - workBits) : colRun;
                                        if (!currentColor)
                                        {
                                            // Builds runBits ones and shifts them below the bits
                                            // already pending, most significant bit first. With
                                            // workBits 3 and runBits 4, the mask 0x0F is shifted
                                            // left by 1 to 0x1E, which sets bits 3 to 6 from the
                                            // left.
                                            byte n = (byte)((1 << runBits) - 1);
                                            if (((workBits + runBits)) < 8)
                                            {
                                                n <<= 8 - ((workBits + runBits));
                                            }
                                            work |= n;
                                        }
                                        if ((workBits + runBits) == 8)
                                        {
                                            scanLine[workByteIndex++] = work;
                                            workBits = 0;
                                            work = 0;
                                        }
                                        else
                                            workBits = workBits + runBits;
                                        colRun -= runBits;
                                        colIndex += runBits;
                                    }
                                    // The color flips after every run, so a run length of 0
                                    // switches color without consuming any pixels.
                                    currentColor = !currentColor;
                                }
                                // Flushes a partly filled last byte. For Width 10 with runs 3, 4
                                // and 3, the row is 0x1E, 0x00.
                                if (workBits > 0)
                                {
                                    scanLine[workByteIndex++] = work;
                                    workBits = 0;
                                    work = 0;
                                }
                                // The same decoded scanLine is copied into consecutive destination
                                // rows.
                                for (int i = 0; i < repeat; i++)
                                {
                                    Array.Copy(scanLine, 0, bmp, bmpOffset * bmpWidthBytes, bmpWidthBytes);
                                    bmpOffset++;
                                }
                            }
                            break;
                    }
                    // The padded buffer, size and both DPIs are handed to WorkImage, which is the
                    // only place the bitmap is built.
                    m_bmp = new WorkImage(Width, Height, bmp, fontDPI, renderDPI);
                }
                catch (Exception e)
                {
                    // Decode errors are only traced, and m_bmp stays null.
                    x9Trace.WriteLine(e);
                    x9Trace.WriteLine(e.StackTrace);
                }
            }
        }
    }
}
