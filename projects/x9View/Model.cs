// Added for x9View: the viewer's file model - an X9.37 file read record by record (01, 10, 20, 25,
// 50, 52, 61, 99), with the file header/control values, their calculated counterparts, the items'
// MICR lines (editable in memory) and their image views.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using MelsaRia.x9IF;
using x9View.Fields;

namespace MelsaRia.x9IF
{
    /// <summary>The five MICR fields of an item and whether each is malformed.</summary>
    public interface IMICR
    {
        /// <summary>
        /// x9Micr implements these over a check detail record: each getter returns the raw
        /// fixed-width slice of the record text, blanks included, and each setter sizes the value
        /// to the field width before writing it into that same text.
        /// </summary>
        string AuxilliaryOnUs { get; set; }
        string Epc { get; set; }
        string RouteNumber { get; set; }
        string OnUs { get; set; }
        string Amount { get; set; }
        /// <summary>
        /// IsBad is true when any of the five per-field checks is true.
        /// </summary>
        bool IsBad { get; }
        bool IsBad_AuxOnUs { get; }
        bool IsBad_Epc { get; }
        bool IsBad_RouteNumber { get; }
        bool IsBad_OnUs { get; }
        bool IsBad_Amount { get; }
    }
}

namespace x9View
{
    /// <summary>
    /// None means the file has no length prefixes; BigEndian and LittleEndian give the byte order
    /// of each 4-byte prefix, as chosen by ImageFile.Load.
    /// </summary>
    public enum ByteOrder { None, BigEndian, LittleEndian }

    /// <summary>
    /// Load picks EBCDIC, decoded with code page 37, or ASCII from the first byte of the first
    /// record.
    /// </summary>
    public enum CodePage { EBCDIC, ASCII }

    /// <summary>An X9 standard, named by the file header's standard level.</summary>
    public class Standard
    {
        /// <summary>
        /// Matched by exact Code against the header's standard level, the two characters at
        /// position 3; none of these is the Canadian standard.
        /// </summary>
        private static readonly Standard[] s_known =
        {
            new Standard("03", "X9.37 DSTU 2003", false),
            new Standard("20", "X9.100-187 2008", false),
            new Standard("30", "X9.100-187 2013", false),
            new Standard("35", "X9.100-187 2016", false),
        };

        public Standard(string code, string description, bool is180)
        {
            Code = code;
            Description = description;
            Is180 = is180;
        }

        public string Code { get; }
        public string Description { get; }
        public bool Is180 { get; }

        /// <summary>Canadian files follow X9.100-180; others are looked up by level, unknown levels are plain X9.37.</summary>
        public static Standard For(string level, string country)
        {
            // The country wins over the level: level "35" with country "CA" still gives X9.100-180
            // with Is180 true.
            if (country == "CA")
                return new Standard("", "X9.100-180 (Canada)", true);
            // A level not in the table, or null when the file has no header record, falls back to
            // plain X9.37 with an empty Code.
            return s_known.FirstOrDefault(s => s.Code == level) ?? new Standard("", "X9.37", false);
        }
    }

    /// <summary>A node of the file tree: the file, a cash letter, a bundle or an item.</summary>
    public class x9EnumerableObject : IEnumerable<x9EnumerableObject>
    {
        /// <summary>
        /// Internal so ImageFile.Build can append cash letters, bundles and items as it walks the
        /// records; enumeration yields them in file order.
        /// </summary>
        internal readonly List<x9EnumerableObject> m_children = new List<x9EnumerableObject>();

        public x9EnumerableObject(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Protected set lets x9Item set its name after passing an empty one to the base
        /// constructor.
        /// </summary>
        public string Name { get; protected set; }

        public IEnumerator<x9EnumerableObject> GetEnumerator() => m_children.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_children.GetEnumerator();

        public override string ToString() => Name;
    }

