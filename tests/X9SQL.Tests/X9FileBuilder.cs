/*
 * Builds X9 test files in memory as a list of raw record bodies, then writes each one behind a
 * 4-byte length in the chosen byte order. Add joins fixed-width field texts and encodes them with
 * the encoding in force at the time of the call, so Ebcdic must be set before records are added.
 * Item and Image build the per-item records, and Standard assembles a complete small file. N and A
 * pad numbers and text to their field widths, and Insert and RemoveAt edit the list by record
 * position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace X9SQL.Tests
{
    /// <summary>
    /// Writes a small X9.37 file: each record behind a 4-byte length, its text in EBCDIC (code
    /// page 037) or ASCII.
    /// </summary>
    class X9FileBuilder
    {
        /// <summary>
        /// Fixed byte patterns for the two image bodies, 300 and 200 bytes long; the byte cast
        /// wraps, so i * 7 runs past 255 and starts over.
        /// </summary>
        public static readonly byte[] FrontImage = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
        public static readonly byte[] SecondImage = Enumerable.Range(0, 200).Select(i => (byte)(i * 3 + 1)).ToArray();

        public bool Ebcdic = true;
        public bool BigEndian = true;
        readonly List<byte[]> m_records = new List<byte[]>();

        /// <summary>
        /// Read at every Add and Insert, so changing Ebcdic later affects only records added after
        /// the change.
        /// </summary>
        Encoding Enc { get { return Ebcdic ? Encoding.GetEncoding(37) : Encoding.ASCII; } }

        public X9FileBuilder Add(params string[] fields)
        {
            return AddBytes(Enc.GetBytes(string.Concat(fields)));
        }

        public X9FileBuilder AddBytes(byte[] record)
        {
            m_records.Add(record);
            return this;
        }

        /// <summary>
        /// N zero-fills on the left, so N(7, 10) is 0000000007, and a longer value is not cut; A
        /// pads with spaces on the right and then cuts to len.
        /// </summary>
        public static string N(long v, int len) { return v.ToString().PadLeft(len, '0'); }
        public static string A(string s, int len) { return s.PadRight(len).Substring(0, len); }

        public X9FileBuilder Item(string aux, string rt8, string cd, string onUs, long cents, string seq, byte[] image)
        {
            // Fields go in record order, with the amount as ten digits of cents and the sequence
            // number padded to 15.
            Add("25", A(aux, 15), " ", rt8, cd, A(onUs, 20), N(cents, 10), A(seq, 15), "G", "0", "1", "Y", "02", "0", "B");
            Add("26", "1", "987654320", "20240315", A(seq, 15), A("55501", 18), A("", 5), A("ACME", 15), "N", "0", "0", " ", "   ");
            Add("28", "01", "123456780", "20240315", A(seq, 15), "N", "0", "0", " ", A("", 15), A("", 25));
            // Each item ends with a front image, side 0.
            return Image("0", seq, image);
        }

        /// <summary>An image view: its detail (50, view side 0 front, 1 rear) and data (52) records.</summary>
        public X9FileBuilder Image(string side, string seq, byte[] image)
        {
            // The seven-digit image length here is the image's byte count, the same value that
            // ends the 52 header.
            Add("50", "1", "987654320", "20240315", "00", "00", N(image.Length, 7), side, "00", "0", "00", "00000", "0000000", "0000000", "0", A("", 8), A("", 15));
            // Only the 52 text header is encoded; the raw image bytes follow it unencoded.
            byte[] head = Enc.GetBytes("52" + "987654320" + "20240315" + "01" + A(seq, 15) + A("", 16) + A("", 16) + A("", 16) + "0" + "0000000000000000" + "0000" + "00000" + N(image.Length, 7));
            return AddBytes(head.Concat(image).ToArray());
        }

        public void RemoveAt(int index, int count) { m_records.RemoveRange(index, count); }

        /// <summary>Puts another builder's records in at index.</summary>
        public X9FileBuilder Insert(int index, X9FileBuilder other)
        {
            // The other builder's byte arrays are shared, not copied.
            m_records.InsertRange(index, other.m_records);
            return this;
        }

        /// <summary>
        /// A file header, one cash letter with one bundle of two items (addenda A and C, a front
        /// image each) and the controls.
        /// </summary>
        public static X9FileBuilder Standard(bool ebcdic = true, bool bigEndian = true)
        {
            X9FileBuilder b = new X9FileBuilder { Ebcdic = ebcdic, BigEndian = bigEndian };
            b.Add("01", "03", "T", "123456780", "987654320", "20240315", "1200", "N", A("DEST BANK", 18), A("ORIGIN BANK", 18), "A", "US", "    ", " ");
            b.Add("10", "01", "123456780", "987654320", "20240315", "20240315", "1200", "I", "G", A("CL000001", 8), A("CONTACT", 14), "5555550100", "C", " ", " ", " ");
            b.Add("20", "01", "123456780", "987654320", "20240315", "20240315", A("B00001", 10), "0001", "01", "987654320", A("", 5), A("", 12));
            b.Item("", "12345678", "0", "12345678/1001", 12345, "000000000000001", FrontImage);
            b.Item("2002", "11122233", "3", "4444/2002", 7, "000000000000002", SecondImage);
            // The controls carry the two items' totals: 2 items and 12345 + 7 = 12352 cents.
            b.Add("70", "0002", N(12352, 12), N(12352, 12), "00002", A("", 20), A("", 25));
            b.Add("90", "000001", "00000002", N(12352, 14), "000000002", A("ECE BANK", 18), "20240315", A("", 15));
            // The file control counts 16 records: 3 headers, 5 per item and 3 controls.
            b.Add("99", "000001", "00000016", "00000002", N(12352, 16), A("CONTACT", 14), "5555550100", A("", 16));
            return b;
        }

        public void Insert(int index, params string[] fields)
        {
            // Unlike Add, this returns nothing, so it can't be chained.
            m_records.Insert(index, Enc.GetBytes(string.Concat(fields)));
        }

        public string Write(string path)
        {
            using (FileStream fs = File.Create(path))
            {
                foreach (byte[] r in m_records)
                {
                    // BitConverter gives the machine's byte order, so the length is reversed only
                    // when that differs from the one wanted, e.g. on a little-endian machine with
                    // BigEndian true.
                    byte[] len = BitConverter.GetBytes(r.Length);
                    if (BitConverter.IsLittleEndian == BigEndian)
                        Array.Reverse(len);
                    fs.Write(len, 0, 4);
                    fs.Write(r, 0, r.Length);
                }
            }
            return path;
        }
    }
}
