/*
 * Every 0.1 seconds, checks the time since start against each span's inclusive x to y range;
 * target is active while any span matches, and SetActive runs only when the state changes.
 */
using System.Collections;
using UnityEngine;

public class ActiveBySpan : MonoBehaviour
{
	public GameObject target;
	public Vector2[] list;
	bool last;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Update01sec());
	}

	IEnumerator Update01sec(){
		float start = Time.time;
		last = target.activeSelf;
		while(true){
			float t = Time.time - start;
			bool active = false;
			foreach(Vector2 span in list){
				if(t >= span.x && t <= span.y) active = true;
			}
			if(active != last){
				last = active;
				target.SetActive(active);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}
	

}
