/*
 * Stores an id reported by native code into PhoneConfig.Oaid, ignoring null or one-character ids.
 */
using UnityEngine;

public class GetOaid : MonoBehaviour
{
  public  void GetIdResult(string id)
    {
        Debug.Log(id+ "mmmmmmmID");
        if (id != null && id.Length > 1)
        {
            PhoneConfig.Oaid = id;
        }
    }
}
