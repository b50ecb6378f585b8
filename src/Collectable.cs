/*
 * Counts itself once with the collectable manager when an object with either tag enters its
 * trigger. It then disables its collider and destroys itself a tenth of a second later.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{
    public string tag1 = "Drone";
    public string tag2 = "Rover";

    bool collected = false;

    void OnTriggerEnter(Collider other)
    {
        if (collected)
            return;

        if (other.CompareTag(tag1) || other.CompareTag(tag2))
        {
            // Set before the other steps so further trigger entries in the same frame are ignored.
            collected = true;

            if (CollectableManager.Instance != null)
            {
                CollectableManager.Instance.AddCollectable();
            }

            GetComponent<Collider>().enabled = false;
            Destroy(gameObject, 0.1f);
        }
    }
}
