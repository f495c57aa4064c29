/*
 * Recolours a label and an image with toggleOnColor or toggleOffColor, according to the bool
 * passed to ToggleEvents.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonEvents : MonoBehaviour
{
    public Color toggleOnColor;
    public Color toggleOffColor;

    public Text toggleText;
    public Image toggleImage;

    public void ToggleEvents(bool isON)
    {
        if(isON)
        {
            toggleText.color = toggleOnColor;
            toggleImage.color = toggleOnColor;
        } else
        {
            toggleText.color = toggleOffColor;
            toggleImage.color = toggleOffColor;
        }
    }
}