    /// <summary>One record: its text (decoded) and, for image data records, the image bytes.</summary>
    internal class x9Record
    {
        /// <summary>
        /// For image data (52) records Text holds only the fields before the image and Data the
        /// image bytes; for other records Data stays null.
        /// </summary>
        public char[] Text;
        public byte[] Data;

        /// <summary>
        /// A record shorter than two characters gives a shorter type, which matches no case in
        /// Build.
        /// </summary>
        public string Type => new string(Text, 0, Math.Min(2, Text.Length));

        /// <summary>Field at 1-based position pos, len characters.</summary>
        public string Field(int pos, int len)
        {
            // pos is 1-based; a field that starts past the end is empty and one that runs off the
            // end is cut short, e.g. Field(74, 10) on 80 characters returns 7.
            if (pos - 1 >= Text.Length)
                return "";
            return new string(Text, pos - 1, Math.Min(len, Text.Length - pos + 1));
        }

        /// <summary>
        /// Writes exactly len characters in place, so value must be at least len long and the field
        /// must lie inside Text; the x9Micr setters pass values already sized to len.
        /// </summary>
        public void SetField(int pos, int len, string value)
        {
            for (int i = 0; i < len; i++)
                Text[pos - 1 + i] = value[i];
        }
    }

    /// <summary>The file header (01) and control (99) values with the counts and sums found in the records.</summary>
    public class x9File : x9EnumerableObject
    {
        internal x9File(ImageFile file, x9Record header, x9Record control) : base(Path.GetFileName(file.FileName))
        {
            ImageFile = file;
            if (header != null)
            {
                int rev;
                // A non-numeric level leaves Revision at 0.
                int.TryParse(header.Field(3, 2), out rev);
                Revision = rev;
                DestinationRoutingNumber = header.Field(6, 9);
                OriginRoutingNumber = header.Field(15, 9);
                CreateDate = new x9Date(header.Field(24, 8));
                CreateTime = new x9Time(header.Field(32, 4));
                DestinationName = header.Field(37, 18).Trim();
                OriginName = header.Field(55, 18).Trim();
                Country = header.Field(74, 2).Trim();
            }
            else
            {
                // Without a header the date and time have empty text and a null Value, and the
                // name and routing fields stay null.
                CreateDate = new x9Date("");
                CreateTime = new x9Time("");
            }
            if (control != null)
            {
                int n;
                // n is reused for each count; a field that does not parse gives 0.
                int.TryParse(control.Field(3, 6), out n); CashLetterCount = n;
                int.TryParse(control.Field(9, 8), out n); RecordCount = n;
                int.TryParse(control.Field(17, 8), out n); ItemCount = n;
                // The control total is 16 digits in cents, e.g. "0000000000012550" is 125.50.
                Amount = new x9Amount(control.Field(25, 16));
                OriginContact = control.Field(41, 14).Trim();
                OriginPhone = control.Field(55, 10).Trim();
            }
            else
                Amount = new x9Amount("");
        }

        public ImageFile ImageFile { get; }
        public int Revision { get; }
        /// <summary>
        /// Follows the Standard that Build chose from the header's country, so a country of "CA"
        /// makes every display Canadian style.
        /// </summary>
        public bool IsCanadian => ImageFile.Standard.Is180;
        public x9Date CreateDate { get; }
        public x9Time CreateTime { get; }
        public string Country { get; }
        public string OriginRoutingNumber { get; }
        public string OriginName { get; }
        public string OriginContact { get; }
        public string OriginPhone { get; }
        public string DestinationRoutingNumber { get; }
        public string DestinationName { get; }

        public int CashLetterCount { get; }
        /// <summary>
        /// Each _Calculated value is set by ImageFile.Build from the records themselves, to set
        /// beside the value the control record states.
        /// </summary>
        public int CashLetterCount_Calculated { get; internal set; }
        public int RecordCount { get; }
        public int RecordCount_Calculated { get; internal set; }
        public int ItemCount { get; }
        public int ItemCount_Calculated { get; internal set; }
        public x9Amount Amount { get; }
        public x9Amount Amount_Calculated { get; internal set; }

