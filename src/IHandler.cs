/*
 * NetHandler receives a JSON string, and an IHandler registers itself with a HandlerCenter.
 */
using UnityEngine;
public delegate void NetHandler(string json);
public interface IHandler
{
    void RegisterHandler(HandlerCenter center);
}
