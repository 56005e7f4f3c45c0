/*
 * Puts a given sprite on this object's SpriteRenderer, which RequireComponent guarantees; the
 * renderer is looked up again on each call.
 */
using UnityEngine;

using Analytics;
using static Constants;

[RequireComponent(typeof(SpriteRenderer))]
public class DummyCharacter : MonoBehaviour
{

	private SpriteRenderer spriterenderer;

	public void setPreview(Sprite sprite){
	
		spriterenderer = GetComponent<SpriteRenderer> ();

		spriterenderer.sprite = sprite;
	
	}
}