        /// <summary>Items whose External Processing Code is 6 (remotely created checks).</summary>
        public int RCC { get; internal set; }
        /// <summary>Remotely created checks in a file whose standard level predates the EPC 6 code (below 20).</summary>
        public int NonConformingRCC => Revision < 20 ? RCC : 0;

        /// <summary>A file with credit (61) records shows its debits and credits apart.</summary>
        public bool HasCreditAmount { get; internal set; }
        /// <summary>
        /// Both flags turn on together, when Build has seen at least one 61 record.
        /// </summary>
        public bool HasDebitAmount => HasCreditAmount;
        /// <summary>
        /// The debit side shows the control record's total; the credit side has no stored total and
        /// shows the sum Build calculated.
        /// </summary>
        public x9Amount DebitAmount => Amount;
        public x9Amount DebitAmount_Calculated { get; internal set; }
        public x9Amount CreditAmount => CreditAmount_Calculated;
        public x9Amount CreditAmount_Calculated { get; internal set; }
    }

    /// <summary>A check detail (25) record with its image views.</summary>
    public class x9Item : x9EnumerableObject
    {
        /// <summary>
        /// Front view image bytes in record order; AddView drops back views.
        /// </summary>
        private readonly List<byte[]> m_front = new List<byte[]>();

        /// <summary>
        /// The record itself backs the MICR, so MICR edits change its text in memory; the name uses
        /// the 15 characters at position 58.
        /// </summary>
        internal x9Item(x9Record record) : base("")
        {
            MICR = new x9Micr(record);
            Name = "Item " + record.Field(58, 15).Trim();
        }

        /// <summary>
        /// Whether a view is the front comes from the view detail (50) record that Build saw before
        /// this 52 record.
        /// </summary>
        internal void AddView(bool front, byte[] data)
        {
            if (front)
                m_front.Add(data);
        }

        public IMICR MICR { get; }

        /// <summary>The index-th front image view, or null when the item has none.</summary>
        public WorkImage Front(int index)
        {
            // Each call makes a new WorkImage that the caller must dispose, as AMPLIB.ShowPopup
            // does.
            return index < m_front.Count ? new WorkImage(m_front[index]) : null;
        }
    }

    /// <summary>The MICR line of a check detail record, read from and written to the record's fields.</summary>
    internal class x9Micr : IMICR
    {
        /// <summary>
        /// Shared with the record list ImageFile loaded; setters change this record in place and
        /// nothing here writes it back to the file.
        /// </summary>
        private readonly x9Record m_rec;

        public x9Micr(x9Record rec)
        {
            m_rec = rec;
        }

        // Record 25: Auxiliary On-Us 3-17, EPC 18, payor routing number and check digit 19-27,
        // On-Us 28-47, amount 48-57. Text fields are right justified and blank filled; the amount
        // is zero filled.
        public string AuxilliaryOnUs { get { return m_rec.Field(3, 15); } set { m_rec.SetField(3, 15, Fit(value, 15, ' ')); } }
        /// <summary>
        /// A value longer than one character keeps only its last character.
        /// </summary>
        public string Epc { get { return m_rec.Field(18, 1); } set { m_rec.SetField(18, 1, Fit(value, 1, ' ')); } }
        /// <summary>
        /// Unlike the other fields the routing number is left justified: padded on the right and
        /// cut to its first nine characters.
        /// </summary>
        public string RouteNumber { get { return m_rec.Field(19, 9); } set { m_rec.SetField(19, 9, (value ?? "").PadRight(9).Substring(0, 9)); } }
        public string OnUs { get { return m_rec.Field(28, 20); } set { m_rec.SetField(28, 20, Fit(value, 20, ' ')); } }
        /// <summary>
        /// Zero filled, so "125" is stored as "0000000125".
        /// </summary>
        public string Amount { get { return m_rec.Field(48, 10); } set { m_rec.SetField(48, 10, Fit(value, 10, '0')); } }

