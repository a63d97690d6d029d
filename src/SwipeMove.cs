using UnityEngine;

/// <summary>
/// Moves the runner sideways by a swipe's horizontal distance.
/// </summary>
public class SwipeMove : MonoBehaviour
{
    public float Sensitivity = 0.01f;

    public void Swipe(float deltaX)
    {
        transform.position += transform.right * deltaX * Sensitivity;
    }
}
