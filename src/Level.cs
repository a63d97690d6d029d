/*
 * One level's scene setup: its spawn points, targets, camera pivot, finish trigger and pickup
 * lists. LevelManager activates it, calls Init to mount the UI camera on the level's pivot, then
 * calls ResetLever to return the finish trigger and every pickup list to its starting state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour
{
    public HeartController HeartController;
    public LevelTargets LevelTargets;
    public List<Transform> ListPlayerSpawnPoints;

    public int Stages;

    public Transform PivotCameraLevel;

    public GameObject ArrowsChangePlayer;
    public Transform SpawnPointPlayer;

    public GameObject Logo;

    public FinishTrigger FinishTrigger;

    public List<PickUp> BaloonsList;
    public List<PickUp> HearthList;
    public List<PickUp> RocksList;
    public List<PickUp> CristalsList;
    public List<PickUp> CandysList;

    public void Init()
    {
        // Parenting and then zeroing the local position puts the camera exactly on the pivot; its
        // rotation is left as it was.
        UIManager.Instance.Camera.transform.SetParent(PivotCameraLevel);
        UIManager.Instance.Camera.transform.localPosition = Vector3.zero;
    }

    public void ResetFinishTrigger() { FinishTrigger.ResetAnimation(); }

    /// <summary>
    /// Resets the finish animation first, then each pickup list in turn; every pickup restores
    /// itself through its own ResetPickUp.
    /// </summary>
    public void ResetLever()
    {
        ResetFinishTrigger();
        ResetBallons();
        ResetHearth();
        ResetCandy();
        ResetCristals();
        ResetRock();
    }

    void ResetBallons()
    {
        for (int i = 0; i < BaloonsList.Count; i++) { BaloonsList[i].ResetPickUp(); }
    }

    void ResetHearth()
    {
        for (int i = 0; i < HearthList.Count; i++) { HearthList[i].ResetPickUp(); }
    }

    void ResetCandy()
    {
        for (int i = 0; i < CandysList.Count; i++) { CandysList[i].ResetPickUp(); }
    }

    void ResetRock()
    {
        for (int i = 0; i < RocksList.Count; i++) { RocksList[i].ResetPickUp(); }
    }

    void ResetCristals()
    {
        for (int i = 0; i < CristalsList.Count; i++) { CristalsList[i].ResetPickUp(); }
    }
}
