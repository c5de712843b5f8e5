/*
 * One guide step with its id, description, position, finger type and direction. It also holds the
 * id of the following step, and a Circle object that the constructor leaves unset.
 */
using UnityEngine;
public class Step
{
    public int Id;
    public string Des;
    public Vector3 vector;
    public FingerType finger;//手指类型
    public Dir dir;
    public int NextId;
    public GameObject Circle;


    public Step(int id, string Des, Vector3 vector, FingerType finger, Dir dir, int NextId)
    {
        this.Id = id;
        this.Des = Des;
        this.vector = vector;
        this.finger = finger;
        this.dir = dir;
        this.NextId = NextId;
    }
    public void StartNov()
    {
        
    }


}
