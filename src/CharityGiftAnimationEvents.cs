using UnityEngine;

/// <summary>
/// End of the charity gift's clip: the gift is granted.
/// </summary>
public class CharityGiftAnimationEvents : MonoBehaviour
{
	public void OnGiftAnimationComplete()
	{
		GameController.instance.GrantCharityReward();
		GameController.instance.UI.UpdateCurrency();
	}
}
