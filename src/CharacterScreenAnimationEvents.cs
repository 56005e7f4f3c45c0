using UnityEngine;

/// <summary>
/// End of the character screen's slide-out: opens the page the menu state was set for.
/// </summary>
public class CharacterScreenAnimationEvents : MonoBehaviour
{
	public void OnSlideOutComplete()
	{
		UIController ui = GameController.instance.UI;

		switch (ui.getMenuState())
		{
		case MenuScreen.State.INVENTORY:
			ui.ShowInventory();
			break;
		case MenuScreen.State.SETTINGS:
			ui.ShowSettings();
			break;
		case MenuScreen.State.CHARITY:
			ui.ShowCharity();
			break;
		case MenuScreen.State.INFO:
			ui.ShowPetInfo(GameController.instance.ActiveCharacter.name);
			break;
		case MenuScreen.State.BOOPEMALL:
			ui.ShowBoopEmAll();
			break;
		case MenuScreen.State.GAME:
			GameController.instance.GameState = GameController.GAMESTATE.GAME;
			break;
		}
	}
}
