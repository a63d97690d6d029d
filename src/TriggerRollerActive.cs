/*
 * Hands players who enter this trigger to a sequence of rollers, one roller per entry, in list
 * order. Start shows the first roller. Each entering player is hidden, announced with a
 * RollerActive notification and given to the current roller, and then the next roller is shown.
 * When the entrant is the core player, the main camera is also parented to that roller's camera
 * point, its follow controller is switched off and it turns toward the roller.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TriggerRollerActive : MonoBehaviour
{
    [SerializeField]
    public List<RollerController> Rollers;
    public Camera MainCamera;
    private int _curIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
        MainCamera = Camera.main;
        Rollers[_curIndex].gameObject.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.gameObject.SetActive(false);
            GenericNotificationCenter<NotificationType, Notification>.Post(NotificationType.RollerActive, other.gameObject);
            // This branch is taken when the core player's name contains the entrant's name.
            if (other.gameObject == Core.Instance._player.name.Contains(other.name))
            {
                MainCamera.transform.SetParent(Rollers[_curIndex].TrCamera);
                MainCamera.GetComponent<CompleteCameraController>().enabled = false;
                MainCamera.transform.DOLookAt(Rollers[_curIndex].Roller.transform.position, 0.3f);
                Rollers[_curIndex].Initializaion(other.gameObject);
                ActiveController();
            }
            else
            {
                Rollers[_curIndex].Initializaion(other.gameObject);
                ActiveController();
            }
        }
    }

    private void OnRollerActive(Notification note)
    {
        
    }

    public void ActiveController()
    {
        _curIndex += 1;
        if (_curIndex < Rollers.Count)
        {
            Rollers[_curIndex].gameObject.SetActive(true);
        }
    }
}