        /// <summary>
        /// Trims, keeps the rightmost len characters when too long, otherwise pads on the left:
        /// Fit("12345", 3, ' ') is "345" and Fit("7", 4, '0') is "0007".
        /// </summary>
        private static string Fit(string value, int len, char fill)
        {
            value = (value ?? "").Trim();
            return value.Length > len ? value.Substring(value.Length - len) : value.PadLeft(len, fill);
        }

        public bool IsBad_AuxOnUs => !AuxilliaryOnUs.All(c => char.IsDigit(c) || c == ' ' || c == '-');
        /// <summary>
        /// A blank or a single digit is accepted.
        /// </summary>
        public bool IsBad_Epc => !(Epc == " " || char.IsDigit(Epc[0]));
        public bool IsBad_OnUs => !OnUs.All(c => char.IsDigit(c) || c == ' ' || c == '-' || c == '/');
        /// <summary>
        /// Since the amount is zero filled, any blank in it makes it bad.
        /// </summary>
        public bool IsBad_Amount => !Amount.All(char.IsDigit);

        /// <summary>Nine digits whose ABA checksum (weights 3, 7, 1) is a multiple of 10.</summary>
        public bool IsBad_RouteNumber
        {
            get
            {
                string rn = RouteNumber;
                // A short record can give fewer than nine characters, which counts as bad.
                if (rn.Length != 9 || !rn.All(char.IsDigit))
                    return true;
                // Example: 011000015 gives 0+7+1+0+0+0+0+7+5 = 20, a multiple of 10, so it is
                // accepted.
                int[] w = { 3, 7, 1, 3, 7, 1, 3, 7, 1 };
                int sum = 0;
                for (int i = 0; i < 9; i++)
                    sum += (rn[i] - '0') * w[i];
                return sum % 10 != 0;
            }
        }

        public bool IsBad => IsBad_AuxOnUs || IsBad_Epc || IsBad_RouteNumber || IsBad_OnUs || IsBad_Amount;
    }

    /// <summary>An image view's data (TIFF), opened as a System.Drawing image.</summary>
    public class WorkImage : IDisposable
    {
        /// <summary>
        /// Kept open for the image's lifetime because Image.FromStream reads from the stream after
        /// loading; callers who need the picture after Dispose copy it first, as AMPLIB.ShowPopup
        /// does with new Bitmap.
        /// </summary>
        private readonly MemoryStream m_stream;
        private Image m_image;

        public WorkImage(byte[] data)
        {
            // Wraps the record's array without copying, read-only.
            m_stream = new MemoryStream(data, false);
        }

        /// <summary>
        /// Decoded on first access only; data that is not a readable image throws at that point,
        /// not in the constructor.
        /// </summary>
        public Image Image => m_image ?? (m_image = Image.FromStream(m_stream));

        public void Dispose()
        {
            m_stream.Dispose();
        }
    }

    /// <summary>An X9.37 file: records with or without 4-byte length prefixes, in EBCDIC or ASCII.</summary>
    public class ImageFile
    {
        /// <summary>
        /// Only check detail (25) items, in file order; GetItem and GetItemIndex use these indices
        /// and leave credits (61) out.
        /// </summary>
        private readonly List<x9Item> m_items = new List<x9Item>();

        public ImageFile(string fileName)
        {
            FileName = fileName;
            // The whole file is read into memory and parsed before the constructor returns.
            Load(File.ReadAllBytes(fileName));
        }

        public string FileName { get; }
        public ByteOrder ByteOrder { get; private set; }
        public CodePage CodePage { get; private set; }
        public Standard Standard { get; private set; }
        public bool UseLengths { get; private set; }
        public string ADD_Header { get; private set; }
        public x9EnumerableObject Root { get; private set; }
        /// <summary>
        /// Counts only 25 records, while ItemCount_Calculated also counts 61 credits.
        /// </summary>
        public int ItemCount => m_items.Count;

