/*
 * A settings panel whose sliders act as 0/1 switches for sound, music and vibration. OnEnable
 * loads the saved flags into the sliders and runs each update method. Each update method writes
 * its flag back and shows the matching on or off sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
    public GameObject popup;

    [SerializeField] Slider soundSlider;
	[SerializeField] Slider musicSlider;
	[SerializeField] Slider vibrationSlider;

    [SerializeField] Image[] toggleButtonArray;
    [SerializeField] Sprite[] buttonToggleSpriteArray;

    private void OnEnable()
    {
        soundSlider.value = (SaveLoad.GameSettings.Sound) ? 1 : 0;
        musicSlider.value = (SaveLoad.GameSettings.Music) ? 1 : 0;
        vibrationSlider.value = (SaveLoad.GameSettings.Vibration) ? 1 : 0; 
        
        updateSound();
        updateMusic();
        updateVibration();
    }

	public void EnterSettings()
    {
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);	
		}
        slideInSettingsPopup();
    }

    public void ExitSettings()
    {
        slideOutSettingsPopup();
    }

    void slideInSettingsPopup()
    {
		popup.SetActive (true);
		GameController.instance.UI.ShowHomeButton ();
    }

	void slideOutSettingsPopup()
    {        
		// This only plays the slide-out animation; the popup itself is not deactivated here.
		popup.GetComponent<Animator>().Play("SettingsPopupSlideOut");        
        GameController.instance.UI.ShowHomeScreen();
	}	

	public void updateSound()
    {
        SaveLoad.GameSettings.Sound = soundSlider.value == 1;
        // buttonToggleSpriteArray is indexed by slider value, 0 for off and 1 for on. Toggle
        // images 0, 1 and 2 are sound, music and vibration.
        toggleButtonArray[0].sprite = buttonToggleSpriteArray[(int) soundSlider.value];           

    }

	public void updateMusic()
    {
        SaveLoad.GameSettings.Music = musicSlider.value == 1;
        toggleButtonArray[1].sprite = buttonToggleSpriteArray[(int)musicSlider.value];
        
    }

	public void updateVibration()
    {
        SaveLoad.GameSettings.Vibration = vibrationSlider.value == 1;
        toggleButtonArray[2].sprite = buttonToggleSpriteArray[(int)vibrationSlider.value];
        
    }

    /// <summary>
    /// Flips one slider between 0 and 1: 0 is sound, 1 is music and 2 is vibration, and any other
    /// value does nothing. Saving happens only in the update methods.
    /// </summary>
    public void toggleValues(int i)
    {
        if (i == 0)
        {
            soundSlider.value = (soundSlider.value >= 1) ? 0 : 1; 
        }
        else if (i == 1)
        {
            musicSlider.value = (musicSlider.value >= 1) ? 0 : 1;
        }
        else if (i == 2)
        {
            vibrationSlider.value = (vibrationSlider.value >= 1) ? 0 : 1;
        }
    }
}
