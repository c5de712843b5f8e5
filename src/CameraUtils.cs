/*
 * Converts positions between the scene camera, the UI camera, screen, viewport and canvas-local
 * space, and tests whether a world point is on screen. The two CameraObjW2U overloads project a
 * point to the screen with the Global singleton's Camera and then unproject it with its UICamera,
 * so the result sits at the same screen spot in UI space.
 */
using ZALTANO;
using UnityEngine;

public class CameraUtils
{
    public static Vector3 CameraObjW2U(GameObject objs)
    {
        var pos = NormalSingleton<Fram.Global>.Inst.Camera.WorldToScreenPoint(objs.transform.position);
        return NormalSingleton<Fram.Global>.Inst.UICamera.ScreenToWorldPoint(pos);
    }
    
    public static Vector3 CameraObjW2U(Vector3 objs)
    {
        var pos = NormalSingleton<Fram.Global>.Inst.Camera.WorldToScreenPoint(objs);
        return NormalSingleton<Fram.Global>.Inst.UICamera.ScreenToWorldPoint(pos);
    }
    
    /// <summary>
    /// Returns viewport coordinates from the scene camera, where 0..1 spans the screen, rather than
    /// a UI-camera position.
    /// </summary>
    public static Vector3 CameraUIW2U(GameObject objs)
    {
        return NormalSingleton<Fram.Global>.Inst.Camera.WorldToViewportPoint(objs.transform.position);
    }
    
    /// <summary>
    /// The z of a Vector2 input is 0, which is a depth of zero from a perspective camera and gives
    /// the camera's own position.
    /// </summary>
    public static Vector3 CameraU2W(Vector2 uiPos)
    {
        return NormalSingleton<Fram.Global>.Inst.Camera.ScreenToWorldPoint(uiPos);
    }

    public static Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        // Overlay canvases need a null camera, which RectTransformUtility reads as plain screen
        // coordinates.
        var cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, RectTransformUtility.WorldToScreenPoint(cam, world),
        cam, out var uiPos);
        return uiPos;
    }

    public static bool IsInView(Vector3 worldPos)
    {
        var forward = Camera.main.transform;
        var toOther = worldPos - forward.position;
        // The cast to Vector2 drops the depth, so only the on-screen rectangle is checked here.
        var viewPos = (Vector2) Camera.main.WorldToViewportPoint(worldPos);
        // The dot product rejects points behind the camera, whose projected x and y can still land
        // inside 0..1.
        if (Vector3.Dot(forward.forward, toOther.normalized) > 0 && viewPos.x >= 0 && viewPos.x <= 1 && viewPos.y >= 0 && viewPos.y <= 1)
        {

            return true;
        }

        return false;
    }
}
