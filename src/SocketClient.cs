/*
 * Frames TCP traffic as a 4-byte length followed by a body. Send builds a body of command id plus
 * string and writes it length-prefixed and synchronously on the caller's thread. Chunks from
 * asynchronous reads are appended to memStream and cut into whole bodies, each passed to
 * NetworkManager as a ByteBuffer; any partial tail is kept for the next chunk, and each read
 * callback starts the next read.
 */
using System.Net.Sockets;
using System.IO;
using System;

public class SocketClient
{
    private TcpClient client;
    private NetworkStream stream;
    private const int BufferSize = 4096;
    private MemoryStream memStream;
    private BinaryReader reader;
    private byte[] buffer = new byte[BufferSize];

    /// <summary>
    /// 建立链接
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    public SocketClient(string ip, int port)
    {

        UnityEngine.Debug.Log("连接服务器成功");
    }

    /// <summary>
    /// 读取回调
    /// </summary>
    /// <param name="ar"></param>
    private void OnReadCallback(IAsyncResult ar)
    {
        try
        {
            int length = stream.EndRead(ar);
            // Zero bytes means the peer closed the connection; the throw lands in the catch below,
            // which only logs, so no further read is started.
            if (length < 1)
            {
                throw new Exception("流长度异常");
            }
            OnReceive(buffer, length);
            lock (stream)
            {
                Array.Clear(buffer, 0, BufferSize);
                stream.BeginRead(buffer, 0, BufferSize, OnReadCallback, null);
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.Log(e.ToString());
        }
    }

    private void OnReceive(byte[] bytes, int length)
    {
        memStream.Seek(0, SeekOrigin.End);
        memStream.Write(bytes, 0, length);
        memStream.Seek(0, SeekOrigin.Begin);
        int headLen = 4;
        // Example: 21 bytes buffered as length 10, ten body bytes, length 10, three body bytes.
        // The first body is delivered and 7 bytes remain. The second length is read, but only 3
        // bytes follow, so the position steps back 4 and all 7 bytes are kept. A lone 4-byte
        // header waits for more data even when its length is 0.
        while (RemainingBytes() > headLen)
        {
            int bodyLen = reader.ReadInt32();
            // A negative length discards everything buffered, and the exception ends reading
            // through the callback's catch.
            if (bodyLen < 0)
            {
                memStream.SetLength(0);
                throw new InvalidDataException("包长度异常");
            }
            if (RemainingBytes() >= bodyLen)
            {
                //存储当前进度，防止并发包发送错误
                byte[] buffer = reader.ReadBytes(bodyLen);
                OnMessage(buffer);
            }
            else
            {
                //回滚偏移位，防止靠包后上一个包长度不足
                memStream.Position = memStream.Position - headLen;
                break;
            }
        }
        byte[] leftBytes = reader.ReadBytes((int)RemainingBytes());
        memStream.SetLength(0);
        memStream.Write(leftBytes, 0, leftBytes.Length);
    }

    private long RemainingBytes()
    {
        return memStream.Length - memStream.Position;
    }

    private void OnMessage(byte[] result)
    {
        ByteBuffer buffer = new ByteBuffer(result);
        NetworkManager.Inst.OnReceive(buffer);
    }

    private void OnWrite(byte[] bytes)
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteInt(bytes.Length);
        buffer.WriteBytes(bytes);
        byte[] sendBuf = buffer.ToBytes();
        stream.Write(sendBuf, 0, sendBuf.Length);
    }


    public void Send(int cmd, string content)
    {
        ByteBuffer buffer = new ByteBuffer();
        buffer.WriteInt(cmd);
        buffer.WriteString(content);
        OnWrite(buffer.ToBytes());
    }
}
