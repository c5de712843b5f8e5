/*
 * Marks one waypoint of a route, optionally tied to a stall. Because of ExecuteInEditMode, its
 * Start also runs in the editor, renaming the object to pathNode and hiding its required sprite.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(SpriteRenderer))]
public class PathNode : MonoBehaviour
{
    [Header("路径点类型")]
    public NodeType nodeType;
    [Header("当前点位的摊位，默认为空")]
    public GameStallItem gameStallItem;

    public Vector3 GetPoint => transform.position;
    public SpriteRenderer spriteRenderer { get; private set; }

    private Vector3 size;
    private void Start()
    {
        name = "pathNode";
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;
        spriteRenderer.drawMode = SpriteDrawMode.Sliced;
        size = Vector3.one * 55;
    }
}
