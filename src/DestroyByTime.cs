using UnityEngine;

public class DestroyByTime : MonoBehaviour {
	public float time;
	// Use this for initialization
	void Start () {
		Destroy(gameObject, time);
	}
}
