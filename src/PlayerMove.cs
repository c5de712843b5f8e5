/// <summary>
/// Move record: username plus position and rotation as JSVector3.
/// </summary>
public class PlayerMove 
{
     public string username;
     public JSVector3 pos;
     public JSVector3 rot;
}
