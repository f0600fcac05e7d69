/*
 * Survives scene loads and reacts to app lifecycle events. On start and on resume it clears the
 * notice state; on pause or quit it clears it and then calls SetNotice. SetNotice passes a fixed
 * test message, a five-second delay and the facility label to SendNotice, which writes them to the
 * log.
 */
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour {
	private const string NOTICE_LABEL1 = "comingfriend";
	private const string NOTICE_LABEL2 = "teaset";
	private const string NOTICE_LABEL3 = "maxlove";
	private const string NOTICE_LABEL4 = "facilitylove";
	private const string NOTICE_LABEL5 = "boost";
	private const string NOTICE_LABEL6 = "comback";

	// NOTIFICATION
	private int labelSeq=0;

	private bool NotifyExist = false;
	private UserData userData;
	// Use this for initialization
	void Awake() {
		// Kept alive across scene changes so the pause and quit callbacks keep arriving.
		DontDestroyOnLoad (this.gameObject);
	}
	void Start() {
		userData = UserData.instance;
		ResetNotice ();
	}

	// Update is called once per frame
	void Update () {
	}
	void OnApplicationQuit() {
		ResetNotice();
		SetNotice();
	}
	/// <summary>
	/// pause is true when the app goes to the background and false when it comes back.
	/// </summary>
	void OnApplicationPause( bool pause ) {
		if(pause) {
			ResetNotice ();
			SetNotice();
		}else{
			Debug.Log("**********------------- Application OnResume ---------------*************");
			ResetNotice();
		}
	}
	private void SetNotice() {
		SendNotice ("Test Message", 5, NOTICE_LABEL4, string.Empty);
	}
	private void SendNotice(string text, int setsec, string label, string soundName){
		Debug.Log ("SendNotice "+text+", "+setsec+", "+label);
	}
	private void ResetNotice() {
		Debug.Log ("Reset Notification");
		NotifyExist = false;
	}
}
