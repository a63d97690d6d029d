/*
 * A finish volume that captures the human player's runner. It stops the runner and its agent,
 * parents it to the pivot and switches Core into the Kiss phase. It then plays the fly-to-tower
 * animation while a coroutine feeds normalized time into the animator for about a second.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class FinishTrigger : MonoBehaviour
{
    public Animator Animator;
    public Transform Pivot;

    private float normalTime = 0f;

    /// <summary>
    /// Leaves the animator disabled at the start of FlyToTower until the next player enters.
    /// </summary>
    public void ResetAnimation()
    {
        Animator.enabled = false;
        Animator.Play("FlyToTower", 0, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only the runner flagged IsPlayer by Core.SetPlayer is captured; other Player-tagged
        // runners pass through.
        if (other.tag == "Player" && other.GetComponent<RunnersController>().IsPlayer)
        {
            normalTime = 0f;
            other.GetComponent<RunnersController>().enabled = false;
            other.GetComponent<RunnersController>().Agent.enabled = false;
            other.transform.SetParent(Pivot);
            other.transform.DOLocalMove(Vector3.zero, 0.3f);
            Animator.enabled = true;
            Animator.Play("FlyToTower", 0, normalTime);
            Core.Instance.IsGameMode = Core.StateModeGame.Kiss;
            StartCoroutine(FlyToTower());
        }
    }

    IEnumerator FlyToTower()
    {
        // normalTime rises by Time.deltaTime, so going from 0 to 1 takes about a second; the
        // parameter is written after each frame ends.
        while (normalTime <= 1f)
        {
            normalTime += Time.deltaTime;

            yield return new WaitForEndOfFrame();

            Animator.SetFloat("NormalizedTime", normalTime);
        }
    }
}
