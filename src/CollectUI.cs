/*
 * Shows an integer in the assigned TextMeshPro text field whenever UpdateUI is called.
 */
using UnityEngine;
using TMPro;

public class CollectUI : MonoBehaviour
{
    public TMP_Text collectText;

    public void UpdateUI(int value)
    {
        collectText.text = value.ToString();
    }
}
