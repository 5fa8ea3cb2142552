/*
 * After each frame's updates, eases the camera toward the player's position, clamped to the
 * configured box, and keeps the camera's own z.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class CameraContrller : MonoBehaviour
{
    public float minHeight;
    public float maxHeight;
    public float minWidth;
    public float maxWidth;

    private void LateUpdate()
    {
        var currpos = (Vector2)transform.position;

        var target = (Vector2)PlayerController.instance.transform.position;
        target.y = Mathf.Max(target.y, minHeight);
        target.y = Mathf.Min(target.y, maxHeight);
        target.x = Mathf.Max(target.x, minWidth);
        target.x = Mathf.Min(target.x, maxWidth);

        // Moves 10% of the remaining distance each frame, so with camera x 0 and target x 10 the
        // next x is 1. The easing speed therefore depends on the frame rate.
        var newPos = Vector2.Lerp(currpos, target, 0.1f);

        transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
    }
}
