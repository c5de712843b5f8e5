/// <summary>
/// Plain account record: username, password and an int born.
/// </summary>
public class Account 
{
     public string username;
     public string password;
     public int born;
}
