using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Seldetec.Tools.Crypt.CCryptCRC
{
    /// <summary>
    /// Verschlüsselt und entschlüsselt Texte mit RC2. Schlüssel und Startvektor werden aus dem
    /// Schlüsseltext abgeleitet; das Ergebnis ist Base64, damit es in einen INI-Wert passt.
    /// </summary>
    public class CryptRC2
    {
        private readonly byte[] _key;
        private readonly byte[] _iv;

        /// <summary>
        /// Einen neuen Verschlüsseler mit dem angegebenen Schlüsseltext erstellen.
        /// </summary>
        public CryptRC2(string key)
        {
            // MD5 of the key text gives the 128-bit RC2 key; its first 8 bytes reversed give the IV.
            using (MD5 md5 = MD5.Create())
            {
                _key = md5.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            }
            _iv = new byte[8];
            for (int index = 0; index < _iv.Length; index++)
            {
                _iv[index] = _key[_key.Length - 1 - index];
            }
        }

        /// <summary>
        /// Den Text verschlüsseln und als Base64 zurückgeben.
        /// </summary>
        public string Encrypt(string plainText)
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(Transform(plain, true));
        }

        /// <summary>
        /// Den Base64-Text entschlüsseln. Null oder ein leerer Text kommt unverändert zurück.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
            {
                return cipherText;
            }
            byte[] plain = Transform(Convert.FromBase64String(cipherText), false);
            return Encoding.UTF8.GetString(plain);
        }

        private byte[] Transform(byte[] data, bool encrypt)
        {
            using (RC2 rc2 = RC2.Create())
            {
                rc2.KeySize = 128;
                ICryptoTransform transform = encrypt ? rc2.CreateEncryptor(_key, _iv) : rc2.CreateDecryptor(_key, _iv);
                using (transform)
                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(stream, transform, CryptoStreamMode.Write))
                    {
                        crypto.Write(data, 0, data.Length);
                    }
                    return stream.ToArray();
                }
            }
        }
    }
}
