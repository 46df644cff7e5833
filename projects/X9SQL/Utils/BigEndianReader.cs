/*
 * Reads big-endian 16- and 32-bit integers. Each override reads the raw bytes from the stream,
 * reverses their order, and decodes them with BitConverter, which reads the host's native order,
 * little-endian on typical hosts. All other reads fall through to BinaryReader unchanged.
 */
using System;
using System.IO;

namespace MelsaRia.X9SQL.Utils
{
	class BigEndianReader : BinaryReader
	{
		public BigEndianReader(Stream fs) : base(fs)
		{

		}

		public override Int16 ReadInt16()
		{
			byte[] data = new byte[2];
			Read(data, 0, 2);

			// swap the bytes in memory
			byte swap = data[0];
			data[0] = data[1];
			data[1] = swap;

			// The swapped pair decodes most-significant byte first. For example, stream bytes 01
			// 02 become 02 01 and decode as 0x0102 = 258.
			return BitConverter.ToInt16(data, 0);
		}

		public override UInt16 ReadUInt16()
		{
			byte[] data = new byte[2];
			Read(data, 0, 2);

			// swap the bytes in memory
			byte swap = data[0];
			data[0] = data[1];
			data[1] = swap;

			return BitConverter.ToUInt16(data, 0);
		}

		public override Int32 ReadInt32()
		{
			byte[] data = new byte[4];
			Read(data, 0, 4);

			// swap the bytes in memory
			byte swap = data[0]; data[0] = data[3]; data[3] = swap;
			// This swaps the outer pair and the inner pair to reverse all four bytes. For example,
			// stream bytes 00 00 01 00 become 00 01 00 00 and decode as 256.
			swap = data[1]; data[1] = data[2]; data[2] = swap;

			return BitConverter.ToInt32(data, 0);
		}

		public override UInt32 ReadUInt32()
		{
			byte[] data = new byte[4];
			Read(data, 0, 4);

			// swap the bytes in memory
			byte swap = data[0]; data[0] = data[3]; data[3] = swap;
			swap = data[1]; data[1] = data[2]; data[2] = swap;

			return BitConverter.ToUInt32(data, 0);
		}
	}
}
