/*
 * Shows a profile popup for a named pet with its picture, name, bio and social handle taken from
 * inventory data, plus buttons to open the profile URL and share the game. EnterPetInfo stores the
 * name and slides the popup in, and setSocialProfile fills the fields first. setHyperlink has to
 * run before setHandleName, because the handle is cut out of hyperLink. hyperLink keeps its value
 * between calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetInfo : MonoBehaviour {

    [SerializeField]
    GameObject popup;
    [SerializeField]
    Image social;
    [SerializeField]
    Text petName;
    [SerializeField]
    Text petDetails;
    [SerializeField]
    Text handleName;
    [SerializeField]
    Sprite[] profilePics;
    
    string currentPetName;
    /// <summary>
    /// Stays at its previous value when the current pet is not in the inventory, so
    /// GotoSocialProfile can open the last pet's URL.
    /// </summary>
    string hyperLink = string.Empty;
    
    public void EnterPetInfo(string petname)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        currentPetName = petname;

        slideInPetInfoPopup();
    }

    public void ExitPetInfoOnMenu()
    {
        slideOutPetInfoPopup();
        // Leaving from the menu also returns to the home screen, which slideOutPetInfo does not
        // do.
        GameController.instance.UI.ShowHomeScreen();
    }

    private void slideInPetInfoPopup()
    {
        setSocialProfile();
        popup.SetActive(true);
        GameController.instance.UI.showingPetInfo = true;
        GameController.instance.UI.ShowHomeButton();
    }

    private void slideOutPetInfoPopup()
    {
        GameController.instance.UI.showingPetInfo = false;
        popup.GetComponent<Animator>().Play("InventoryPopupSlideOut");
    }

    public void slideOutPetInfo()
    {
        slideOutPetInfoPopup();
    }

    private void setSocialProfile()
    {
        setProfilePic();
        setHyperlink();
        setName();
        setDetails();
        setHandleName();
    }

    void setProfilePic()
    {
        social.sprite = GameController.instance.UI.getProfilePic(currentPetName);
    }

    void setHyperlink()
    {
        if (SaveLoad.Inventory.Characters.ContainsKey(currentPetName))
        {
            hyperLink = SaveLoad.Inventory.Characters[currentPetName].SOCIAL_URL;
        }
    }

    void setName()
    {
        // Unlike setHyperlink, this lookup has no key check, so an unknown pet name throws
        // KeyNotFoundException.
        petName.text = SaveLoad.Inventory.Characters[currentPetName].PlayerName;
    }

    void setHandleName()
    {
        string handle = hyperLink.Replace("https://www.instagram.com/", string.Empty);
        handleName.text = handle.Replace("/", string.Empty);
    }

    void setDetails()
    {
        petDetails.text = Constants.getBio(currentPetName);
    }

    public void GotoSocialProfile()
    {
        Debug.Log("Social Button Pressed");
        Application.OpenURL(hyperLink);
        // Logs the click with the selected pet's name as an analytics parameter.
        GameController.instance.LogEvent("Instagram Click", new System.Collections.Generic.Dictionary<string, string>() { { "Selected Pet", currentPetName } });
    }

    public void Share()
    {
        Debug.Log("Share Pressed");
        string sText = LanguageManager.getText(Constants.LangId.share_text) + " https://share.example/boop-the-snoot";
        GameController.instance.NativeShare.ShareNativeText(sText, "Boop The Snoot ! ", string.Empty);

        GameController.instance.LogEvent("Share", new System.Collections.Generic.Dictionary<string, string>() { { "Selected Pet", currentPetName}, {"Screen Name", "n/a"} });
    }
}
