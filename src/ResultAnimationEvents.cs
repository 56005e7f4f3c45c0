using UnityEngine;

/// <summary>
/// The result screen's appear clip: its score or high-score particles.
/// </summary>
public class ResultAnimationEvents : MonoBehaviour
{
	public void OnResultAppear()
	{
		GameController.instance.UI.ShowResultParticle();
	}
}
