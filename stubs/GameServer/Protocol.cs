// Stand-in for the game's server: the wire protocol that the client's HttpManager speaks.
// A request is a form field `body` = uppercase hex of DES-CBC(JSON) with key = IV = the 8 ASCII
// bytes of the `key` header; the reply is the same cipher over {"code","msg","data"}.
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    static class Protocol
    {
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            // The reply stays pure ASCII, so any decoding of its bytes on the client reads the same text.
            StringEscapeHandling = StringEscapeHandling.EscapeNonAscii,
        };

        /// <summary>True for the client's per-request key: 8 printable ASCII characters.</summary>
        public static bool IsKey(string key)
        {
            if (key == null || key.Length != 8) return false;
            foreach (char c in key)
                if (c < 0x21 || c > 0x7E) return false;
            return true;
        }

        public static string Encrypt(string text, string key)
        {
            using (DES des = DES.Create())
            {
                byte[] k = Encoding.ASCII.GetBytes(key);
                des.Key = k;
                return Convert.ToHexString(des.EncryptCbc(Encoding.UTF8.GetBytes(text), k, PaddingMode.PKCS7));
            }
        }

        /// <summary>The text, or null when the hex or the cipher text is not valid for this key.</summary>
        public static string Decrypt(string hex, string key)
        {
            try
            {
                using (DES des = DES.Create())
                {
                    byte[] k = Encoding.ASCII.GetBytes(key);
                    des.Key = k;
                    return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromHexString(hex), k, PaddingMode.PKCS7));
                }
            }
            catch (FormatException) { return null; }
            catch (CryptographicException) { return null; }
        }

        /// <summary>Lowercase hex MD5 of the UTF-8 text (what the device's vmpSign answers).</summary>
        public static string Md5Hex(string text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
        }

        public static string Json(object value)
        {
            return JsonConvert.SerializeObject(value, JsonSettings);
        }

        /// <summary>For Json2TFirst readers: data is an array holding the one record.</summary>
        public static string First(object record)
        {
            return Json(new { code = "0", msg = "ok", data = new[] { record } });
        }

        /// <summary>For Json2T readers: data is the payload itself.</summary>
        public static string Whole(object data)
        {
            return Json(new { code = "0", msg = "ok", data });
        }

        public static string Ok()
        {
            return Json(new { code = "0", msg = "ok" });
        }

        public static string Refuse(string why)
        {
            return Json(new { code = "1", msg = why });
        }

        public static string RandomHex(int bytes)
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