        public x9Item GetItem(int index) => m_items[index];
        public int GetItemIndex(x9Item item) => m_items.IndexOf(item);

        private void Load(byte[] data)
        {
            // A record starts with "0".."9" or "$" (0x30..0x39, 0x24 in ASCII; 0xF0..0xF9, 0x5B in
            // EBCDIC); otherwise the file carries 4-byte record lengths.
            byte b0 = data.Length > 0 ? data[0] : (byte)0;
            // A prefixed file starts with a length byte instead: an 80-byte record starts 00 00 00
            // 50 big-endian or 50 00 00 00 little-endian.
            UseLengths = !((b0 >= 0x30 && b0 <= 0x39) || b0 == 0x24 || b0 >= 0xF0 || b0 == 0x5B);
            // Big-endian when the first two bytes are zero, as in 00 00 00 50.
            ByteOrder = !UseLengths ? ByteOrder.None : (data.Length > 3 && data[0] == 0 && data[1] == 0 ? ByteOrder.BigEndian : ByteOrder.LittleEndian);
            int start = UseLengths ? 4 : 0;
            // The code page is judged from the first byte after any prefix, with the same EBCDIC
            // digit and "$" test.
            CodePage = start < data.Length && (data[start] >= 0xF0 || data[start] == 0x5B) ? CodePage.EBCDIC : CodePage.ASCII;
            Encoding enc = CodePage == CodePage.EBCDIC ? Encoding.GetEncoding(37) : Encoding.ASCII;

            List<x9Record> records = new List<x9Record>();
            int pos = 0;
            while (pos < data.Length)
            {
                int len;
                if (UseLengths)
                {
                    // Fewer than four trailing bytes are ignored.
                    if (pos + 4 > data.Length)
                        break;
                    len = ByteOrder == ByteOrder.BigEndian
                        ? data[pos] << 24 | data[pos + 1] << 16 | data[pos + 2] << 8 | data[pos + 3]
                        : data[pos + 3] << 24 | data[pos + 2] << 16 | data[pos + 1] << 8 | data[pos];
                    pos += 4;
                }
                else
                    len = UnprefixedLength(data, pos, enc);
                // A length running past the end is cut to the bytes left, so the last record is
                // read short.
                len = Math.Min(len, data.Length - pos);
                records.Add(ReadRecord(data, pos, len, enc));
                pos += len;
            }
            Build(records);
        }

        /// <summary>Without prefixes a record is 80 characters, except image data (52) whose size is in its fields.</summary>
        private static int UnprefixedLength(byte[] data, int pos, Encoding enc)
        {
            // Image data: 101 bytes of fixed fields, then a 5-digit key length, the key, a 5-digit
            // signature length, the signature and a 7-digit image length; with no key or signature
            // and a 25000-byte image the record is 118 + 25000 = 25118.
            if (pos + 118 > data.Length || enc.GetString(data, pos, 2) != "52")
                return 80;
            // A length field that is not digits makes int.Parse throw a FormatException, which
            // ends the load.
            int keyLen = int.Parse(enc.GetString(data, pos + 101, 5));
            int sigLen = int.Parse(enc.GetString(data, pos + 106 + keyLen, 5));
            int imgLen = int.Parse(enc.GetString(data, pos + 111 + keyLen + sigLen, 7));
            return 118 + keyLen + sigLen + imgLen;
        }

