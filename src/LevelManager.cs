using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the level object for the saved stage; each level spans three stages.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public List<Level> ListLevels;

    public Level CurLevel;

    public const int STAGE_LEVEL = 3;

    private void Start()
    {
        Instance = this;
        // A stage saved after the last level opens on the game end.
        NextLevel();
    }

    public void SetLevel(int indexStage)
    {
        // Integer division already truncates, so CeilToInt has no effect: stages 0-2 use level 0
        // and 3-5 use level 1.
        int index = Mathf.CeilToInt(indexStage / STAGE_LEVEL) ;
        // Label is 1-based, e.g. stage 0 shows "Level 1".
        UIManager.Instance.StageLabel.text = "Level " + (Core.Instance.PlayerData.Stage + 1);
        UIManager.Instance.ProgressLevelController.UpdateListImages(indexStage);
        for (int i = 0; i < ListLevels.Count; i++)
        {
            ListLevels[i].gameObject.SetActive(false);
        }

        // There is no bounds check, so a stage at or beyond ListLevels.Count*3 is out of range
        // here.
        ListLevels[index].gameObject.SetActive(true);
        ListLevels[index].Init();
        CurLevel = ListLevels[index];

        ListLevels[index].ResetLever();
    }

    public void NextLevel()
    {
        // The game ends once the stage is past the last level's stages.
        if (Core.Instance.PlayerData.Stage < ListLevels.Count * STAGE_LEVEL)
        {
            SetLevel(Core.Instance.PlayerData.Stage);
        }
        else
        {
            UIManager.Instance.GameEnd();
        }
    }
}
