/*
 * String extension that, when the flag is set, decrypts the data with AES or DES according to the
 * chosen type. When the flag is off it returns the input unchanged.
 */
using ZALTANO;
using ZALTANO.Encryption;

public static class StringExtend
{
    /// <summary>
    /// 加载加密数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="encryptionType"></param>
    /// <param name="isLoadEncryptionData"></param>
    /// <returns></returns>
    public static string LoadEncryptionData(this string data, EncryptionType encryptionType, bool isLoadEncryptionData, string key =null)
    {

        if (isLoadEncryptionData)
        {
            switch (encryptionType)
            {
                case EncryptionType.AES:
                    // AES never gets a null key, because a null key is replaced with an empty
                    // string before the call.
                    if (key != null)
                    {
                        data = AESEncrypt.AesDecryptor_Base64(data, key);
                    }
                    else
                    {
                        data = AESEncrypt.AesDecryptor_Base64(data, "");
                    }

                    break;
                case EncryptionType.DES:
                    // DES receives the key exactly as given, null included.
                    data = NormalSingleton<EncryptionTools>.Inst.DESDecrypt(data, key);
                    break;
            }
        }
        
        // Types not listed in the switch fall through here and return the input string unchanged.
        return data;
    }
}
