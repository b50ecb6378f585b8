using UnityEngine;

/// <summary>
/// Opens the wall once, the first time a rover holding a Magnet-tagged object enters the trigger.
/// </summary>
public class MetalWallOpener : MonoBehaviour
{
    [Header("References")]
    [Tooltip("Animator na stěně (must contain a bool parameter with name 'openBoolName')")]
    public Animator wallAnimator;

    [Tooltip("Collider samotné stěny, který se má vypnout při otevření (ne trigger).")]
    public Collider wallCollider;

    [Tooltip("Název bool parametru v Animatoru (case-sensitive).")]
    public string openBoolName = "OpenTrigger";

    /// <summary>
    /// Latches true so a later trigger entry cannot reopen or replay the wall.
    /// </summary>
    private bool hasOpened = false;

    private void Start()
    {
        // ensure animator param is false at start
        if (wallAnimator != null && !string.IsNullOrEmpty(openBoolName))
        {
            // Resets the parameter so the wall starts closed even if the controller default is
            // true.
            wallAnimator.SetBool(openBoolName, false);
            Debug.Log($"MetalWallOpener: Animator param '{openBoolName}' set to FALSE at Start.");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (hasOpened) return;

        // Try to find a RoverPickup on the entering object (support child colliders)
        RoverPickup rover = other.GetComponentInParent<RoverPickup>();
        if (rover == null) return;

        GameObject held = rover.GetHeldObject();
        if (held == null) return;

        // Require the held object to be exactly tagged 'Magnet'
        if (!held.CompareTag("Magnet")) return;

        // Conditions met -> open wall
        OpenWall();
    }

    private void OpenWall()
    {
        // Set before anything else so that re-entry during the same opening is ignored.
        hasOpened = true;

        // Disable blocking collider first so rover can enter immediately
        if (wallCollider != null)
        {
            // The collider is disabled before the animation starts, so passage does not wait for
            // the animation.
            wallCollider.enabled = false;
            Debug.Log("MetalWallOpener: wallCollider.disabled");
        }

        // Play animator by setting bool to true (Animator should have controlled transitions)
        if (wallAnimator != null && !string.IsNullOrEmpty(openBoolName))
        {
            wallAnimator.SetBool(openBoolName, true);
            Debug.Log($"MetalWallOpener: Animator param '{openBoolName}' set to TRUE");
        }
    }
}
