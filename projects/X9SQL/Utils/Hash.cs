using System;
using System.Security.Cryptography;
using System.Text;

namespace MelsaRia.X9SQL.Utils
{
	/// <summary>
	/// Hashes file and image bytes to the hex text stored in the HASH fields.
	/// </summary>
	public static class Hash
	{
		public enum HashType
		{
			MD5,
			SHA1,
			SHA256,
		}

		public static string GetHash(byte[] data, HashType eType)
		{
			HashAlgorithm h;
			switch (eType)
			{
				case HashType.MD5: h = MD5.Create(); break;
				case HashType.SHA256: h = SHA256.Create(); break;
				default: h = SHA1.Create(); break;
			}
			using (h)
			{
				byte[] hash = h.ComputeHash(data);
				StringBuilder sb = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
					sb.Append(b.ToString("X2"));
				return sb.ToString();
			}
		}
	}
}
