using UnityEngine;

public class ApplicationInitiater : MonoBehaviour {
	public int scale;
    // Use this for initialization
    void Start () {
		ScaleScreen ();
    }

	void ScaleScreen(){
		float rate = (float)scale/(float)Screen.height;
		int width = Mathf.RoundToInt(Screen.width * rate);
		Screen.SetResolution(width,scale,true);
	}
    // Update is called once per frame
    void Update () {
    
    }
}
