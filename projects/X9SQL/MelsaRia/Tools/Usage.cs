/*
 * Encrypts a text with AES-256 in CBC mode under a fixed key and IV, tagging it with a date, and
 * reverses the process. Encrypt appends an underscore and UsageDate via ToYYYYMMDD, encrypts the
 * UTF-16 bytes, and returns Base64 spread out by InsertSpacesAtInterval; Decrypt drops all spaces,
 * decodes and decrypts, and returns the text still carrying the date suffix.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.Tools
{
    public class Usage
    {
        /// <summary>
        /// Both strings are turned into bytes as UTF-8, so the IV must give 16 bytes to match the
        /// 128-bit block and the key 32 bytes for the 256-bit size.
        /// </summary>
        const string IV = "IV_PLACEHOLDER__";
        const string Key = "KEY_PLACEHOLDER_0123456789ABCDEF";

        /// <summary>
        /// Date that the usage constant was generated
        /// </summary>
        public DateTime UsageDate { get; set; }

        /// <summary>
        /// Spaces at wrap points in text
        /// </summary>
        public int NumSpacesForWrap { get; set; }

        public Usage()
        {
            this.UsageDate = DateTime.Now;
            // Wrap interval passed to InsertSpacesAtInterval; Decrypt removes every space, so any
            // interval decrypts.
            this.NumSpacesForWrap = 10;
        }


        public string Encrypt( string plainText )
        {
            try
            {
                // Null input returns null without encrypting; any failure is rethrown wrapped,
                // with the original as the inner exception.
                if (plainText == null)
                {
                    return null;
                }

                string strText = string.Format("{0}_{1}", plainText, this.UsageDate.ToYYYYMMDD());

                var aesAlg = new AesCryptoServiceProvider();
                aesAlg.BlockSize = 128;
                aesAlg.KeySize = 256;
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                // Plaintext is encoded as UTF-16, not UTF-8 like the key, and Decrypt must use the
                // same encoding to get the text back.
                var plainBytes = Encoding.Unicode.GetBytes(strText);

                using (var encryptor = aesAlg.CreateEncryptor())
                {
                    var encryptedBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                    return Convert.ToBase64String(encryptedBytes).InsertSpacesAtInterval(this.NumSpacesForWrap);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error encrypting usage text", ex);
            }
        }


        public string Decrypt(string encryptedText)
        {
            try
            {
                if (encryptedText == null)
                {
                    return null;
                }

                var aesAlg = new AesCryptoServiceProvider();
                aesAlg.BlockSize = 128;
                aesAlg.KeySize = 256;
                aesAlg.IV = Encoding.UTF8.GetBytes(IV);
                aesAlg.Key = Encoding.UTF8.GetBytes(Key);
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                var encryptedBytes = Convert.FromBase64String(encryptedText.Replace(" ", ""));

                using (var decryptor = aesAlg.CreateDecryptor())
                {
                    var plainBytes = decryptor.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
                    // The result is the full "text_date" string, so a caller wanting the original
                    // text has to split off the suffix itself.
                    return Encoding.Unicode.GetString(plainBytes);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Error decrypting usage text", ex);
            }
        }
    }
}
