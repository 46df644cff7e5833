/*
 * Frames each record as a 4-byte length in host byte order followed by the record's bytes. Between
 * BeginRecord and EndRecord, byte, char and string writes are buffered in memory. EndRecord then
 * writes the length and the buffer to the underlying stream. BeginRecord must be called before any
 * buffered write, because the buffer starts out null.
 */
using System;
using System.IO;
using System.Text;

namespace MelsaRia.X9SQL.Utils
{
	class LittleEndianWriter : MyBinaryWriter
	{
		/// <summary>
		/// Holds the current record. Each BeginRecord replaces it.
		/// </summary>
		private MemoryStream ms;

		public LittleEndianWriter(Stream fs, System.Text.Encoding enc) : base(fs, enc)
		{
		}
		public override void BeginRecord()
		{
			/// Create a pseudo stream so we can count the length of the block before it gets written          
			ms = new MemoryStream();
		}
		public override void EndRecord()
		{
			// base.Write(byte[]) bypasses the buffering override and writes straight to the
			// underlying stream. For example, a 300-byte record is prefixed with 2C 01 00 00 on a
			// little-endian host.
			base.Write(BitConverter.GetBytes((int)ms.Length));
			// The record body follows its length prefix.
			ms.WriteTo(BaseStream);
		}
		public override void Write(int value) 
		{
		}
		public override void Write(long value)
		{
		}
		public override void Write(short value)
		{
		}
		public override void Write(uint value)
		{
		}
		public override void Write(ulong value)
		{
		}
		public override void Write(ushort value)
		{
		}
		public override void Write(bool value)
		{
		}
		public override void Write(byte value)
		{
			ms.WriteByte(value);
		}
		public override void Write(byte[] buffer)
		{
			ms.Write(buffer, 0, buffer.Length);
		}
		public override void Write(byte[] buffer, int index, int count)
		{
			ms.Write(buffer, index, count);
		}
		public override void Write(char ch)
		{
			char[] c = { ch };
			byte[] b = this.encoding.GetBytes(c);
			ms.Write(b, 0, b.Length);
		}
		public override void Write(char[] chars)
		{
			byte[] b = this.encoding.GetBytes(chars);
			ms.Write(b, 0, b.Length);
		}
		public override void Write(char[] chars, int index, int count)
		{
			byte[] b = this.encoding.GetBytes(chars, index, count);
			ms.Write(b, 0, b.Length);
		}

		public override void Write(decimal value)
		{
		}
		public override void Write(double value)
		{
		}
		public override void Write(float value)
		{
		}
		public override void Write(sbyte value)
		{
		}
		public override void Write(string value)
		{
			// Only the encoded bytes are stored, with no length prefix.
			byte[] b = this.encoding.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
	}
}
