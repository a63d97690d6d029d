/*
 * Defines no behavior beyond that of MonoBehaviour.
 */
using UnityEngine;

public class GenderControllerPopup : MonoBehaviour
{
}
