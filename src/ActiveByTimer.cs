using UnityEngine;

public class ActiveByTimer : MonoBehaviour {
	public float StartAt;
	public float EndAt;
	public GameObject target;
	bool started;
	// Use this for initialization
	void Start () {
		target.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		StartAt -= Time.deltaTime;
		EndAt -= Time.deltaTime;

		if(!started && StartAt <=0 ) {
			target.SetActive(true);
			started = true;
		}
		if(started && EndAt <= 0){
			Destroy(gameObject);
			return;
		}
	}
}
