/*
 * Shows a rider on the roller. Initializaion turns both gender meshes off, shows the one for
 * Core's current gender, copies the material of the first Renderer under the given object and
 * starts the Move animation. StopRoller hides both meshes, stops the animation and hides the
 * roller.
 */
using UnityEngine;

public class RollerController : MonoBehaviour
{
    public GameObject Player;
    public Animator Anim;
    public MeshRenderer MeshPlayer;
    public MeshRenderer MeshPlayerFemale;
    public GameObject Roller;

    public Transform TrCamera;

    void Start()
    {
        
    }

    private void OnDestroy()
    {
        
    }

    public void Initializaion(GameObject data)
    {
        MeshPlayer.gameObject.SetActive(false);
        MeshPlayerFemale.gameObject.SetActive(false);

        Debug.Log("Initializaion "+data);

        Player = data;

        switch (Core.Instance.CurGender)
        {
            case Core.Gender.Male:
                MeshPlayer.gameObject.SetActive(true);
                // GetComponentInChildren checks the object and then its children, so the first
                // renderer found decides the rider's look.
                MeshPlayer.material = data.GetComponentInChildren<Renderer>().material;
                break;
            case Core.Gender.Female:
                MeshPlayerFemale.gameObject.SetActive(true);
                MeshPlayerFemale.material = data.GetComponentInChildren<Renderer>().material;
                break;
        }

        // Move stays true until StopRoller clears it.
        Anim.SetBool("Move", true);
    }

    public void StopRoller()
    {
        MeshPlayer.gameObject.SetActive(false);
        MeshPlayerFemale.gameObject.SetActive(false);
        Anim.SetBool("Move", false);
        Roller.SetActive(false);
    }
}
