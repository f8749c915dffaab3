/*
 * String extensions that convert text to Base64 and back, using the system default encoding in
 * both directions.
 */
using System;
using System.Text;

namespace EvvaRia.Bimface
{
    /// <summary>
    /// Base64编码扩展
    /// </summary>
    public static class Base64Extension
    {
        /// <summary>
        /// Base64编码
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static string EncryptByBase64(this string @this)
        {
            // Encoding.Default depends on the machine, so non-ASCII text may give different bytes
            // elsewhere. ASCII text such as "key:secret" is unaffected.
            byte[] bytes = Encoding.Default.GetBytes(@this);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Base64解码
        /// </summary>
        /// <param name="this"></param>
        /// <returns></returns>
        public static string DecryptByBase64(this string @this)
        {
            // FromBase64String throws FormatException when the input is not valid Base64 text.
            byte[] bytes = Convert.FromBase64String(@this);
            return Encoding.Default.GetString(bytes);
        }
    }
}
