// Added: symmetric encryption of the text the pages pass in a link (ImagePrint.aspx), with a key
// derived from a password (.NET's PBKDF2 and AES); the result is base64 text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GaltaVia.Encryption
{
    public class SymetricEncryption
    {
        static readonly byte[] Salt = Encoding.ASCII.GetBytes("GaltaVia.SymetricEncryption");
        readonly byte[] key;
        readonly byte[] iv;

        public SymetricEncryption(string password)
        {
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(password ?? "", Salt, 1000))
            {
                key = kdf.GetBytes(32);
                iv = kdf.GetBytes(16);
            }
        }

        public string Encrypt(string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text ?? "");
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateEncryptor(key, iv))
                return Convert.ToBase64String(t.TransformFinalBlock(data, 0, data.Length));
        }

        public string Decrypt(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 0, data.Length));
        }
    }
}
