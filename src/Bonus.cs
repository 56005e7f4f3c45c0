using UnityEngine;

/// <summary>
/// The bonus star prefab's root: the star that revolves around the pet, its animator and its animation events.
/// </summary>
public class Bonus : MonoBehaviour
{
	[SerializeField]
	private Transform starTransform;
	[SerializeField]
	private Animator bonusAnim;
	[SerializeField]
	private AnimationCallbacks animCallBacks;

	public Transform StarTransform
	{
		get
		{
			return starTransform;
		}
	}

	public Animator BonusAnim
	{
		get
		{
			return bonusAnim;
		}
	}

	public AnimationCallbacks AnimCallBacks
	{
		get
		{
			return animCallBacks;
		}
	}
}
