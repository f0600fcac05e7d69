using UnityEngine;

public class SoundRandomLoop : MonoBehaviour {

	public Vector2 Span;

	private float wait;

	// Use this for initialization
	void Start () {

		SetWait();

	}
	
	// Update is called once per frame
	void Update () {

		wait -= Time.deltaTime;
		if (wait <= 0) {

			GetComponent<AudioSource>().Stop();
			GetComponent<AudioSource>().Play();

			SetWait();
		}

	}

	void SetWait() {

		wait = Random.Range(Span.x, Span.y);

	}
}
