using TMPro;
using UnityEngine;

public class DropdownSample : MonoBehaviour
{
    // Serialize the variables to link objects with them in Unity Editor.
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;
    
    /// <summary>
    /// Button handler. It writes both dropdowns' selected indices, or an error when the placeholder
    /// dropdown's value is -1 or lower.
    /// </summary>
    public void OnButtonClick()
    {
        // Check whether the dropdown Placeholder has "Select options" selected
        text.text = dropdownWithPlaceholder.value > -1
            ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value
            : "Error: Please make a selection";
    }
}
