/*
 * Each frame Update moves view left at 150 units per second; x starts at 0, so view's own starting
 * x is replaced on the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadLabel : MonoBehaviour, StoryPopAddIn {
	public GameObject view;
	float x;

	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }
	void Start() {
	}

	public void Show() {
		Debug.Log ("HeadLabel.Show()");
		Debug.Log (param1);
	}

	void Update () {
		x -= 150f * Time.deltaTime;
		view.transform.localPosition = new Vector3(x, view.transform.localPosition.y, 0);
	}
}
