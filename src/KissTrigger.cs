/*
 * Starts the FinishKissTower on the same object, but only while Core is in the Kiss phase that
 * FinishTrigger sets.
 */
using UnityEngine;

public class KissTrigger : MonoBehaviour
{
    public void StartKiss()
    {
        if (Core.Instance.IsGameMode == Core.StateModeGame.Kiss)
        {
            GetComponent<FinishKissTower>().ActiveKiss();
        }
    }
}
