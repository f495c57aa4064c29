/*
 * Keeps the sound and vibration toggles, their icons and the stored PlayerPrefManager values in
 * step, and applies the sound setting as the global audio volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour
{
    public Toggle soundToggle;
    public Toggle vibrationToggle;

    public Sprite soundToggleOnImage;
    public Sprite soundToggleOffImage;

    public Sprite vibrationToggleOnImage;
    public Sprite vibrationToggleOffImage;

    public Image soundImage;
    public Image vibrationImage;

    void Start ()
    {
        // A stored 1 plays audio at full volume and a stored 0 mutes everything.
        AudioListener.volume = PlayerPrefManager.SOUND;

        soundImage.sprite = PlayerPrefManager.SOUND == 1 ? soundToggleOnImage : soundToggleOffImage;
        vibrationImage.sprite = PlayerPrefManager.VIBRATION == 1 ? vibrationToggleOnImage : vibrationToggleOffImage;

        soundToggle.isOn = PlayerPrefManager.SOUND == 1 ? true : false;
        vibrationToggle.isOn = PlayerPrefManager.VIBRATION == 1 ? true : false;

        // Listeners are added only after isOn is set above, so loading the saved state does not
        // run the handlers and write that state back.
        soundToggle.onValueChanged.AddListener(ToggleSound);
        vibrationToggle.onValueChanged.AddListener(ToggleVibration);
    }

    public void ToggleSound(bool isOn)
    {
        print("Soundon: " + isOn);
        soundImage.sprite = isOn ? soundToggleOnImage : soundToggleOffImage;
        PlayerPrefManager.SOUND = isOn ? 1 : 0;

        AudioListener.volume = PlayerPrefManager.SOUND;
    }

    public void ToggleVibration(bool isOn)
    {
        vibrationImage.sprite = isOn ? vibrationToggleOnImage : vibrationToggleOffImage;
        PlayerPrefManager.VIBRATION = isOn ? 1 : 0;
    }
}
