/*
 * Encrypts and decrypts strings with AES-256 in CBC mode and exchanges ciphertext as Base64. Both
 * methods derive key and IV identically: the UTF-8 password is hashed with SHA-256 and fed to
 * Rfc2898DeriveBytes with the same salt bytes and 1000 iterations. AES_Decrypt therefore only
 * recovers text from AES_Encrypt under the same password, and any change to one method must be
 * mirrored in the other.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms.Internals;

namespace Common.Utils
{
    public static class EncryptDecryptUtils
    {
        public static string AES_Encrypt(this string content, string password)
        {
            var contentBytes = Encoding.UTF8.GetBytes(content);
            var passwordBytes = Encoding.UTF8.GetBytes(password);
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            byte[] encryptedBytes = null;
            var saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };

            using (var ms = new System.IO.MemoryStream())
            {
                using (Aes AES = Aes.Create())
                {
                    AES.KeySize = 256;
                    AES.BlockSize = 128;

                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    // The IV is the next 16 bytes of the same derivation stream after the 32 key
                    // bytes, so the key must be read first for both methods to agree.
                    AES.IV = key.GetBytes(AES.BlockSize / 8);

                    AES.Mode = CipherMode.CBC;

                    using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(contentBytes, 0, contentBytes.Length);
                        // Closing the CryptoStream flushes the final padded block into the memory
                        // stream, which must happen before ToArray reads it.
                        cs.Close();
                    }
                    encryptedBytes = ms.ToArray();
                }
            }

            return Convert.ToBase64String(encryptedBytes);
        }

        public static string AES_Decrypt(this string encryptedContent, string password)
        {
            // Input must be valid Base64 text, otherwise FromBase64String throws.
            byte[] encryptedBytes = Convert.FromBase64String(encryptedContent);
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            passwordBytes = SHA256.Create().ComputeHash(passwordBytes);

            var saltBytes = new byte[] { 0, 0, 0, 0, 0, 0, 0, 0 };
            byte[] decryptedBytes = null;

            using (var ms = new System.IO.MemoryStream())
            {
                using (Aes AES = Aes.Create())
                {
                    AES.KeySize = 256;
                    AES.BlockSize = 128;

                    var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
                    AES.Key = key.GetBytes(AES.KeySize / 8);
                    AES.IV = key.GetBytes(AES.BlockSize / 8);

                    AES.Mode = CipherMode.CBC;

                    // Decryption also writes through the CryptoStream into the memory stream, so
                    // Close again flushes the last block before ToArray.
                    using (var cs = new CryptoStream(ms, AES.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(encryptedBytes, 0, encryptedBytes.Length);
                        cs.Close();
                    }
                    decryptedBytes = ms.ToArray();
                }
            }

            return Encoding.UTF8.GetString(decryptedBytes);
        }
    }
}
