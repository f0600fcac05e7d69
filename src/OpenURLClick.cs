/*
 * On click, marks in user data that the review link was opened, saves, and opens a URL chosen for
 * the running platform.
 */
using UnityEngine;

public class OpenURLClick : MonoBehaviour {
	public RuntimePlatform[] platform;
	public string[] url;
	public string urlOther;
	public string Kindle;
	// Use this for initialization
	void Start () {

	}
	// Update is called once per frame
	void Update () {
	}

	private void OpenURL(string url) {
		Application.OpenURL(url);
	}
	
	void OnClick() {
		Debug.Log ("************** OpenURL");
		UserData ud = UserData.instance;
		ud.data.appReview=true;
		UserData.Save ();
		OpenURL (GetURL ());
	}

	/// <summary>
	/// platform and url are parallel arrays: the index of the first matching platform picks the
	/// URL, and urlOther is used when none match.
	/// </summary>
	private string GetURL() {
		for (int i=0;i<platform.Length ;i++){
			RuntimePlatform runPlatform=platform[i];
			if (Application.platform==runPlatform){
				return url[i];
			}
		}
		return urlOther;
	}
}
