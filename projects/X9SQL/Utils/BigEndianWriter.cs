/*
 * Frames each record as a 4-byte big-endian length followed by the record's bytes. Between
 * BeginRecord and EndRecord, byte, char and string writes go to an in-memory buffer. EndRecord
 * then writes the length prefix and the buffer to the underlying stream. BeginRecord must come
 * first, because the buffer is null until it runs.
 */
using System;
using System.IO;
using System.Text;

namespace MelsaRia.X9SQL.Utils
{
	class BigEndianWriter : MyBinaryWriter
	{
		/// <summary>
		/// Holds the current record's bytes. Each BeginRecord replaces it.
		/// </summary>
		private MemoryStream ms;

		public BigEndianWriter(Stream fs, System.Text.Encoding enc) : base(fs, enc)
		{
		}
		public override void BeginRecord()
		{
			ms = new MemoryStream();
		}
		public override void EndRecord()
		{
			// GetBytes gives the length in host order, and Reverse emits it most-significant byte
			// first. For example, a 300-byte record gives 2C 01 00 00, which is written as 00 00
			// 01 2C.
			Reverse(BitConverter.GetBytes((int)ms.Length));
			ms.WriteTo(BaseStream);
		}
		protected void Reverse(byte[] src)
		{
			// write the bytes in reverse order
			for (int i = (src.Length - 1); i >= 0; i--)
			{
				// base.Write(byte) is BinaryWriter's own write to the underlying stream, not the
				// override below. So the prefix bytes skip the record buffer and land ahead of the
				// record body.
				base.Write(src[i]);
			}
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
			// Only the encoded bytes are buffered, with no length prefix, unlike
			// BinaryWriter.Write(string).
			byte[] b = this.encoding.GetBytes(value);
			ms.Write(b, 0, b.Length);
		}
	}
}
