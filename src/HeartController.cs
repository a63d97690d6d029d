/*
 * Holds a list of heart objects for a level and has no behavior of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeartController : MonoBehaviour
{
    public List<GameObject> ListHearth;
}
