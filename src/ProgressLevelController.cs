/*
 * Fills the level progress images from the stage number, with one image per level of STAGE_LEVEL
 * stages.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressLevelController : MonoBehaviour
{
    public List<Image> ListImagesLevelProgress;

    /// <summary>
    /// With STAGE_LEVEL 3 and stage 7, stageNow is 2 by integer division, so images 0 and 1 are
    /// full and the rest read 0.
    /// </summary>
    public void UpdateListImages(int stage)
    {
        int stageNow = stage / LevelManager.STAGE_LEVEL;
        int stageNowIndex = Mathf.CeilToInt(stageNow);
        int stageNowMinusStageNowIndex = stageNow - stageNowIndex;
        for (int i = 0; i < ListImagesLevelProgress.Count; i++)
        {
            if (i < stageNowIndex)
            {
                ListImagesLevelProgress[i].fillAmount = 1;
            }
            else if (i == stageNowIndex + 1)
            {
                ListImagesLevelProgress[i].fillAmount = stageNowMinusStageNowIndex / LevelManager.STAGE_LEVEL;
            }
            else
            {
                ListImagesLevelProgress[i].fillAmount = 0;
            }
        }
    }
}
