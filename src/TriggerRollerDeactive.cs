/*
 * Ends the roller ride for players who enter this trigger, taking rollers from its list in order,
 * one per entry. The current roller is stopped. Its rider is placed at a random spawn point with
 * zero local position and unit scale, reactivated, aimed at the second level target and set
 * moving, and the next roller in the list is shown. For the core player, the UI camera is also
 * detached and its follow controller is re-enabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TriggerRollerDeactive : MonoBehaviour
{
    public List<RollerController> ListRollers;

    private int _curIndex = 0;

    public List<Transform> SpawnPointPlayer;
    private LevelTargets _levelTargets;

    private LevelTargets GetTargets()
    {
        return LevelManager.Instance.CurLevel.LevelTargets;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            var curRoller = ListRollers[_curIndex];
            other.gameObject.SetActive(false);
            curRoller.StopRoller();

            // The upper bound is exclusive: with three spawn points the index is 0, 1 or 2.
            int rndIndex = Random.Range(0, SpawnPointPlayer.Count);
            Debug.Log(rndIndex);
            curRoller.Player.transform.SetParent(SpawnPointPlayer[rndIndex]);
            curRoller.Player.transform.localPosition = Vector3.zero;
            curRoller.Player.transform.localScale = Vector3.one;
            curRoller.Player.SetActive(true);
            _levelTargets = LevelManager.Instance.CurLevel.LevelTargets;
            curRoller.Player.GetComponent<RunnersController>().SetTarget(_levelTargets.ListLevelTargets[1]);

            DeactiveController();
            if (curRoller.Player.GetComponent<RunnersController>().IsPlayer)
            {
                UIManager.Instance.Camera.transform.SetParent(null);
                UIManager.Instance.Camera.GetComponent<CompleteCameraController>().enabled = true;
            }
            curRoller.Player.GetComponent<RunnersController>().Move();
            GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.RollerDeactive, other.gameObject);
        }
    }

    public void DeactiveController()
    {
        _curIndex += 1;
        if (_curIndex < ListRollers.Count)
        {
            ListRollers[_curIndex].gameObject.SetActive(true);
        }
    }
}
