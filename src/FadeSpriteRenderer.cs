/*
 * Animates the alpha of this object's SpriteRenderer between two values over a set time: Fade
 * starts an iTween value tween, and each step of that tween calls OnColorUpdated with the current
 * value.
 */
using UnityEngine;
using System.Collections;

public class FadeSpriteRenderer : MonoBehaviour {
	public float from;
	public float to;
	public float tweenDuration = 1;

	void Start () {}

	public void Fade()
	{
		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("from", from);
		tweenParams.Add("to", to);
		tweenParams.Add("time", tweenDuration);
		tweenParams.Add("onupdate", "OnColorUpdated");
		iTween.ValueTo(gameObject, tweenParams);
	}

	private void OnColorUpdated(float a)
	{
		Color color = GetComponent<SpriteRenderer>().color;
		// Only alpha changes; the red, green and blue channels are copied from the sprite's
		// current colour.
		GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, a);
	}
}
