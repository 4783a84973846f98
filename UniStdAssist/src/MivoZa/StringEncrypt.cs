/*
 * Encrypts and decrypts strings with DES and Base64; the login form uses it for the password it
 * saves in the registry. Both directions take the key and IV from the static fields, so text
 * encrypted under one pair decrypts only under the same pair.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace MivoZa
{
    public class StringEncrypt
    {
        /// <summary>
        /// Key and IV are used as ASCII bytes; DES requires exactly 8 bytes for each, otherwise
        /// assigning Key or IV throws.
        /// </summary>
        public static string cryptoKey = "KEY_HERE";
        public static string cryptoIV = "IV__HERE";

        /// <summary>
        /// Encrypts the UTF-8 bytes with the provider's default CBC mode and PKCS7 padding, then
        /// Base64-encodes the result. Example: 5 bytes pad to one 8-byte block, giving 12 Base64
        /// characters.
        /// </summary>
        public static string Encrypt(string plain)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            byte[] bykey = System.Text.Encoding.ASCII.GetBytes(cryptoKey);
            byte[] byiv = System.Text.Encoding.ASCII.GetBytes(cryptoIV);
            byte[] byEnc = System.Text.Encoding.UTF8.GetBytes(plain);
            cryptoProvider.Key = bykey;
            cryptoProvider.IV = byiv;

            string str = "";
            using (MemoryStream memStream = new MemoryStream())
            using (CryptoStream cryptStream = new CryptoStream(memStream, cryptoProvider.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cryptStream.Write(byEnc, 0, byEnc.Length);
                cryptStream.FlushFinalBlock();
                str = Convert.ToBase64String(memStream.ToArray());
            }
            return str;
        }

        /// <summary>
        /// Reverses Encrypt, and FlushFinalBlock strips the padding. Malformed Base64 throws
        /// FormatException, and bad padding throws CryptographicException instead of returning
        /// text.
        /// </summary>
        public static string Decrypt(string encrypted)
        {
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            byte[] bykey = System.Text.Encoding.ASCII.GetBytes(cryptoKey);
            byte[] byiv = System.Text.Encoding.ASCII.GetBytes(cryptoIV);
            cryptoProvider.Key = bykey;
            cryptoProvider.IV = byiv;

            byte[] byEnc = Convert.FromBase64String(encrypted);
            using (MemoryStream memStream = new MemoryStream())
            using (CryptoStream cryptStream = new CryptoStream(memStream, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cryptStream.Write(byEnc, 0, byEnc.Length);
                cryptStream.FlushFinalBlock();
                return System.Text.Encoding.UTF8.GetString(memStream.ToArray());
            }
        }

    }
}
