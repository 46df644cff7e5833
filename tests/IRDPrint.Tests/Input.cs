using System;
using System.IO;
using System.Text;

namespace IRDPrint.Tests
{
    /// <summary>
    /// Test input: a fresh folder, the smallest X9.37 file of one check, and IRD side images.
    /// </summary>
    static class Input
    {
        public static string Folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "IRDPrint.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Records 01, 10, 20, 25, 70, 90, 99, each 80 ASCII characters behind a 4-byte big-endian length.
        /// </summary>
        public static string X9(string dir)
        {
            string[] records = { "0103T12345678012345678020240102", "1001123456780123456780", "2001123456780123456780",
                                 "25    12345678 1234567890/0000012345", "7000010000000001234500", "900000000100000001", "990000000100000001" };
            string file = Path.Combine(dir, "sample.x9");
            using (FileStream fs = File.Create(file))
                foreach (string r in records)
                {
                    byte[] rec = Encoding.ASCII.GetBytes(r.PadRight(80));
                    fs.Write(new byte[] { 0, 0, 0, 80 }, 0, 4);
                    fs.Write(rec, 0, rec.Length);
                }
            return file;
        }

        /// <summary>
        /// An IRD side image as the print engine leaves it: a 1-bit TIFF, 8.5 x 3.67 in at 100 DPI,
        /// white with a black bar across its top half when dark is set.
        /// </summary>
        public static string Tif(string dir, string name, bool dark = true)
        {
            const int w = 850, h = 367, dpi = 100, stride = (w + 7) / 8;
            byte[] pixels = new byte[stride * h];
            for (int y = 0; dark && y < h / 2; y++)
                for (int x = 0; x < stride; x++)
                    pixels[y * stride + x] = 0xFF;
            ushort[,] tags = { { 256, 4, w }, { 257, 4, h }, { 258, 3, 1 }, { 259, 3, 1 }, { 262, 3, 0 }, { 273, 4, 8 },
                               { 277, 3, 1 }, { 278, 4, h }, { 279, 4, 0 }, { 282, 5, 0 }, { 283, 5, 0 }, { 296, 3, 2 } };
            int n = tags.GetLength(0), rational = 8 + 2 + 12 * n + 4, data = rational + 8;
            string file = Path.Combine(dir, name);
            using (BinaryWriter bw = new BinaryWriter(File.Create(file)))
            {
                bw.Write(new byte[] { 0x49, 0x49, 42, 0 });
                bw.Write(8);
                bw.Write((ushort)n);
                for (int i = 0; i < n; i++)
                {
                    ushort tag = tags[i, 0], type = tags[i, 1];
                    int value = tag == 273 ? data : tag == 279 ? pixels.Length : tag == 282 || tag == 283 ? rational : tags[i, 2];
                    bw.Write(tag); bw.Write(type); bw.Write(1);
                    if (type == 3) { bw.Write((ushort)value); bw.Write((ushort)0); } else bw.Write(value);
                }
                bw.Write(0);
                bw.Write(dpi); bw.Write(1);
                bw.Write(pixels);
            }
            return file;
        }
    }
}
