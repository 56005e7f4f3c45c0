using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Promo entry in the pet carousel: its message, and a button that works once the promoted game is released.
/// </summary>
public class ELRIRIOCrossPromo : MonoBehaviour
{
	[SerializeField]
	private Text message;
	[SerializeField]
	private Button button;

	public void updateState()
	{
		message.text = SaveLoad.GameSettings.CrossPromoMsg;
		button.interactable = SaveLoad.GameSettings.IsCrossPromoReleased;
	}
}
