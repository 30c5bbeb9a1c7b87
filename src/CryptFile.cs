/*
 * Encrypts and decrypts strings with Rijndael in CBC mode and exchanges the ciphertext as Base64.
 * The constructor derives a 256-bit key with PBKDF2 (Rfc2898DeriveBytes, 1000 iterations) from a
 * fixed passphrase and salt, and takes the initialization vector from a constant string. Every
 * instance therefore uses the same key and IV, so text encrypted by one instance decrypts in any
 * other.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace TorviVio
{
    class CryptFile
    {
        private const string SaltValue = "SALT_PLACEHOLDER";
        private const string InitVector = "IV_PLACEHOLDER__";
        const int PasswordIterations = 1000;
        static string strkeylicSrv = "KEY_PLACEHOLDER";
        
        private readonly Rfc2898DeriveBytes _DeriveBytes;
        /// <summary>
        /// The IV comes from the UTF-8 bytes of the constant, so that constant must encode to
        /// exactly the block length, 16 bytes for the default 128-bit block, or creating the
        /// transform fails.
        /// </summary>
        private readonly byte[] _InitVectorBytes;
        private readonly byte[] _KeyBytes;

        public CryptFile()
        {
            var key = Encoding.UTF8.GetBytes(strkeylicSrv);
            var salt = Encoding.UTF8.GetBytes(SaltValue);

            _DeriveBytes = new Rfc2898DeriveBytes(key, salt, PasswordIterations);

            _InitVectorBytes = Encoding.UTF8.GetBytes(InitVector);

            // 256 / 8 = 32 bytes, which gives a 256-bit key taken from the start of the derived
            // stream.
            _KeyBytes = _DeriveBytes.GetBytes(256 / 8);            
        }

        /// <summary>
        /// Decodes the Base64 and then decrypts. A wrong key, a wrong IV or bad padding raises
        /// CryptographicException, which gives an empty string; invalid Base64 is not caught and
        /// throws FormatException.
        /// </summary>
        public string Decrypt(string encryptedText)
        {
            var encryptedBytes = Convert.FromBase64String(encryptedText);

            string decryptedText;
           
            var provider1 = new RijndaelManaged { Mode = CipherMode.CBC };

            try
            {
                using (ICryptoTransform decryptor = provider1.CreateDecryptor(_KeyBytes, _InitVectorBytes))
                using (var memoryStream = new MemoryStream(encryptedBytes))
                using (var cryptoStream =
                    new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    // The plaintext is never longer than the ciphertext, so a buffer of the
                    // ciphertext length is enough, and only the bytes actually read are decoded.
                    var plainTextBytes = new byte[encryptedBytes.Length];
                    int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0,
                        plainTextBytes.Length);
                    decryptedText = Encoding.UTF8.GetString(plainTextBytes, 0,
                        decryptedByteCount);
                }
            }
            catch (CryptographicException)
            {
                decryptedText = String.Empty;
            }
            return decryptedText;            
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes with the default PKCS7 padding and returns Base64.
        /// FlushFinalBlock must run before ToArray, or the last padded block is missing from the
        /// output.
        /// </summary>
        public string Encrypt(string plainText)
        {
            string encryptedText;

            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            var provider1 = new RijndaelManaged { Mode = CipherMode.CBC };

            using (ICryptoTransform encryptor = provider1.CreateEncryptor(_KeyBytes, _InitVectorBytes))
            using (var memoryStream = new MemoryStream())
            using (var cryptoStream =
                new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
            {
                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                cryptoStream.FlushFinalBlock();
                var cipherTextBytes = memoryStream.ToArray();
                encryptedText = Convert.ToBase64String(cipherTextBytes);
            }

            return encryptedText;
        }
    }
}
