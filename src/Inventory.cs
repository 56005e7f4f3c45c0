/*
 * Opens and closes the inventory popup: entering activates this object and the popup and shows the
 * home button, and exiting plays the slide-out animation and returns to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {

	[SerializeField]
	GameObject popup;
	
	public void EnterInventory()
	{
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
		
		slideInInventoryPopup ();
	}
	
	public void ExitInventory()
	{
        slideOutInventoryPopup();
    }

	private void slideInInventoryPopup()
	{
		popup.SetActive (true);
		GameController.instance.UI.ShowHomeButton();
    }
	
	private void slideOutInventoryPopup()
	{
        // The popup is not deactivated here; only its slide-out animation is started.
        popup.GetComponent<Animator>().Play("InventoryPopupSlideOut");
		GameController.instance.UI.ShowHomeScreen ();
	}
}
