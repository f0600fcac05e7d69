/*
 * Controls one message entry: SetImage sets its sprite and tint, LoadHeight waits for a usable
 * height, and scroll moves the entry down or removes it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SPMsgController : MonoBehaviour {
	public Text msgTextObj;
	public GameObject imgObj;
	public float height;
	bool grayFlg;

	void Start() {
	}

	public void SetGray(){
		// The flag makes graying happen once; a second call would divide again. Example: white
		// (1,1,1) becomes about (0.33,0.33,0.33), alpha unchanged.
		if(!grayFlg){
			grayFlg = true;
			Color c = imgObj.GetComponent<Image>().color;
			imgObj.GetComponent<Image>().color = new Color(c.r / 3f, c.g / 3f, c.b / 3f, c.a);
		}
	}

	public void scroll(float val){
		// An entry already below y -608 is destroyed; otherwise it moves down by val plus 25 over
		// 0.15 s.
		if(gameObject.transform.localPosition.y < -608f){
			Destroy(gameObject);
		}
		else {
			iTween.MoveTo(gameObject, iTween.Hash(
				"y", gameObject.transform.localPosition.y - val - 25,
				"time", 0.15f,
				"easetype", iTween.EaseType.linear,
				"islocal", true
			));
		}
	}

	public void SetImage(string imageName, Color c){
		imgObj.GetComponent<Image>().sprite = Resources.Load<Sprite>(imageName);
		imgObj.GetComponent<Image>().color = c;
	}

	public IEnumerator LoadHeight(){
		// Polls every 0.05 s until the RectTransform reports a positive height, and never finishes
		// while that stays zero.
		while(true){
			height = imgObj.GetComponent<RectTransform>().sizeDelta.y;
			if(height > 0){
				yield break;
			}
			yield return new WaitForSeconds(0.05f);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
