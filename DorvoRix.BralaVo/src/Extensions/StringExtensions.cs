/*
 * Two string helpers: one gives the Base64 form of the text's UTF-8 bytes, the other an uppercase
 * hex MD5 digest of its ASCII bytes.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace DorvoRix.BralaVo.Extensions
{
    internal static class StringExtensions
    {
        internal static string Base64Encode(this string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        internal static string Md5Hash(this string input)
        {
            MD5 md5 = MD5.Create();
            // ASCII encoding turns each non-ASCII character into '?' before hashing.
            byte[] bytesInput  = Encoding.ASCII.GetBytes(input);
            byte[] bytesHashed = md5.ComputeHash(bytesInput);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytesHashed)
            {
                // "X2" writes two uppercase hex digits per byte, so byte 10 becomes "0A" and the
                // 16-byte digest yields 32 characters.
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
