using UnityEngine;

/// <summary>
/// Receives the bonus star's animation events: which side of the pet it is on, its revolutions, and its
/// move to the currency once collected.
/// </summary>
public class AnimationCallbacks : MonoBehaviour
{
	private const string FOREGROUND = "Foreground";
	//Revolutions before an uncollected star goes
	private const int MAX_REVOLUTIONS = 3;
	//Depth of the star in front of or behind the pet
	private const float STAR_DEPTH = 1f;

	private string starLayer = "Default";
	private int revolveCount = 0;

	public void SetStarLayer(string layer)
	{
		starLayer = layer;

		// The revolve clip's depth: in front of the pet (nearer the camera) on the foreground layer.
		Vector3 pos = transform.localPosition;
		pos.z = layer.Equals(FOREGROUND) ? -STAR_DEPTH : STAR_DEPTH;
		transform.localPosition = pos;
	}

	public void OnRevolutionComplete()
	{
		revolveCount++;
		if (revolveCount >= MAX_REVOLUTIONS)
		{
			resetStarRevolveCount();
			GameController.instance.Bonus = null;
		}
	}

	public void OnBonusMoveComplete()
	{
		SaveLoad.PlayerProfile.Currency++;
		GameController.instance.UI.UpdateCurrency();

		resetStarRevolveCount();
		GameController.instance.Bonus = null;
	}

	public string getBonusStarLayer()
	{
		return starLayer;
	}

	public void resetStarRevolveCount()
	{
		revolveCount = 0;
	}
}
