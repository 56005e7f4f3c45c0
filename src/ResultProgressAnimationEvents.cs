using UnityEngine;

/// <summary>
/// Ends of the result screen's progress bar clips.
/// </summary>
public class ResultProgressAnimationEvents : MonoBehaviour
{
	[SerializeField]
	private Result result;

	public void OnProgressVanishComplete()
	{
		result.ShowNewPetsButton();
	}

	public void OnProgressResizeComplete()
	{
		result.enableAllButtons();
	}
}
