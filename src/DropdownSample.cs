using UnityEngine;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text;

    [SerializeField]
    private TMP_Dropdown dropdownWithoutPlaceholder;

    [SerializeField]
    private TMP_Dropdown dropdownWithPlaceholder;

    // Note: When creating a dropdown from the GameObject Menu, the Options need to be set even for the example.

    public void OnButtonClick()
    {
        // Only dropdownWithPlaceholder is checked, with -1 meaning no selection. The other
        // dropdown's value is shown as is.
        text.text = dropdownWithPlaceholder.value > -1 ? "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value : "Error: Please make a selection";
    }
}
