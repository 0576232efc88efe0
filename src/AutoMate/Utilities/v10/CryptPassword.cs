using System;
using System.Security.Cryptography;
using System.Text;

namespace AutoMate.Utilities.v10
{
    /// <summary>
    /// Decrypts stored user passwords whose key depends on an entropy string.
    /// </summary>
    public class CryptPassword
    {
        /// <summary>
        /// Decrypts a base64 cipher text made with the given entropy and returns the UTF-8 text.
        /// </summary>
        // Format: base64(TripleDES-CBC-PKCS7(UTF-8 text)), key = first 24 and IV = last 8 of
        // Rfc2898DeriveBytes(entropy as UTF-8 password, KeyMaterial bytes as salt, 1000).GetBytes(32).
        public string Decrypt(string cipher, string entropy)
        {
            if (cipher.Length == 0)
            {
                return string.Empty;
            }
            byte[] key;
            byte[] iv;
            StringManager.DeriveKey(Encoding.UTF8.GetBytes(entropy), Convert.FromBase64String(StringManager.KeyMaterial), out key, out iv);
            return StringManager.Decrypt(Convert.FromBase64String(cipher), key, iv);
        }
    }
}
