using UnityEngine;

/// <summary>
/// Passes the finger's horizontal movement to the player's SwipeMove while the screen is held.
/// </summary>
public class InputController : MonoBehaviour
{
    public SwipeMove OurPlayer;
    private Vector3 _lastPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _lastPosition = Input.mousePosition;
        }

        if (!Input.GetMouseButton(0))
        {
            return;
        }

        float deltaX = Input.mousePosition.x - _lastPosition.x;
        _lastPosition = Input.mousePosition;
        if (OurPlayer != null && OurPlayer.enabled)
        {
            OurPlayer.Swipe(deltaX);
        }
    }
}
