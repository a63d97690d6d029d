using UnityEngine;

/// <summary>
/// A part of the walking prototype's track; the last one holds the finish camera point and the princess.
/// </summary>
public class LevelPart : MonoBehaviour
{
    public Transform camFinish;
    public Animator princessAnimator;
}
