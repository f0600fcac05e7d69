/*
 * Loads screenshot.png from the persistent data folder into a texture, shows it as a sprite on
 * ssImage, and then starts sharing the file through the SocialSend object with its default text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenshotView : MonoBehaviour {

	const string ssFileName = "screenshot.png";

	Texture2D tex;
	WWW www;
	public Image ssImage;
	public GameObject boostLabel1;
	public GameObject boostLabel2;
	private UserData userData;
	// Use this for initialization
	void Start () {
		userData = UserData.instance;
		// Zero-size placeholder; LoadImageIntoTexture later replaces its size and pixels with the
		// loaded image.
		tex = new Texture2D (0, 0);
		StartCoroutine( LoadingImage() );
	}
	
	// Update is called once per frame
	void Update () {}

	private IEnumerator LoadingImage() {
		www = new WWW (string.Format ("file://{0}/{1}", Application.persistentDataPath, ssFileName));
		yield return www;
		www.LoadImageIntoTexture (tex);
		// The sprite covers the whole loaded texture, with its pivot at the bottom-left corner.
		ssImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
		System.GC.Collect();
		
		socialSend (); // 画面起動後自動起動
	}
	public void socialSend() {
		userData = UserData.instance;
		// SocialSend 設定
		SocialSend sSend = GameObject.Find ("SocialSend").GetComponent<SocialSend>();
		sSend.SetText ();
		sSend.SetImage (Application.persistentDataPath + "/" + ssFileName);
		sSend.StartSendIntent ();
	}
}
