using UnityEngine;

/// <summary>
/// Start of the splash title's clip: the splash sound.
/// </summary>
public class SplashAnimationEvents : MonoBehaviour
{
	public void OnTitleAppear()
	{
		AudioController.instance.Splash();
	}
}
