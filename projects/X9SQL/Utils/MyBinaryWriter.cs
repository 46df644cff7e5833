/*
 * Base for the record writers: it keeps the text encoding for subclasses and provides empty record
 * hooks for them to override.
 */
using System.IO;
using System.Text;

namespace MelsaRia.X9SQL.Utils
{
	public class MyBinaryWriter : BinaryWriter 
	{
		/// <summary>
		/// Subclasses encode text with this encoding, not with BinaryWriter's own.
		/// </summary>
		protected Encoding encoding;

		public MyBinaryWriter(Stream fs, System.Text.Encoding enc) : base(fs)
		{
			encoding = enc;
		}

		public virtual void BeginRecord() { }
		public virtual void EndRecord() { }
	}
}
