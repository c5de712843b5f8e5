/*
 * Runs in edit mode and makes Unity add a BoxCollider2D to its object.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider2D))]
public class BoxCollideAdaptSize : MonoBehaviour
{
    
}
