/// <summary>
/// Person record with name, age, address and phone fields.
/// </summary>
public class People 
{
     public string name;
     public int age;
     public string adress;
     public string phone;
}
