/*
 * Captures the screen to screenshot.png in the persistent data folder and passes the file, with
 * share text, to the SocialSend object. SSStart deletes any old file and starts WaitForHide, which
 * plays a camera sound, waits, captures, then starts StartSSView. StartSSView polls for up to
 * about two seconds for the new file before it sets the text and image and requests the send.
 * Capturing blocks another start until that polling ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Screenshot : MonoBehaviour {
	public static Screenshot instance;
	private bool Capturing = false;
	public int scrMode = 0;
	public int stage = 1;

	void Awake() {
		instance = this;
	}
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	public void OnClickTest() {
		if (Capturing){return;}
		Capturing = true;
		if (System.IO.File.Exists(Application.persistentDataPath+"/screenshot.png")){
			System.IO.File.Delete(Application.persistentDataPath+"/screenshot.png");
		}
		StartCoroutine(WaitForHideTest());
	}

	private IEnumerator WaitForHideTest() {
		yield return null;
	}

	public void SSStart() {
		if (Capturing){return;}
		Capturing = true;
		// Deleting the old file first lets the existence check in StartSSView tell when the new
		// capture has been written.
		if (System.IO.File.Exists(Application.persistentDataPath+"/screenshot.png")){
			System.IO.File.Delete(Application.persistentDataPath+"/screenshot.png");
		}
		StartCoroutine(WaitForHide());
	}

	private IEnumerator WaitForHide() {
		SoundEffect.Play("se_Camera");
		yield return new WaitForSeconds(.3f);
		Application.CaptureScreenshot ("screenshot.png");
		yield return new WaitForSeconds(.1f);
		yield return new WaitForSeconds(.1f);
		StartCoroutine (StartSSView());
	}

	private IEnumerator StartSSView() {
		yield return 0;

		float wait = 2.0f;
		yield return new WaitForSeconds(.1f);
		// Checks every 0.1 seconds, about 20 times in all, as wait drops from 2.0 toward 0. The
		// share goes ahead whether or not the file appeared.
		while (!System.IO.File.Exists (Application.persistentDataPath + "/screenshot.png") && wait > 0.0f) {
			wait -= .1f;
			yield return new WaitForSeconds(.1f);
		}

		Capturing = false;

		Debug.Log ("StartSSView SocialSend Find");
		// SocialSend 設定
		SocialSend sSend = GameObject.Find ("SocialSend").GetComponent<SocialSend> ();
		Debug.Log ("StartSSView scrMode:" + scrMode);
		// scrMode 1 uses the share text of the stage in stage; 0 and any other value call the
		// parameterless SetText.
		if (scrMode == 0) {
			sSend.SetText ();
		} else if (scrMode == 1) {
			Debug.Log ("StartSSView Stage:" + stage);
			sSend.SetText (StageData.MasterByID (stage).shareText);
		} else {
			sSend.SetText ();
		}
		sSend.SetImage (Application.persistentDataPath + "/" + "/screenshot.png");
		sSend.StartSendIntent ();
	}
}
