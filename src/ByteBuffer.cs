/*
 * Length-prefixed binary buffer for socket data: the empty constructor builds only a writer and
 * the byte-array one only a reader, so a buffer either writes or reads, never both.
 */
using System.IO;
using System.Text;

/// <summary>
/// socket收发的字节流
/// </summary>
public class ByteBuffer
{
    private readonly MemoryStream stream;
    private readonly BinaryWriter writer;
    private readonly BinaryReader reader;

    public ByteBuffer()
    {
        stream = new MemoryStream();
        writer = new BinaryWriter(stream);
    }

    public ByteBuffer(byte[] data)
    {
        stream = new MemoryStream(data);
        reader = new BinaryReader(stream);
    }

    public void WriteInt(int value)
    {
        writer.Write(value);
    }

    public void WriteBytes(byte[] value)
    {
        writer.Write(value);
    }

    public void WriteString(string value)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(value);
        // The byte count goes first as a little-endian Int32, then the UTF-8 bytes: "ab" becomes
        // 02 00 00 00 61 62, and ReadString reverses this.
        writer.Write(bytes.Length);
        writer.Write(bytes);
    }

    public int ReadInt()
    {
        return reader.ReadInt32();
    }

    public string ReadString()
    {
        return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
    }

    public byte[] ToBytes()
    {
        // Flush so that buffered writes are included; ToArray copies the whole stream.
        writer.Flush();
        return stream.ToArray();
    }
}
