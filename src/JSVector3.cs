/*
 * Double x, y, z triple; PlayerMove uses it for position and rotation.
 */
using LitJson;

public class JSVector3 
{
     public double x;
     public double y;
     public double z;
}
