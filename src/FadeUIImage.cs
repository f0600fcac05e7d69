/*
 * Tweens the alpha of this object's UI Image, either at start when autoStart is set or whenever
 * Fade is called. It uses an iTween value tween whose updates call OnColorUpdated, which rewrites
 * only the alpha channel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FadeUIImage : MonoBehaviour {
	public float from;
	public float to;
	public bool autoStart = false;
	public float tweenDuration = 1;

	void Start ()
	{
		if (autoStart)
		{
			Fade ();
		}
	}

	public void Fade()
	{
		Hashtable tweenParams = new Hashtable();
		tweenParams.Add("from", from);
		tweenParams.Add("to", to);
		tweenParams.Add("time", tweenDuration);
		tweenParams.Add("onupdate", "OnColorUpdated");
		iTween.ValueTo(gameObject, tweenParams);
	}

	/// <summary>
	/// Stores the given range and duration in the fields before fading, so a later parameterless
	/// Fade repeats the same values.
	/// </summary>
	public void Fade(float paramFrom, float paramTo, float paramDuration)
	{
		from = paramFrom;
		to = paramTo;
		tweenDuration = paramDuration;
		Fade ();
	}

	private void OnColorUpdated(float a)
	{
		Color color = GetComponent<Image>().color;
		GetComponent<Image>().color = new Color(color.r, color.g, color.b, a);
	}
}
