using UnityEngine;

/// <summary>
/// Start of a progress bar star's move to the currency: the earning loop, which the bar stops once its stars are paid.
/// </summary>
public class ProgressStarAnimationEvents : MonoBehaviour
{
	public void OnStarMoveStart()
	{
		AudioController.instance.startStaticNoise();
	}
}
