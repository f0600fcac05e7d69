/*
 * Blinks targetObj from Start onward, shown for half a second and hidden for half a second,
 * repeating until the coroutine stops.
 */
using UnityEngine;
using System.Collections;

public class PursuitController : MonoBehaviour {
	public GameObject targetObj;

	// Use this for initialization
	void Start () {
		StartCoroutine(Blinking ());
	}
	
	IEnumerator Blinking () {
		while(true){
			targetObj.SetActive(true);
			yield return new WaitForSeconds (0.5f);
			targetObj.SetActive(false);
			yield return new WaitForSeconds (0.5f);
			// Adds one extra frame, so each cycle lasts slightly longer than one second.
			yield return null;
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
