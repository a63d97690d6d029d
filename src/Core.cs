/*
 * A central singleton that holds the male and female character lists, the selected index and
 * gender, and the persisted PlayerData, and hands them to the input, camera and level code. During
 * selection it swaps a preview model at the level's spawn point. On play it wires the chosen list
 * entry into the input controller, camera and runner logic. Between levels it re-parents, disables
 * and repositions the characters. Only Stage is written to and read from PlayerPrefs (on start,
 * pause and quit); Heart lasts only for the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Progress values: SetHeart raises Heart, which FinishKissTower reads as the kiss duration in
/// seconds; Stage selects the level.
/// </summary>
[Serializable]
public class PlayerData
{
    [SerializeField] public int Heart;
    [SerializeField] public int Stage;
}

public class Core : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so any component reading Core.Instance in its own Start needs
    /// this Start to have run first.
    /// </summary>
    public static Core Instance;
    public List<GameObject> PlayerMalePrefabs;
    public List<GameObject> PlayerFemalePrefabs;

    /// <summary>
    /// Index into whichever list CurGender selects; set by the arrow buttons and by
    /// GetPlayerForSelecting.
    /// </summary>
    public int CurIndexPlayer;

    public Transform ParentMale;
    public Transform ParentFemale;
    /// <summary>
    /// The preview model currently shown at the level's spawn point; it is null until the first
    /// selection.
    /// </summary>
    public Transform _player;

    [SerializeField] public PlayerData PlayerData;

    public InputController Controller;
    public Transform PartPlayerInGame;

    public Gender CurGender;

    public enum Gender
    {
        Male,
        Female
    }

    /// <summary>
    /// Current phase: FinishTrigger sets Kiss, and KissTrigger starts the kiss only in that phase.
    /// </summary>
    public StateModeGame IsGameMode;

    public enum StateModeGame
    {
        IsGameMode,
        Kiss,
        Menu,
        StartLevel
    }

    /// <summary>
    /// The runner chosen in SetPlayer; FinishKissTower calls Kiss on it when it is set.
    /// </summary>
    public RunnersController PlayerGame;

    public void Start()
    {
        Instance = this;
        Load();
    }

    /// <summary>
    /// The preview shown here is a fresh instance of the prefab, separate from the list entries
    /// that SetPlayer later uses.
    /// </summary>
    public void GetPlayerForSelecting(int index, Gender gender)
    {
        GameObject go;
        CurIndexPlayer = index;
        switch (gender)
        {
            case Gender.Male:

                // An existing preview shrinks to 0 over 0.5 s. Only when that ends is it destroyed
                // and the new one spawned, so a swap takes about a second in all.
                if (_player != null)
                {
                    _player.DOScale(0, 0.5f).OnComplete(() =>
                    {
                        Destroy(_player.gameObject);

                        go = Instantiate(PlayerMalePrefabs[index]);
                        _player = go.transform;
                        // Parented under the current level's spawn point and zeroed locally, so
                        // LevelManager must have set CurLevel before any selection.
                        go.transform.SetParent(LevelManager.Instance.CurLevel.SpawnPointPlayer);
                        go.transform.localPosition = Vector3.zero;
                        // Starts at scale 0 so the tween that follows grows it in.
                        go.transform.localScale = Vector3.zero;
                        go.transform.localEulerAngles = Vector3.zero;
                        _player.DOScale(1, .5f);
                    });
                }
                else
                {
                    go = Instantiate(PlayerMalePrefabs[index]);
                    _player = go.transform;
                    go.transform.SetParent(LevelManager.Instance.CurLevel.SpawnPointPlayer);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.zero;
                    _player.DOScale(1, .5f);
                }

                break;
            case Gender.Female:
                if (_player != null)
                {
                    _player.DOScale(0, 0.5f).OnComplete(() =>
                    {
                        Destroy(_player.gameObject);

                        go = Instantiate(PlayerFemalePrefabs[index]);
                        _player = go.transform;
                        go.transform.SetParent(LevelManager.Instance.CurLevel.SpawnPointPlayer);
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.zero;
                        go.transform.localEulerAngles = Vector3.zero;
                        _player.DOScale(1, .5f);
                    });
                }
                else
                {
                    go = Instantiate(PlayerFemalePrefabs[index]);
                    _player = go.transform;
                    go.transform.SetParent(LevelManager.Instance.CurLevel.SpawnPointPlayer);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.zero;
                    _player.DOScale(1, .5f);
                }


                break;
        }
    }

    public void SetMale()
    {
        ParentMale.gameObject.SetActive(true);
    }

    public void SetFemale()
    {
        ParentFemale.gameObject.SetActive(true);
    }

    public void SetHeart()
    {
        PlayerData.Heart++;
    }

    /// <summary>
    /// Wires the list entry itself, not the preview instance, into play. Its SwipeMove becomes the
    /// input target and is enabled, and the camera follows it. Its runner takes its name from the
    /// UI name field and is flagged IsPlayer, which FinishTrigger checks.
    /// </summary>
    public void SetPlayer()
    {
        switch (CurGender)
        {
            case Gender.Male:
                Controller.OurPlayer = PlayerMalePrefabs[CurIndexPlayer].GetComponent<SwipeMove>();
                Controller.OurPlayer.enabled = true;
                UIManager.Instance.CompleteCameraController.Target =
                    PlayerMalePrefabs[CurIndexPlayer].transform;
                PlayerMalePrefabs[CurIndexPlayer].GetComponent<RunnersController>().SetPlayer(UIManager.Instance
                    .InputName.text);
                PlayerMalePrefabs[CurIndexPlayer].GetComponent<RunnersController>().IsPlayer = true;
                Instance.PlayerGame = PlayerMalePrefabs[CurIndexPlayer].GetComponent<RunnersController>();
                break;


            case Gender.Female:
                Controller.OurPlayer =
                    PlayerFemalePrefabs[CurIndexPlayer].GetComponent<SwipeMove>();
                UIManager.Instance.CompleteCameraController.Target =
                    PlayerFemalePrefabs[CurIndexPlayer].transform;
                Controller.OurPlayer.enabled = true;
                PlayerFemalePrefabs[CurIndexPlayer].GetComponent<RunnersController>().SetPlayer(UIManager.Instance
                    .InputName.text);
                PlayerFemalePrefabs[CurIndexPlayer].GetComponent<RunnersController>().IsPlayer = true;

                Instance.PlayerGame = PlayerFemalePrefabs[CurIndexPlayer].GetComponent<RunnersController>();
                break;
        }
    }

    public void ResetLevel()
    {
        UIManager.Instance.ResetLevelData();
    }

    /// <summary>
    /// Returns every character of the current gender's list to its lineup: parented under its
    /// gender's parent, turned 180° on y, input and NavMeshAgent off, and runner on at speed 8 with
    /// its animation reset. The other gender's list is left as it is.
    /// </summary>
    public void ResetPlayers()
    {
        switch (CurGender)
        {
            case Gender.Male:
                for (int i = 0; i < PlayerMalePrefabs.Count; i++)
                {
                    PlayerMalePrefabs[i].SetActive(true);
                    PlayerMalePrefabs[i].transform.SetParent(ParentMale);
                    PlayerMalePrefabs[i].transform.localEulerAngles = new Vector3(0, 180, 0);
                    PlayerMalePrefabs[i].GetComponent<SwipeMove>().enabled = false;
                    PlayerMalePrefabs[i].GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    PlayerMalePrefabs[i].GetComponent<RunnersController>().enabled = true;
                    PlayerMalePrefabs[i].GetComponent<RunnersController>().Agent.speed = 8;
                    PlayerMalePrefabs[i].GetComponent<RunnersController>().ResetAnimation();
                }

                break;

            case Gender.Female:
                for (int i = 0; i < PlayerFemalePrefabs.Count; i++)
                {
                    PlayerFemalePrefabs[i].SetActive(true);
                    PlayerFemalePrefabs[i].transform.SetParent(ParentFemale);
                    PlayerFemalePrefabs[i].transform.localEulerAngles = new Vector3(0, 180, 0);
                    PlayerFemalePrefabs[i].GetComponent<SwipeMove>().enabled = false;
                    PlayerFemalePrefabs[i].GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                    PlayerFemalePrefabs[i].GetComponent<RunnersController>().enabled = true;
                    PlayerFemalePrefabs[i].GetComponent<RunnersController>().Agent.speed = 8;
                    PlayerFemalePrefabs[i].GetComponent<RunnersController>().ResetAnimation();
                }

                break;
        }
    }

    /// <summary>
    /// Moves both lists, whatever the gender, to the level's spawn points by matching index, and
    /// gives each runner the level's first target. The level needs at least as many spawn points as
    /// the longer list has entries.
    /// </summary>
    public void SetPlayerNewLevel()
    {
        for (int i = 0; i < PlayerMalePrefabs.Count; i++)
        {
            PlayerMalePrefabs[i].transform.position =
                LevelManager.Instance.CurLevel.ListPlayerSpawnPoints[i].position;
            PlayerMalePrefabs[i].GetComponent<RunnersController>()._target =
                LevelManager.Instance.CurLevel.LevelTargets.ListLevelTargets[0];
        }

        for (int i = 0; i < PlayerFemalePrefabs.Count; i++)
        {
            PlayerFemalePrefabs[i].transform.position =
                LevelManager.Instance.CurLevel.ListPlayerSpawnPoints[i].position;
            PlayerFemalePrefabs[i].GetComponent<RunnersController>()._target =
                LevelManager.Instance.CurLevel.LevelTargets.ListLevelTargets[0];
        }
    }

    public void ResetPlayerPos()
    {
        ResetPlayers();
    }


    /// <summary>
    /// Depends on build index 1 being the scene named Loc_2: after loading index 1 it activates the
    /// scene by that name.
    /// </summary>
    private IEnumerator LoadSceneAndSetActive(string sceneName)
    {
        Debug.Log("LOAD");
        //Save current active scene
        Scene currentScene = SceneManager.GetActiveScene();

        //Check if something is loaded
        if (currentScene.name != "Loc_2")
        {
            //Unload if something is loaded
            SceneManager.UnloadSceneAsync(currentScene.buildIndex);

            //Load new level
            AsyncOperation async = SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);

            // Wait until the asynchronous scene fully loads
            while (!async.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            Debug.Log("DONE LOAD");

            //Set active scene after loading is completed
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Loc_2"));
            Destroy(LevelManager.Instance.ListLevels[0].gameObject);
        }

        yield return new WaitForEndOfFrame();
        Debug.Log("No LOAD");
    }

    public void IncreaseStagePlayer()
    {
        PlayerData.Stage++;
    }


    /// <summary>
    /// PlayerPrefs.GetInt returns 0 when no Stage was saved, so a first run starts at stage 0.
    /// </summary>
    public void Load()
    {
        PlayerData.Stage = PlayerPrefs.GetInt("Stage");
        PlayerPrefs.Save();
    }

    public void Save()
    {
        PlayerPrefs.SetInt("Stage", PlayerData.Stage);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves on both pause and resume, since the pause flag is not checked.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
