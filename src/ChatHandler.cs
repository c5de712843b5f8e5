/// <summary>
/// Registers OnChat as the HandlerCenter callback for Protocol.ChatCMD JSON payloads.
/// </summary>
class ChatHandler : IHandler 
{
     
    public void RegisterHandler(HandlerCenter center) 
    {
         center.AddHandler(Protocol.ChatCMD,new NetHandler(OnChat));
    }
     
    private void OnChat(string json) 
    {
         
    }

}
