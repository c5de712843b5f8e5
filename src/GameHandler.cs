/// <summary>
/// Registers OnPlayerMove as the HandlerCenter callback for Protocol.PlayerMoveCMD JSON payloads.
/// </summary>
class GameHandler : IHandler 
{
     
     public void RegisterHandler(HandlerCenter center) 
     {
          center.AddHandler(Protocol.PlayerMoveCMD , new NetHandler(OnPlayerMove));
     }
     
     private void OnPlayerMove(string json) 
     {
          
     }
}
