using UnityEngine;

public class OnClickSound : MonoBehaviour {
	public AudioClip clip;
	private float next=0.0f;
	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
		next -= Time.deltaTime;
	}

	void OnMouseUpAsButton() {
		OnClick ();
	}

	void OnClick() {
		if (next>0){return;}
		AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		next=2.0f;
	}
}
