/*
 * On every enable, fires the Hero_In trigger on the first Animator found on this object or its
 * children, if there is one.
 */
using UnityEngine;

public class SceneLobbyMainBoat : MonoBehaviour
{
    private void OnEnable()
    {
        if (GetComponentInChildren<Animator>() != null)
        {
            GetComponentInChildren<Animator>().SetTrigger("Hero_In");
        }
    }
}
