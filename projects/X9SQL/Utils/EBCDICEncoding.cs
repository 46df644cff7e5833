/*
 * Exposes the framework's code page 037 as its own Encoding type, forwarding each conversion to a
 * single shared instance.
 */
using System.Text;

namespace MelsaRia.X9SQL.Utils
{
	/// <summary>
	/// The EBCDIC text of X9.37 files: code page 037 (US/Canada), one byte per character.
	/// </summary>
	public class EBCDICEncoding : Encoding
	{
		/// <summary>
		/// Created once, when the type is initialized, and shared by every instance.
		/// </summary>
		static readonly Encoding m_cp037 = Encoding.GetEncoding(37);

		public EBCDICEncoding() : base(37) { }

		public override int GetByteCount(char[] chars, int index, int count) { return m_cp037.GetByteCount(chars, index, count); }
		public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) { return m_cp037.GetBytes(chars, charIndex, charCount, bytes, byteIndex); }
		public override int GetCharCount(byte[] bytes, int index, int count) { return m_cp037.GetCharCount(bytes, index, count); }
		public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) { return m_cp037.GetChars(bytes, byteIndex, byteCount, chars, charIndex); }
		/// <summary>
		/// At one byte per character, the maximum counts equal the input counts; for example, 80
		/// characters need at most 80 bytes.
		/// </summary>
		public override int GetMaxByteCount(int charCount) { return charCount; }
		public override int GetMaxCharCount(int byteCount) { return byteCount; }
	}
}
