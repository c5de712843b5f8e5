/// <summary>
/// Registers three callbacks on a HandlerCenter for LoginCMD, OtherLoginCMD and LogOffCMD. The
/// login and log-off handlers each log a fixed message. Registering twice on one center throws,
/// because AddHandler uses Dictionary.Add.
/// </summary>
class LoginHandler : IHandler 
{
    
     public void RegisterHandler(HandlerCenter center) 
     {
          center.AddHandler(Protocol.LoginCMD,new NetHandler(OnLogin));
          center.AddHandler(Protocol.OtherLoginCMD,new NetHandler(OnOtherLogin));
          center.AddHandler(Protocol.LogOffCMD,new NetHandler(OnLogOff));
     }

     private void OnLogOff(string json) 
     {
          UnityEngine.Debug.Log("下线");
     }

     private void OnOtherLogin(string json) 
     {
          
     }

     private void OnLogin(string json) 
     {
          UnityEngine.Debug.Log("登录成功");
     }
     
}
