/*
 * Lets the Rover pick up the item. Entering the trigger shows a prompt and remembers the player,
 * and while the player is inside, the gamepad south button or the E key attaches the item to the
 * hold point. Pickup is one-way: it shrinks the item, disables its animator and makes its
 * rigidbody kinematic with collisions off.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ItemPickup : MonoBehaviour
{
    [Header("UI")]
    public GameObject pickUpUI;   // E / X prompt

    [Header("Pickup Settings")]
    public Transform holdPoint;   // ruka robota
    public float scaleOnPickup = 0.5f;

    /// <summary>
    /// Public so other code can check whether the item is held; once it is true, trigger events and
    /// input are ignored.
    /// </summary>
    public bool pickedUp = false;
    bool canPickup = false;
    GameObject player;

    void Update()
    {
        if (!canPickup || pickedUp)
            return;

        bool pickPressed = false;

        // GAMEPAD X – Xbox / PlayStation
        if (Gamepad.current != null)
        {
            pickPressed = Gamepad.current.buttonSouth.wasPressedThisFrame;
        }

        // KLÁVESNICE E
        if (Keyboard.current != null)
        {
            // Combined with OR so a press on either device in the same frame triggers the pickup.
            pickPressed |= Keyboard.current.eKey.wasPressedThisFrame;
        }

        if (pickPressed)
        {
            PickUpItem();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (pickedUp) return;

        if (other.CompareTag("Rover"))
        {
            canPickup = true;
            player = other.gameObject;

            if (pickUpUI != null)
                pickUpUI.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (pickedUp) return;

        if (other.CompareTag("Rover"))
        {
            canPickup = false;
            player = null;

            if (pickUpUI != null)
                pickUpUI.SetActive(false);
        }
    }

    void PickUpItem()
    {
        // Ignores a press when no player has been remembered.
        if (player == null)
            return;

        pickedUp = true;
        canPickup = false;

        if (pickUpUI != null)
            pickUpUI.SetActive(false);

        // držení v ruce
        if (holdPoint != null)
        {
            // Parenting makes the item follow the hold point, and zero local position and rotation
            // place it exactly on it.
            transform.SetParent(holdPoint);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        // 📌 VYPNE ANIMATOR (aby se nehýbal a nezakrýval scale)
        Animator anim;
        if (TryGetComponent(out anim))
        {
            anim.enabled = false;
        }

        // mírně zmenšit (od teď už bez “autonomního” pohybu)
        transform.localScale = Vector3.one * scaleOnPickup;

        // 🚀 vypnout fyziku, aby se nic nerozmazalo
        Rigidbody rb;
        if (TryGetComponent(out rb))
        {
            rb.isKinematic = true;
            rb.detectCollisions = false;
        }
    }
}
