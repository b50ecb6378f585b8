/*
 * Tracks a collected count against a needed total, plays a sound for each counted pickup and
 * writes "count/needed" to a TextMeshPro or legacy Text on one object. Collectables reach it
 * through the static Instance, which is set in Awake by the most recent instance to wake.
 */
using UnityEngine;
using UnityEngine.UI;   // legacy UI Text
using TMPro;            // TextMeshPro

public class CollectableManager : MonoBehaviour
{
    public static CollectableManager Instance;

    [Header("Collectable Settings")]
    public int totalCollected;
    public int totalNeeded = 3;

    [Header("UI")]
    public GameObject uiTextObject;

    private Text uiTextLegacy;
    private TMP_Text uiTextTMP;

    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip collectClip;

    void Awake()
    {
        Instance = this;

        if (uiTextObject != null)
        {
            // zkusí najít TMP nebo legacy Text
            uiTextTMP = uiTextObject.GetComponent<TMP_Text>();
            uiTextLegacy = uiTextObject.GetComponent<Text>();
        }
    }

    void Start()
    {
        totalCollected = 0;
        UpdateUI();
    }

    public void AddCollectable()
    {
        // Pickups beyond the total are ignored with no sound, so the count stops at totalNeeded.
        if (totalCollected >= totalNeeded)
            return;

        totalCollected++;

        // zvuk
        if (audioSource != null && collectClip != null)
        {
            audioSource.PlayOneShot(collectClip);
        }

        UpdateUI();
    }

    void UpdateUI()
    {
        // Clamps any count above the total before display, for example one written directly to the
        // public field.
        if (totalCollected > totalNeeded)
            totalCollected = totalNeeded;

        string text = totalCollected.ToString() + "/" + totalNeeded.ToString();

        // If both text types exist on the object, both receive the same text.
        if (uiTextTMP != null)
            uiTextTMP.text = text;

        if (uiTextLegacy != null)
            uiTextLegacy.text = text;
    }
}
