/*
 * Empty class whose only member is a parameterless constructor with no body.
 */
using UnityEngine;


public class LocalDataBase
{
    public LocalDataBase()
    {
    }
}
