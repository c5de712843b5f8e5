/// <summary>
/// Chat message record: sender username, text and time as strings.
/// </summary>
public class Message 
{
     public string username;
     public string msg;
     public string time;
}