        private static x9Record ReadRecord(byte[] data, int pos, int len, Encoding enc)
        {
            x9Record rec = new x9Record();
            // Needed in both modes, since with prefixes the length comes from the prefix and these
            // fields are read only here.
            if (len >= 118 && enc.GetString(data, pos, 2) == "52")
            {
                // Image view data: fields up to the image length are text, the image itself binary.
                int keyLen = int.Parse(enc.GetString(data, pos + 101, 5));
                int sigLen = int.Parse(enc.GetString(data, pos + 106 + keyLen, 5));
                int textLen = 118 + keyLen + sigLen;
                int imgLen = int.Parse(enc.GetString(data, pos + 111 + keyLen + sigLen, 7));
                rec.Text = enc.GetString(data, pos, textLen).ToCharArray();
                // The image is cut to the bytes the record actually holds.
                rec.Data = new byte[Math.Min(imgLen, len - textLen)];
                Array.Copy(data, pos + textLen, rec.Data, 0, rec.Data.Length);
            }
            else
                rec.Text = enc.GetString(data, pos, len).ToCharArray();
            return rec;
        }

        private void Build(List<x9Record> records)
        {
            // The first 01 and the last 99 record are used, whatever their position.
            x9Record header = records.FirstOrDefault(r => r.Type == "01");
            x9Record control = records.LastOrDefault(r => r.Type == "99");
            // A record starting "$$ADD" is kept as ADD_Header and left out of the calculated
            // record count.
            x9Record add = records.FirstOrDefault(r => new string(r.Text).StartsWith("$$ADD"));
            ADD_Header = add != null ? new string(add.Text).TrimEnd() : null;
            Standard = Standard.For(header?.Field(3, 2), header?.Field(74, 2).Trim());

            x9File file = new x9File(this, header, control);
            Root = file;
            // State carried from record to record: the current cash letter, bundle and item and
            // the side of the last view detail.
            x9EnumerableObject cashLetter = null, bundle = null;
            x9Item item = null;
            bool front = true;
            int cashLetters = 0, items = 0, rcc = 0, credits = 0;
            decimal debitSum = 0, creditSum = 0;
            foreach (x9Record r in records)
            {
                switch (r.Type)
                {
                    case "10":
                        cashLetters++;
                        cashLetter = new x9EnumerableObject("Cash Letter " + r.Field(45, 8).Trim());
                        file.m_children.Add(cashLetter);
                        // Cleared so items after a new cash letter do not attach to the previous
                        // cash letter's bundle.
                        bundle = null;
                        break;
                    case "20":
                        bundle = new x9EnumerableObject("Bundle " + r.Field(39, 10).Trim());
                        (cashLetter ?? file).m_children.Add(bundle);
                        break;
                    case "25":
                        items++;
                        item = new x9Item(r);
                        m_items.Add(item);
                        (bundle ?? cashLetter ?? file).m_children.Add(item);
                        if (item.MICR.Epc == "6")
                            rcc++;
                        // An amount that is not digits is not valid, has Value 0 and adds nothing.
                        debitSum += (decimal)new x9Amount(item.MICR.Amount);
                        break;
                    case "61":
                        items++;
                        credits++;
                        // The credit amount is 14 characters at position 48, in cents.
                        creditSum += (decimal)new x9Amount(r.Field(48, 14));
                        break;
                    case "50":
                        // "0" at position 32 marks the front; the flag holds until the next 50
                        // record.
                        front = r.Field(32, 1) == "0";
                        break;
                    case "52":
                        // Views attach to the latest 25 item, even after a 61 credit; views before
                        // any item are dropped.
                        item?.AddView(front, r.Data);
                        break;
                }
            }
            file.CashLetterCount_Calculated = cashLetters;
            file.RecordCount_Calculated = records.Count - (add != null ? 1 : 0);
            file.ItemCount_Calculated = items;
            file.RCC = rcc;
            file.HasCreditAmount = credits > 0;
            file.DebitAmount_Calculated = new x9Amount(debitSum);
            file.CreditAmount_Calculated = new x9Amount(creditSum);
            // The total is debits plus credits, e.g. 100.00 and 40.00 give 140.00.
            file.Amount_Calculated = new x9Amount(debitSum + creditSum);
        }
    }
}
