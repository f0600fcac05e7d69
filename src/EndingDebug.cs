/*
 * A slider from 1 to 10 sets both Time.timeScale and the audio pitch on every GUI pass, speeding
 * the scene and its sound together.
 */
using UnityEngine;

public class EndingDebug : MonoBehaviour {
	float timescale = 1f;
	// Use this for initialization
	void Start () {
	
	}
	
	void Update () {
	
	}

	void OnGUI() {
		GUILayout.BeginArea(new Rect(0, Screen.height *0.9f, Screen.width, Screen.height * 0.1f));

		timescale = GUILayout.HorizontalSlider(timescale,1f,10f);
		GUILayout.EndArea();
		Time.timeScale = timescale;
		GetComponent<AudioSource>().pitch = timescale;
	}
}
