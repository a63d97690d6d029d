// The animation clips the scene's assets would hold, played by the host as Unity would.
using UnityEngine;

/// <summary>The roller's "Move" clip: carries the Roller forward while the Move bool is set.</summary>
public class RollerMoveClip : MonoBehaviour
{
    public RollerController Roller;
    public float Speed = 10;

    private void Update()
    {
        if (Roller.Anim.GetBool("Move"))
        {
            Roller.Roller.transform.position += Roller.Roller.transform.forward * Speed * Time.deltaTime;
        }
    }
}

/// <summary>
/// The tower's "FlyToTower" clip: raises the Pivot from the finish line to the couple as
/// NormalizedTime goes from 0 to 1, then fires its StartKiss event once per flight.
/// </summary>
public class FlyToTowerClip : MonoBehaviour
{
    public Animator Animator;
    public Transform Pivot;
    public Vector3 From, To;
    private bool _fired;

    private void Update()
    {
        if (!Animator.enabled)
        {
            // A disabled animator has been rewound to the clip's first frame.
            Animator.SetFloat("NormalizedTime", 0);
            _fired = false;
        }

        float time = Animator.GetFloat("NormalizedTime");
        Pivot.position = Vector3.Lerp(From, To, time);
        if (Animator.enabled && time >= 1 && !_fired)
        {
            _fired = true;
            gameObject.SendMessage("StartKiss");
        }
    }
}
