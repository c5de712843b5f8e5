/*
 * Empty component class marked to run in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PolygonCollideAdaptSize : MonoBehaviour
{
    
}
