/*
 * Deactivates every assigned menu object when HideMenu is called, skipping empty slots.
 */
using UnityEngine;

public class MenuHider : MonoBehaviour
{
    [Header("Objects to Hide")]
    public GameObject[] menuObjects;

    public void HideMenu()
    {
        Debug.Log("Hiding menu objects");

        foreach (var obj in menuObjects)
        {
            if (obj != null)
                obj.SetActive(false);
        }
    }
}
