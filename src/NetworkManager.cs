using System.Collections.Generic;
using ZALTANO;
using LitJson;
using Object = System.Object;

public class NetworkManager : MonoSingletonAutoAdd<NetworkManager>
{
    private string ip = "127.0.0.1";
    private int port = 8806;

    private SocketClient client;

    private Queue<ByteBuffer> queue = new Queue<ByteBuffer>();

    private HandlerCenter center = new HandlerCenter();

    private void Start()
    {
        client = new SocketClient(ip, port);
    }

    /// <summary>
    /// Handles at most one packet per frame, so a burst of five packets takes five frames.
    /// </summary>
    private void Update()
    {
        lock (queue)
        {
            if (queue.Count > 0)
            {
                ByteBuffer buffer = queue.Dequeue();
                center.OnReceive(buffer);
            }
        }
    }

    /// <summary>
    /// Called from the socket read callback, off the main thread; Update consumes the queue on the
    /// main thread. Both lock the queue.
    /// </summary>
    public void OnReceive(ByteBuffer buffer)
    {
        lock (queue)
        {
            queue.Enqueue(buffer);
        }
    }

    public  void Send<T>(Protocol cmd, T t)
    {
        string json = JsonMapper.ToJson(t);
        Send(cmd, json);
    }

    public void Send(Protocol cmd, string json)
    {
        client.Send((int)cmd, json);
    }
}
