/*
 * Ordered targets for a level's runners; Core gives every runner the first one, and CurTarget
 * holds a position in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelTargets : MonoBehaviour
{
    public List<Transform> ListLevelTargets;

    public int CurTarget;
}
