/*
 * Provides DES encryption for strings and files, plus a CRC16 checksum. The string methods are
 * instance methods; the class derives from NormalSingleton<EncryptionTools>. The file methods are
 * static. The fixed-key pair encodes text with Encoding.Default and carries ciphertext as Base64.
 * The keyed string pair uses UTF-8 text and uppercase hex ciphertext, and uses the key string as
 * both key and IV. File encryption hashes the key string with SHA-1 and uses the first 8 hash
 * bytes as key and IV. It transforms the whole file in memory before writing it out. Each encrypt
 * method is reversed only by its matching decrypt method, because the encodings and text formats
 * differ between pairs.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine;

namespace ZALTANO.Encryption
{
    public class EncryptionTools : NormalSingleton<EncryptionTools>
    {
        /// <summary>
        /// DES加密（固定密钥），结果为Base64
        /// </summary>
        /// <param name="strSource"></param>
        /// <returns></returns>
        public string FixedKeyDESEncrypt(string strSource)
        {
            //把字符串放到byte数组中
            byte[] sourceBytes = Encoding.Default.GetBytes(strSource);
            //建立加密对象的密钥和偏移量
            byte[] keyBytes = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
            // Both arrays are 8 bytes, the size DES requires. They must stay identical to the
            // arrays in FixedKeyDESDecrypt, or its output will not decrypt.
            byte[] vectorBytes = new byte[] { 0x0F, 0x1E, 0x2D, 0x3C, 0x4B, 0x5A, 0x69, 0x78 };
            // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so output is
            // rounded up to a multiple of 8 bytes. For example, 5 input bytes give 8 cipher bytes
            // and 12 Base64 characters, and 8 input bytes give 16 cipher bytes and 24 characters.
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = keyBytes;
            des.IV = vectorBytes ;
            // The encryptor is created after Key and IV are assigned, because CreateEncryptor uses
            // the values the provider holds at that moment.
            ICryptoTransform ct = des.CreateEncryptor();
            //建立内存对象: 目标数据缓存区
            MemoryStream ms = new MemoryStream();
            //加密对象的构造函数里传人内存对象（目标数据缓存区）、通 道和操作类型
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Write);
            //向通道中写入要加密的数据
            cs.Write(sourceBytes, 0, sourceBytes.Length);
            //用缓存区的数据更新数据源（通道）的状态并清空缓存区
            cs.FlushFinalBlock();
            //把处理好（加密）的数据返回给调用者
            return Convert.ToBase64String(ms.ToArray());
        }
        /// <summary>
        /// DES解密（固定密钥），输入为Base64
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        public string FixedKeyDESDecrypt(string Source)
        {
            // Throws FormatException if Source is not Base64, so the input must be text produced
            // by FixedKeyDESEncrypt.
            byte[] sourceBytes = Convert.FromBase64String(Source);
            //建立加密对象的密钥和偏移量
            byte[] keyBytes = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x9A, 0xBC, 0xDE, 0xF0 };
            byte[] vectorBytes = new byte[] { 0x0F, 0x1E, 0x2D, 0x3C, 0x4B, 0x5A, 0x69, 0x78 };
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = keyBytes;
            des.IV = vectorBytes;
            MemoryStream ms = new MemoryStream(sourceBytes, 0, sourceBytes.Length);
            ICryptoTransform ct = des.CreateDecryptor();
            // In Read mode, decryption happens as StreamReader pulls bytes, so a wrong key or
            // damaged ciphertext surfaces as a CryptographicException inside ReadToEnd.
            CryptoStream cs = new CryptoStream(ms, ct, CryptoStreamMode.Read);
            // Decoding with Encoding.Default mirrors the encrypt side, so text round-trips only
            // when both calls see the same default encoding.
            return new StreamReader(cs, Encoding.Default).ReadToEnd();
        }








        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="content">需加密的内容</param>
        /// <param name="key">密钥</param>
        /// <param name="isNormal">是否正常模式</param>
        /// <returns></returns>
        public string DESEncrypt(string content, string key, bool isNormal = true)
        {
            //根据密钥创建DES算法实例
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] by = Encoding.UTF8.GetBytes(content);
            // The key's encoded bytes become both Key and IV, and DES needs exactly 8 bytes, so
            // key must encode to 8 bytes or the assignment throws. ASCII gives one byte per
            // character. With UTF-8 a non-ASCII character takes several bytes, so "abcdefgh" works
            // in either mode but fewer, wider characters only pass in one.
            if (isNormal)
            {
                des.Key = Encoding.ASCII.GetBytes(key);
                des.IV = Encoding.ASCII.GetBytes(key);
                Debug.Log(des.IV.ToString() + "IV");
            }
            else
            {
                des.Key = Encoding.UTF8.GetBytes(key);
                des.IV = Encoding.UTF8.GetBytes(key);
            }

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(by, 0, by.Length);
            cs.FlushFinalBlock();

            StringBuilder sb = new StringBuilder();
            // Each cipher byte becomes two uppercase hex digits (0x0F gives "0F"), so the result
            // is twice the cipher length. DESDecrypt parses this form.
            foreach (byte b in ms.ToArray())
            {
                sb.AppendFormat("{0:X2}", b);
            }
            return sb.ToString();
        }
        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="content"></param>
        /// <param name="skey"></param>
        /// <returns></returns>
        public string DESDecrypt(string content, string skey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // Integer division drops an odd trailing character, so "0F1" yields a single byte.
            byte[] inputByteArray = new byte[content.Length / 2];
            for (int x = 0; x < content.Length / 2; x++)
            {
                // Base-16 parsing accepts upper- or lowercase digits and throws FormatException on
                // anything else.
                int i = (Convert.ToInt32(content.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }

            // The key bytes are always taken as ASCII here. Text encrypted with isNormal false
            // therefore decrypts only when its key is pure ASCII, so that both encodings give the
            // same 8 bytes.
            des.Key = Encoding.ASCII.GetBytes(skey);
            des.IV = Encoding.ASCII.GetBytes(skey);
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock removes the padding and throws CryptographicException when the key
            // does not match, because the padding then looks invalid.
            cs.FlushFinalBlock();

            return Encoding.UTF8.GetString(ms.ToArray());
        }

        /// <summary>
        /// 计算字符串（UTF-8）的CRC16校验值
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public string ToCRC16(string content)
        {
            //将字符串解释为UTF-8编码的字符序列
            byte[] buf = Encoding.UTF8.GetBytes(content);
            byte[] sendbuf = CRC16(buf);

            // Gives four uppercase hex digits, high byte first. Empty content gives "0000" because
            // CRC16 returns two zero bytes for empty input.
            return sendbuf[0].ToString("X2") + sendbuf[1].ToString("X2");
        }


        /// <summary>
        /// 计算CRC16校验值，返回高位、低位两个字节
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public byte[] CRC16(byte[] data)
        {
            int len = data.Length;
            if (len > 0)
            {
                // Uses CRC-16/MODBUS parameters: start at 0xFFFF, reflected polynomial 0xA001, no
                // final XOR. For the ASCII text "123456789" the result is 0x4B37, returned as
                // {0x4B, 0x37}.
                ushort crc = 0xFFFF;
                for (int i = 0; i < len; i++)
                {
                    crc = (ushort)(crc ^ (data[i]));
                    for (int j = 0; j < 8; j++)
                    {
                        // Processes each byte one bit at a time, low bit first: if the low bit is
                        // set, the value is shifted right and XORed with the polynomial; otherwise
                        // it is only shifted.
                        if ((crc & 1) != 0)
                            crc = (ushort)((crc >> 1) ^ 0xA001);
                        else
                            crc = (ushort)(crc >> 1);
                    }
                }
                byte hi = (byte)((crc & 0xFF00) >> 8);  //高位置
                byte lo = (byte)(crc & 0x00FF);         //低位置

                return new byte[] { hi, lo };
            }
            // Empty input returns zeros rather than the 0xFFFF starting value.
            return new byte[] { 0, 0 };
        }


        /// <summary>
        /// 加密文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="savePath"></param>
        /// <param name="keyString"></param>
        public static void EncryptFile(string filePath, string savePath, string keyString)
        {
            // Encrypt and decrypt derive the provider from keyString the same way, so the same
            // string recovers the file.
            var cryptoTransform = GetDesCryptoServiceProvider(keyString).CreateEncryptor();
            CryptoFileContent(filePath, savePath, cryptoTransform);
        }


        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="savePath"></param>
        /// <param name="keyString"></param>
        public static void DecryptFile(string filePath, string savePath, string keyString)
        {
            var cryptoTransform = GetDesCryptoServiceProvider(keyString).CreateDecryptor();
            CryptoFileContent(filePath, savePath, cryptoTransform);
        }


        /// <summary>
        /// 获取一个DES加密服务的对象
        /// </summary>
        /// <param name="keyStr"></param>
        /// <returns></returns>
        private static DESCryptoServiceProvider GetDesCryptoServiceProvider(string keyStr)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(keyStr);
            // SHA-1 yields 20 bytes and only the first 8 are kept, so a key string of any length
            // maps to a valid DES key, which also serves as the IV.
            byte[] hash = new SHA1Managed().ComputeHash(keyBytes);
            byte[] newKeyBytes = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                newKeyBytes[i] = hash[i];
            }

            DESCryptoServiceProvider desCrypto = new DESCryptoServiceProvider();
            desCrypto.Key = newKeyBytes;
            desCrypto.IV = newKeyBytes;
            return desCrypto;
        }

        /// <summary>
        /// 对文件内容进行加密或解密操作
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="savePath"></param>
        /// <param name="cryptoTransform"></param>
        private static void CryptoFileContent(string filePath, string savePath, ICryptoTransform cryptoTransform)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The whole file is read and transformed in memory before anything is written, so
                // memory use grows with file size.
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                {
                    var info = ReadFileAsBytes(filePath);
                    cryptoStream.Write(info, 0, info.Length);
                    cryptoStream.FlushFinalBlock();
                    // SaveFile runs after FlushFinalBlock, so the memory stream already holds the
                    // complete output. If decryption fails with bad padding, the exception comes
                    // before File.Create, and an existing target file is left untouched.
                    SaveFile(savePath, memoryStream);
                }
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="savePath"></param>
        /// <param name="memoryStream"></param>
        private static void SaveFile(string savePath, MemoryStream memoryStream)
        {
            using (var fileStream = File.Create(savePath))
            {
                // WriteTo copies the entire buffer regardless of the stream's current position.
                // File.Create overwrites any existing file.
                memoryStream.WriteTo(fileStream);
            }
        }

        /// <summary>
        /// 读取文件内容为字节
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static byte[] ReadFileAsBytes(string filePath)
        {
            var fileStream = File.OpenRead(filePath);
            using (var binaryReader = new BinaryReader(fileStream))
            {
                // The buffer is sized to the full file length so one Read call can fill it.
                // Disposing the BinaryReader also closes the file stream.
                byte[] info = new byte[fileStream.Length];
                binaryReader.Read(info, 0, info.Length);
                return info;
            }
        }
    }
}
