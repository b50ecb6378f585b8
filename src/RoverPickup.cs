/*
 * Lets the rover carry one object at a time. A press of the key, or of the action when it comes
 * from the first gamepad, picks up if the hand is empty and drops otherwise. Pickup takes the
 * first collider found in a sphere on the chosen layers, parents it to the hand at zero local pose
 * and notifies its PickableObject if one is present. Drop notifies that component and unparents
 * the object. Other scripts read the held object through the two accessors.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class RoverPickup : MonoBehaviour
{
    [Header("Pickup Settings")]
    public Transform handEmpty;       
    public float pickupRange = 2f;   
    public LayerMask pickupLayer;    

    [Header("Input")]
    public InputAction pickupAction;

    [Header("Keyboard")]
    public Key pickupKey = Key.E;

    private GameObject heldObject;      

    void OnEnable()
    {
        // The serialized action belongs to this component and reports presses only while enabled.
        pickupAction.Enable();
    }

    void OnDisable()
    {
        pickupAction.Disable();
    }

    void Update()
    {
        bool triggered = false;

        if (pickupAction.WasPressedThisFrame())
        {
            if (Gamepad.all.Count > 0)
            {
                Gamepad activeGP = Gamepad.all[0];

                // Presses from any other device bound to the action are ignored; only the first
                // connected gamepad counts.
                if (pickupAction.activeControl.device == activeGP)
                {
                    triggered = true;
                }
            }
        }

        // The key is checked on its own; if both sources fire in one frame, triggered is still a
        // single toggle.
        if (Keyboard.current != null && Keyboard.current[pickupKey].wasPressedThisFrame)
        {
            triggered = true;
        }

        if (triggered)
        {
            if (heldObject == null)
            {
                TryPickup();
            }
            else
            {
                Drop();
            }
        }
    }

    void TryPickup()
    {
        Collider[] hits = Physics.OverlapSphere(transform.position, pickupRange, pickupLayer);
        if (hits.Length > 0)
        {
            // hits[0] is the first collider returned, not necessarily the nearest one.
            heldObject = hits[0].gameObject;

            heldObject.transform.SetParent(handEmpty);
            // Zeroing the local pose snaps the object onto the hand's origin and orientation.
            heldObject.transform.localPosition = Vector3.zero;
            heldObject.transform.localRotation = Quaternion.identity;

            PickableObject pickableComponent = heldObject.GetComponent<PickableObject>();
            if (pickableComponent != null)
            {
                pickableComponent.OnPickedUp();
            }

            if (heldObject.CompareTag("Magnet"))
            {
                Debug.Log("RoverHoldingMagnet True");
            }
        }
    }

    void Drop()
    {
        if (heldObject)
        {
            PickableObject pickableComponent = heldObject.GetComponent<PickableObject>();
            if (pickableComponent != null)
            {
                pickableComponent.OnDropped();
            }

            if (heldObject.CompareTag("Magnet"))
            {
                Debug.Log("RoverHoldingMagnet False");
            }

            // Unparenting keeps the world pose, so the object stays where the hand left it.
            heldObject.transform.SetParent(null);
            heldObject = null;
        }
    }

    public bool IsHoldingObject()
    {
        return heldObject != null;
    }

    public GameObject GetHeldObject()
    {
        return heldObject;
    }
}
