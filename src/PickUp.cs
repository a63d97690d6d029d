using UnityEngine;

/// <summary>
/// A balloon, heart, rock, crystal or candy; it vanishes when the player touches it, and a heart
/// (one in the level's HearthList) counts.
/// </summary>
public class PickUp : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        var runner = other.GetComponent<RunnersController>();
        if (runner == null || !runner.IsPlayer)
        {
            return;
        }

        gameObject.SetActive(false);
        if (LevelManager.Instance.CurLevel.HearthList.Contains(this))
        {
            Core.Instance.SetHeart();
            UIManager.Instance.UpdateGameplayMenu();
        }
    }

    public void ResetPickUp()
    {
        gameObject.SetActive(true);
    }
}
