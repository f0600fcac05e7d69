/*
 * Tweens a CanvasGroup's alpha from from to to over tweenDuration with iTween, which calls
 * OnColorUpdated by name with each value; autoStart runs it in Start.
 */
using UnityEngine;
using System.Collections;

public class FadeCanvasGroup : MonoBehaviour {

	public float from;
	public float to;
	public bool autoStart;

	public float tweenDuration = 1.0f;

	// Use this for initialization
	void Start () {
		if(autoStart){
			Fade();
		}
	}
	public void Fade(){

		Hashtable args = new Hashtable();
		args.Add("from" , from);
		args.Add("to" , to);
		args.Add("time" , tweenDuration);
		args.Add("onupdate", "OnColorUpdated");
		
		iTween.ValueTo(this.gameObject,args);
	}


	void OnColorUpdated(float a)
	{
				// CanvasGroupのAlpha値を更新する
		GetComponent<CanvasGroup> ().alpha = a;
			
	}
}
