// Stand-in for NETCore.Encrypt's EncryptProvider: MD5 as upper-case hex, AES-256-CBC (PKCS7) with UTF-8 key/iv strings and Base64 text.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NETCore.Encrypt
{
    public enum MD5Length
    {
        L16 = 16,
        L32 = 32
    }

    public static class EncryptProvider
    {
        // L32 is the whole hash; L16 is its middle 8 bytes (bytes 4 to 11).
        public static string Md5(string srcString, MD5Length length = MD5Length.L32)
        {
            CheckNotEmpty(srcString, nameof(srcString));
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(srcString));
            string hex = length == MD5Length.L32 ? BitConverter.ToString(hash) : BitConverter.ToString(hash, 4, 8);
            return hex.Replace("-", "");
        }

        // The key must be 32 characters and the vector 16; returns null if encryption fails.
        public static string AESEncrypt(string data, string key, string vector)
        {
            CheckNotEmpty(data, nameof(data));
            CheckKey(key, vector);
            byte[] encrypted = Transform(Encoding.UTF8.GetBytes(data), key, vector, true);
            return encrypted == null ? null : Convert.ToBase64String(encrypted);
        }

        // Takes the Base64 text AESEncrypt gave; returns null if it does not decrypt.
        public static string AESDecrypt(string data, string key, string vector)
        {
            CheckNotEmpty(data, nameof(data));
            CheckKey(key, vector);
            byte[] decrypted = Transform(Convert.FromBase64String(data), key, vector, false);
            return decrypted == null ? null : Encoding.UTF8.GetString(decrypted);
        }

        private static byte[] Transform(byte[] input, string key, string vector, bool encrypt)
        {
            byte[] keyBytes = new byte[32];
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(keyBytes.Length)), keyBytes, keyBytes.Length);
            byte[] vectorBytes = new byte[16];
            Array.Copy(Encoding.UTF8.GetBytes(vector.PadRight(vectorBytes.Length)), vectorBytes, vectorBytes.Length);
            using (Aes aes = Aes.Create())
            {
                try
                {
                    using (var memory = new MemoryStream())
                    {
                        ICryptoTransform transform = encrypt ? aes.CreateEncryptor(keyBytes, vectorBytes) : aes.CreateDecryptor(keyBytes, vectorBytes);
                        using (var stream = new CryptoStream(memory, transform, CryptoStreamMode.Write))
                        {
                            stream.Write(input, 0, input.Length);
                            stream.FlushFinalBlock();
                            return memory.ToArray();
                        }
                    }
                }
                catch (CryptographicException)
                {
                    return null;
                }
            }
        }

        private static void CheckKey(string key, string vector)
        {
            CheckNotEmpty(key, nameof(key));
            CheckNotEmpty(vector, nameof(vector));
            if (key.Length != 32)
            {
                throw new ArgumentException("The key must be 32 characters long.", nameof(key));
            }
            if (vector.Length != 16)
            {
                throw new ArgumentException("The vector must be 16 characters long.", nameof(vector));
            }
        }

        private static void CheckNotEmpty(string value, string name)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("The value cannot be empty.", name);
            }
        }
    }
}
