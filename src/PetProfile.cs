/*
 * Shows one pet's profile tile, filling in its name, picture and badges from the saved inventory
 * when Id is assigned. Setting Id to a non-null value calls updateView. updateView uses the
 * inventory data for known characters and a promo layout for other ids. updateAvailablityState
 * sets the tick, the tint and the glow flag that Update animates. OnClick sends known tiles to
 * character selection by Position and opens a link for the special constant id.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetProfile : MonoBehaviour {
	private string id;
	[SerializeField]private	Image profilePic;
	[SerializeField]private	Image profilePicBorder;
	[SerializeField]private	Image tick;
	[SerializeField]private	Text nameLabel;
    [SerializeField] private GameObject promoBG;

	[SerializeField]private Color32 lockedColor;

    public float duration = 1.0f;
	private int position;
	/// <summary>
	/// This is set only for a charity character, while the charity grant is active and the
	/// character is still locked. It drives the border pulse in Update.
	/// </summary>
	private bool animateGlow = false;

	public string Id {
		get 
		{
			return id;
		}
		set 
		{
			id = value;
			if (id != null) 
			{
				updateView ();
			}
		}
	}

	public int Position
	{
		get{
				return position;
		}
		set{
				position = value;
		}
	}

	void updateView()
	{
		if (SaveLoad.Inventory.Characters.ContainsKey (Id)) 
		{
			nameLabel.text = SaveLoad.Inventory.Characters [Id].PlayerName;
			// Names longer than 7 characters drop to font size 55, so an 8-letter name gets 55 and
			// a 7-letter name keeps 60.
			nameLabel.fontSize = nameLabel.text.Length > 7 ? 55 : 60;
			profilePic.sprite = GameController.instance.UI.getProfilePic(Id);
			profilePic.transform.localScale = Vector3.one;
			nameLabel.color = GameController.instance.UI.nameColorArray [0];
			updateAvailablityState ();
            if (promoBG.activeSelf) {
                promoBG.SetActive(false);
            }
		} else {
            // Ids missing from the inventory are promo tiles. The special constant id gets an
            // empty label and the "gametitle" picture, shown at three-quarter scale with the promo
            // background on.
            nameLabel.text = Id.Equals(Constants.BOOP_THE_GAME_INSTA) ? string.Empty : Id;
            nameLabel.fontSize = nameLabel.text.Length > 7 ? 55 : 60;
            string petId = Id.Equals(Constants.BOOP_THE_GAME_INSTA) ? "gametitle" : Id;
            profilePic.sprite = GameController.instance.UI.getProfilePic(petId);
            profilePic.transform.localScale = new Vector3(0.75f, 0.75f, 1);

			nameLabel.color = GameController.instance.UI.nameColorArray [0];
            if (!promoBG.activeSelf) {
                promoBG.SetActive(true);
            }
		}
	}

	public void updateAvailablityState()
	{
		if (SaveLoad.Inventory.Characters.ContainsKey (Id)) 
		{			
			tick.enabled = SaveLoad.Inventory.Characters [Id].IsUnlocked;
			// Unlocked characters get the tick and a gray 0.65 tint, while locked ones stay white.
			profilePic.color = SaveLoad.Inventory.Characters [Id].IsUnlocked ? new Color(0.65f, 0.65f, 0.65f, 1f) : Color.white;

            if (SaveLoad.Inventory.Characters[Id].Purchasetype == CharacterModel.PurchasableType.charity && SaveLoad.Inventory.IsCharityCharacterGranted) {
                animateGlow = !SaveLoad.Inventory.Characters[Id].IsUnlocked;
            }
		}
		else {			
			profilePic.color = Color.white;
			tick.enabled = false;
		}
	}

    void Update()
    {
        if (animateGlow)
        {
            // PingPong runs from 0 up to duration and back, so dividing by duration gives a
            // 0..1..0 cycle. With duration 1, at 1.5 s the blend is 0.5.
            float lerp = Mathf.PingPong(Time.time, duration) / duration;
            profilePicBorder.color = Color.Lerp(Color.white, GameController.instance.UI.nameColorArray[2], lerp);
        }
    }
	
	public void OnClick()
	{		
		if (!Id.Equals (Constants.BOOP_THE_GAME_INSTA)) {
			GameController.instance.UI.BoopEmAllToCharacterSel(Position);
		} else {
			Application.OpenURL (Constants.BOOP_THE_GAME_INSTA_URL);
		}
	}
}
