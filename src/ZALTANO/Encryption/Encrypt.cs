/// <summary>
/// 加密类
/// </summary>
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5 摘要与 Base64 编码
/// </summary>
namespace ZALTANO.Encryption {
    public class Encrypt
    {
        private static Encoding encoding = Encoding.UTF8;
        /// <summary>
        /// Returns the MD5 digest of the UTF-8 bytes as lowercase hex. Each byte is padded to two
        /// digits (0x0A becomes "0a"), so 16 bytes always give 32 characters and the final PadLeft
        /// adds nothing.
        /// </summary>
        public static string Md5(string str)
        {
            byte[] data = Encoding.UTF8.GetBytes(str);
            byte[] result = MD5.Create().ComputeHash(data);

            string ret = "";
            for (int i = 0; i < result.Length; i++)
            {
                ret += Convert.ToString(result[i], 16).PadLeft(2, '0');
            }
            return ret.PadLeft(32, '0');
        }

        public static string Md5(string strSource,string key)
        {
            // Only the first 8 characters of key are appended before hashing, so key must be at
            // least 8 characters long or Substring throws.
            byte[] data = Encoding.UTF8.GetBytes(strSource+ key.Substring(0, 8));
            byte[] result = MD5.Create().ComputeHash(data);

            string ret = "";
            for (int i = 0; i < result.Length; i++)
            {
                ret += Convert.ToString(result[i], 16).PadLeft(2, '0');
            }
            return ret.PadLeft(32, '0');
        }

        /// <summary>
        /// base64编码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToBase64String(string value)
        {
            // Null and empty input both yield an empty string instead of an exception.
            if (value == null || value == "")
            {
                return "";
            }
            return Convert.ToBase64String(encoding.GetBytes(value));
        }
    }

}
