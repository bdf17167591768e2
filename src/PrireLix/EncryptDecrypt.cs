/*
 * Encrypts and decrypts strings with AES. Each call builds a fresh Aes object whose key and IV
 * both come from one PBKDF2 derivation of the pass phrase and salt, so Encrypt and Decrypt agree
 * without any stored key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PrireLix
{
    /// <summary>
    /// The settings file's own encoding: AES with a key derived from a fixed pass phrase, written
    /// as Base64 so that XMLDB.xml holds it as plain text. An empty value stays empty.
    /// </summary>
    public class EncryptDecrypt
    {
        private const string PassPhrase = "DorleRix XMLDB settings";
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("DorleRix.XMLDB");

        public string Encrypt(string clearText)
        {
            // Null and empty both give an empty string, so null comes back as empty after a round
            // trip.
            if (string.IsNullOrEmpty(clearText))
            {
                return string.Empty;
            }
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] clearBytes = Encoding.UTF8.GetBytes(clearText);
                // With default PKCS7 padding the output rounds up to whole 16-byte blocks: 5 UTF-8
                // bytes give 16 cipher bytes, which are 24 Base64 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(clearBytes, 0, clearBytes.Length));
            }
        }

        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }
            using (Aes aes = CreateAes())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                // Text that is not Base64 throws here, and bytes whose padding does not check out
                // throw in TransformFinalBlock.
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(PassPhrase, Salt))
            {
                // Key and IV are read in order from one byte stream: the first 32 bytes, then the
                // next 16.
                aes.Key = key.GetBytes(32);
                aes.IV = key.GetBytes(16);
            }
            return aes;
        }
    }
}
