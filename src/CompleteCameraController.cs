/*
 * Keeps the camera behind the target each frame. Pitch stays at the camera's starting x angle and
 * yaw copies the target's. The position sits distance units back along that view and targetHeight
 * above the target.
 */
using UnityEngine;

public class CompleteCameraController : MonoBehaviour
{
    public bool Loop;

    public float distance = 2.8f;
    private Vector3 playerPrevPos;
    private Vector3 playerMoveDir;
    public Vector3 offset;
    public float targetHeight = 2f;

    public Transform Target;
    float x, y;

 

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.x;
        y = angles.y;
    }

    /// <summary>
    /// Sets the framing used at level start; FinishKissTower later eases both values toward 4 and 1
    /// during the kiss.
    /// </summary>
    public void ResetCameraOnStartLeve()
    {
        distance = 8f;
        targetHeight = 2;
    }
   
    /// <summary>
    /// LateUpdate lets the camera read the target after it has moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (!Target)
            return;

        y = Target.eulerAngles.y;

        Quaternion rotation = Quaternion.Euler(x, y, 0);
        transform.rotation = rotation;

        // With distance 8, targetHeight 2 and zero pitch and yaw, the camera lands 8 units behind
        // the target along -z and 2 units above it.
        Vector3 position = Target.position - (rotation * Vector3.forward * distance + new Vector3(0, -targetHeight, 0));

        transform.position = position;
    }
}
