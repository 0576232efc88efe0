using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AutoMate.Utilities.v10
{
    /// <summary>
    /// Credential encryption, guarded logging and temp folder names used by the migration.
    /// </summary>
    public static class StringManager
    {
        /// <summary>
        /// The project's Triple-DES key material (24 bytes, base64); the one place it is defined.
        /// </summary>
        internal const string KeyMaterial = "vAmteMe99P6GRiRh754tpRnqcE3IZ6Zb";

        /// <summary>
        /// The initialization vector of the unsalted format (8 bytes, base64).
        /// </summary>
        internal const string IvMaterial = "n1BYVWjtGps=";

        /// <summary>
        /// Iteration count of every Rfc2898DeriveBytes key derivation in these utilities.
        /// </summary>
        internal const int DerivationIterations = 1000;

        private const int SaltLength = 8;

        private static readonly object InternalLogLock = new object();

        /// <summary>
        /// Decrypts a value in the unsalted format (the text after the "!ENCRYPTED!" marker).
        /// </summary>
        // Format: base64(TripleDES-CBC-PKCS7(UTF-8 text)), key = KeyMaterial, IV = IvMaterial.
        public static string DecryptTripleDES(string cipherText)
        {
            if (cipherText.Length == 0)
            {
                return string.Empty;
            }
            return Decrypt(Convert.FromBase64String(cipherText), Convert.FromBase64String(KeyMaterial), Convert.FromBase64String(IvMaterial));
        }

        /// <summary>
        /// Encrypts a value in the salted format (written after the "#!ENCRYPTED!#" marker).
        /// </summary>
        // Format: base64(salt[8] + TripleDES-CBC-PKCS7(UTF-8 text)), key = first 24 and IV = last 8 of
        // Rfc2898DeriveBytes(KeyMaterial bytes, salt, 1000).GetBytes(32); the salt is random per call.
        public static string EncryptTripleDESSalted(string plainText)
        {
            byte[] salt = new byte[SaltLength];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            byte[] key;
            byte[] iv;
            DeriveKey(Convert.FromBase64String(KeyMaterial), salt, out key, out iv);
            byte[] cipher = Encrypt(plainText, key, iv);

            byte[] result = new byte[salt.Length + cipher.Length];
            Buffer.BlockCopy(salt, 0, result, 0, salt.Length);
            Buffer.BlockCopy(cipher, 0, result, salt.Length, cipher.Length);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// Decrypts a value in the salted format that EncryptTripleDESSalted writes.
        /// </summary>
        public static string DecryptTripleDESSalted(string cipherText)
        {
            if (cipherText.Length == 0)
            {
                return string.Empty;
            }
            byte[] data = Convert.FromBase64String(cipherText);
            if (data.Length <= SaltLength)
            {
                throw new CryptographicException("The salted cipher text is too short.");
            }
            byte[] salt = new byte[SaltLength];
            byte[] cipher = new byte[data.Length - SaltLength];
            Buffer.BlockCopy(data, 0, salt, 0, SaltLength);
            Buffer.BlockCopy(data, SaltLength, cipher, 0, cipher.Length);

            byte[] key;
            byte[] iv;
            DeriveKey(Convert.FromBase64String(KeyMaterial), salt, out key, out iv);
            return Decrypt(cipher, key, iv);
        }

        /// <summary>
        /// Writes an entry to the Windows event log and the same line to the internal log. Never
        /// throws: where there is no event log (as under Mono) the internal log keeps the message.
        /// </summary>
        public static void GuardedWriteToEventLog(string source, string message, EventLogEntryType entryType)
        {
            try
            {
                EventLog.WriteEntry(source, message, entryType);
            }
            catch (Exception)
            {
                // No event log, or no right to create the source: the internal log below keeps it.
            }
            GuardedWriteToInternalLog(source, string.Format("{0}: {1}", entryType, message));
        }

        /// <summary>
        /// Appends one line to the internal log file in the temp folder. Never throws.
        /// </summary>
        public static void GuardedWriteToInternalLog(string source, string message)
        {
            try
            {
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}{3}", DateTime.Now, source, message, Environment.NewLine);
                lock (InternalLogLock)
                {
                    File.AppendAllText(GetInternalLogPath(), line, Encoding.UTF8);
                }
            }
            catch (Exception)
            {
                // Logging must not add a second failure.
            }
        }

        /// <summary>
        /// The internal log file: AutoMate.BPAServer.Migration.log in the system temp folder.
        /// </summary>
        private static string GetInternalLogPath()
        {
            return Path.Combine(Path.GetTempPath(), "AutoMate.BPAServer.Migration.log");
        }

        /// <summary>
        /// Returns a new, unique path under the system temp folder. The caller creates it.
        /// </summary>
        public static string GetUniqueTempDirectory()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// Derives the 24-byte key and 8-byte IV from a password and salt with Rfc2898DeriveBytes.
        /// </summary>
        internal static void DeriveKey(byte[] password, byte[] salt, out byte[] key, out byte[] iv)
        {
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, salt, DerivationIterations))
            {
                SplitKey(derive.GetBytes(32), out key, out iv);
            }
        }

        /// <summary>
        /// Splits 32 derived bytes into the 24-byte Triple-DES key and the 8-byte IV.
        /// </summary>
        internal static void SplitKey(byte[] derived, out byte[] key, out byte[] iv)
        {
            key = new byte[24];
            iv = new byte[8];
            Buffer.BlockCopy(derived, 0, key, 0, 24);
            Buffer.BlockCopy(derived, 24, iv, 0, 8);
        }

        /// <summary>
        /// Triple-DES (CBC, PKCS7) encryption of UTF-8 text.
        /// </summary>
        internal static byte[] Encrypt(string plainText, byte[] key, byte[] iv)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            using (TripleDES tripleDes = CreateTripleDES(key, iv))
            using (ICryptoTransform encryptor = tripleDes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(plain, 0, plain.Length);
            }
        }

        /// <summary>
        /// Triple-DES (CBC, PKCS7) decryption to UTF-8 text.
        /// </summary>
        internal static string Decrypt(byte[] cipher, byte[] key, byte[] iv)
        {
            using (TripleDES tripleDes = CreateTripleDES(key, iv))
            using (ICryptoTransform decryptor = tripleDes.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static TripleDES CreateTripleDES(byte[] key, byte[] iv)
        {
            TripleDES tripleDes = TripleDES.Create();
            tripleDes.Mode = CipherMode.CBC;
            tripleDes.Padding = PaddingMode.PKCS7;
            tripleDes.Key = key;
            tripleDes.IV = iv;
            return tripleDes;
        }
    }
}
