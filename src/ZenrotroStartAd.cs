/*
 * Downloads a JSON list of ads at start, picks one at random, and, if that ad is enabled for
 * Android, loads its image into AdImage and shows the border. A download error or an empty list
 * destroys this object. Clicks open the chosen ad's app link or close the ad.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;

public class ZenrotroStartAd : MonoBehaviour {
	public static ZenrotroStartAd instance;
	public Image AdImage;
	public GameObject AdBorder;
	private int AdId = 0;
	private float secTime = 0.0f;
	void Awake() {
		instance = this;
	}
	void Start () {
		loadAndShow();
	}

	public void loadAndShow() {
		StartCoroutine(loadAndShowProc());
	}

	void Update () {
	}

	private IEnumerator loadAndShowProc() {
		// Page data get
		WWW www = new WWW("http://ads.example/res/gkgirl/HGAdData.txt?"+TimeHelper.TickSec());
		Debug.Log ("aaaaaa");
		yield return www;
		Debug.Log ("bbbbbbb");
		if (www.error == null) {
			ZenrotroAdData.Masters = JsonMapper.ToObject<ZenrotroAdData[]> (www.text);

			if (ZenrotroAdData.Masters.Length == 0) {
				Debug.Log("ZenrotroAdData.Masters.Length : 0");
				Destroy(gameObject);
				yield break;
			}

			// The integer Random.Range excludes its upper bound, so AdId runs from 0 to Length-1;
			// for three ads that is 0, 1 or 2.
			AdId = Random.Range(0,ZenrotroAdData.Masters.Length);

			// An ad not enabled for Android ends loading here and leaves the object alive, with no
			// image and no border shown.
			if (ZenrotroAdData.MasterByID(AdId).AndroidEnable != 1) {yield break;}

			Debug.Log(ZenrotroAdData.MasterByID(AdId).ImageURL);
			Debug.Log(ZenrotroAdData.MasterByID(AdId).AppURL);
			// load iamge
			WWW www2 = new WWW(ZenrotroAdData.MasterByID(AdId).ImageURL);
			Debug.Log ("cccccccc");
			yield return www2;
			Debug.Log ("dddddddd");
			if (www2.error == null) {
				// The sprite rectangle is fixed at 640 by 760 pixels from the bottom-left,
				// whatever the size of the downloaded texture.
				AdImage.GetComponent<Image> ().sprite = Sprite.Create(www2.texture, new Rect(0, 0, 640, 760), Vector2.zero);
				AdBorder.SetActive(true);
			}else{
				Debug.Log (www2.error.ToString());
				Destroy(gameObject);
			}
		} else {
			Debug.Log (www.error.ToString());
			Destroy(gameObject);
		}
		yield return null;
	}
	
	
	public void OnClickImage() {
		// Uses the AdId picked during loading; it stays 0 if loading never reached the random
		// pick.
		Application.OpenURL (ZenrotroAdData.MasterByID(AdId).AppURL);
	}
	public void OnClickCloseButton() {
		Destroy(gameObject);
	}
}
