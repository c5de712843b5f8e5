/*
 * Compresses and expands data in GZip format, entirely in memory. CompressString encodes the text
 * as UTF-8, gzips it and returns Base64 so the result can be stored as text. DecompressString
 * undoes those steps in reverse, so it accepts only strings produced that way. The byte methods do
 * the actual work and rethrow any failure as a plain Exception that carries only the message.
 */
using System;
using System.IO;
using System.Text;
using System.IO.Compression;

/// <summary>
/// ZIP压缩解压工具
/// </summary>
public class ZipUtils
{

    #region PUBLIC METHOD

    /// <summary>
    /// 字符串压缩
    /// </summary>
    public static string CompressString(string str)
    {
        return Convert.ToBase64String(CompressBytes(Encoding.GetEncoding("UTF-8").GetBytes(str)));
    }
    /// <summary>
    /// 字符串解压
    /// </summary>
    public static string DecompressString(string str)
    {
        // Invalid Base64 throws a FormatException here, before the catch in DecompressBytes is
        // reached.
        byte[] bytes = DecompressBytes(Convert.FromBase64String(str));
        return Encoding.GetEncoding("UTF-8").GetString(bytes);
    }
    #endregion

    #region   Methond
    /// <summary>
    /// 压缩数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] CompressBytes(byte[] data)
    {
        try
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so that closing the GZip stream writes its final block and footer
            // without closing ms, which is still read afterwards.
            GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);
            compressedzipStream.Write(data, 0, data.Length);
            compressedzipStream.Close();
            // ms.Length is complete only after the Close above has flushed the compressed data.
            var rtnData = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(rtnData, 0, rtnData.Length);
            ms.Close();
            return rtnData;
        }
        catch (Exception E)
        {
            throw new Exception(E.Message);
        }
    }

    /// <summary>
    /// 解压数据
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] DecompressBytes(byte[] data)
    {
        try
        {
            MemoryStream ms = new MemoryStream(data);
            GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Decompress, true);
            MemoryStream outBuffer = new MemoryStream();
            // The output size is unknown in advance, so bytes are read in 4096-byte blocks into a
            // growing buffer until Read returns 0.
            byte[] block = new byte[4096];

            while (true)
            {
                int bytesRead = compressedzipStream.Read(block, 0, block.Length);
                if (bytesRead <= 0)
                    break;
                else
                    outBuffer.Write(block, 0, bytesRead);
            }

            compressedzipStream.Close();
            ms.Close();
            outBuffer.Position = 0;
            block = outBuffer.ToArray();

            outBuffer.Close();
            return block;
        }
        catch (Exception E)
        {
            throw new Exception(E.Message);
        }
    }

    #endregion
}
