/*
 * Turns text into Base64 TripleDES ciphertext and back, using the key and IV bytes from the two
 * static fields, so Decrypto only undoes what Encrypto produced with the same fields.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Pelleren.DataAccess
{
    /// <summary>
    /// gmis.config 中数据库密码的加密与解密(TripleDES, Base64 文本).
    /// </summary>
    public class Crypt
    {
        private static readonly byte[] key = Encoding.ASCII.GetBytes("Pelleren.GMIS.ConfigKey!");
        private static readonly byte[] initVector = Encoding.ASCII.GetBytes("GmisConf");

        /// <summary>
        /// Null is encrypted as empty text. Default PKCS7 padding fills 8-byte blocks: 5 UTF-8
        /// bytes give 8 cipher bytes (12 Base64 chars), and 8 bytes give 16 (24 chars).
        /// </summary>
        public string Encrypto(string source)
        {
            byte[] data = Encoding.UTF8.GetBytes(source ?? "");
            using (TripleDES des = TripleDES.Create())
            {
                return Convert.ToBase64String(des.CreateEncryptor(key, initVector).TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Null or empty input returns empty text without decrypting, so Encrypto(null) round-trips
        /// to empty; input that is not valid Base64 throws FormatException.
        /// </summary>
        public string Decrypto(string source)
        {
            if (string.IsNullOrEmpty(source)) return "";
            byte[] data = Convert.FromBase64String(source);
            using (TripleDES des = TripleDES.Create())
            {
                return Encoding.UTF8.GetString(des.CreateDecryptor(key, initVector).TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
