/*
 * Lets the object be dragged with the mouse in a plane at its own screen depth, keeping the grab
 * point under the cursor.
 */
using UnityEngine;

public class DragObject : MonoBehaviour
{
    private Vector3 mOffset;
    private float mZCoord;

    void OnMouseDown()
    {
        // The object's screen depth at grab time; it is reused on every drag frame so the object
        // keeps that distance from the camera.
        mZCoord = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
        // Stored so the object keeps its offset from the cursor instead of jumping to center on
        // it.
        mOffset = gameObject.transform.position - GetMouseAsWorldPoint();
    }

    private Vector3 GetMouseAsWorldPoint()
    {
        Vector3 mousePoint = Input.mousePosition;
        mousePoint.z = mZCoord;
        return Camera.main.ScreenToWorldPoint(mousePoint);
    }

    void OnMouseDrag()
    {
        transform.position = GetMouseAsWorldPoint() + mOffset;
    }
}
