/*
 * Maps each Protocol command to one NetHandler. The constructor lets the login, chat and game
 * handlers register themselves. OnReceive reads a command and a JSON string from the buffer and
 * invokes the matching handler.
 */
using System.Collections.Generic;


public class HandlerCenter 
{
    private Dictionary<Protocol, NetHandler> handlers = new Dictionary<Protocol, NetHandler>();

    public HandlerCenter()
    {
        LoginHandler loginHandler = new LoginHandler();
        loginHandler.RegisterHandler(this);
        ChatHandler chatHandler = new ChatHandler();
        chatHandler.RegisterHandler(this);
        GameHandler gameHandler = new GameHandler();
        gameHandler.RegisterHandler(this);
    }

    public void AddHandler(Protocol cmd, NetHandler handler)
    {
        // Dictionary.Add throws on a duplicate command, so each command may be registered only
        // once.
        handlers.Add(cmd, handler);
    }

    public void OnReceive(ByteBuffer buffer)
    {
        Protocol cmd = (Protocol)buffer.ReadInt();
        string json = buffer.ReadString();
        // Every received command must have been registered, or the dictionary lookup throws.
        handlers[cmd].Invoke(json);
    }
}
