/*
 * Shows a character sprite whose look follows its lock state. Assigning State tints the renderer
 * with GameController's disabled color when locked or white when unlocked. It also restores the
 * default sprite and stops the animator. enableAnimation restarts the animator, and SnoutPosition
 * reads the nose's parent.
 */
using UnityEngine;
public class Character : MonoBehaviour
{
	public enum STATE
	{
		LOCKED 		= 0,
		UNLOCKED	= 1
	}

	private STATE state;

	[SerializeField]
	private Animator	animator;
	[SerializeField]
	private SpriteRenderer renderer;
	[SerializeField]
	private Sprite defaultSprite;
	public Transform nose;
		
	/// <summary>
	/// Runs on every State assignment, so any sprite changed by animation is reset and animation
	/// stops whenever the state is set.
	/// </summary>
	private void		updateView()
	{
		// **** Set Disabled (Lock) Color of the sprite
		if(state == STATE.LOCKED)
		{
			renderer.color = GameController.instance.disabledColor; 

		}// **** Set Enabled (Unlock) Color of the sprite
		else if(state == STATE.UNLOCKED)
		{
			renderer.color = Color.white;
		}

		renderer.sprite = defaultSprite;

		disableAnimation();

	}
	public void			enableAnimation()
	{
		if (!animator.enabled)
		{
			animator.enabled = true;
			// Enabling animation also forces a white tint, even for a locked character, but only
			// when the animator was off.
			renderer.color = Color.white;
		}
	}

	public void			disableAnimation()
	{
		if(animator.enabled)
		{
			animator.enabled = false;
		}
	}

	public STATE State
	{
		get
		{
			return state;
		}
		set
		{
			state = value;
			updateView();
		}
	}


	public Vector3 SnoutPosition{
		
		get{
			// Returns the parent's position, not the nose's own, so nose must be assigned and have
			// a parent transform.
			return nose.parent.position;
		}
	}
}
