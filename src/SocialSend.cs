/*
 * Holds share text and an image path and passes them to SocialConnector.Share once the text is
 * ready. Callers set the text and image, then call StartSendIntent, which only raises WaitForSend;
 * Update sends on the first frame where no text load is running. The parameterless SetText reuses
 * text cached in PlayerPrefs until WaitSecForServerReget seconds have passed since the last
 * successful fetch. After that it downloads fresh text and caches it. An optional replacement pair
 * from setReplaceText is applied just before sending.
 */
using UnityEngine;
using System.Collections;

public class SocialSend : MonoBehaviour {

	public static SocialSend instance;


	/// <summary>
	/// PlayerPrefs keys: the cached text is stored Base64-encoded, and the last fetch time is
	/// stored as a DateTime string.
	/// </summary>
	private const string KEY_TEXT		= "SocialSend.Text";
	private const string KEY_LASTDATE	= "SocialSend.LastDate";
	public string DefaultText;

	[System.Serializable]
	public struct URLList{
		public string Android;
		public string Kindle;
		public string IOs;
	}
	[Tooltip("共有するURL")]
	[SerializeField]
	public URLList ServerText;
	[Tooltip("この秒数を経過した後、サーバから共有テキストを再取得します")]
	public float WaitSecForServerReget;
	private string SendText = string.Empty;
	private string SendImage = string.Empty;
	private string replaceOld = string.Empty;
	private string replaceNew = string.Empty;
	/// <summary>
	/// True while the parameterless SetText is still getting text; it holds back the send in
	/// Update.
	/// </summary>
	private bool Loading;

	[Tooltip("trueなら送信許可待ち中")]
	public bool WaitForSend;

	// ******** 処理群 ********
	private void Awake()
	{
		Debug.Log ("Call SocialSend.Awake()");
		DontDestroyOnLoad (gameObject);
		instance = this;
	}

	void Update () {
		// Clearing WaitForSend before SendIntent means each StartSendIntent leads to one share.
		if (!Loading && WaitForSend)
		{
			Debug.Log ("SocialSend Update (!Loading && WaitForSend)");
			WaitForSend = false;
			SendIntent();
		}
	}
	// ***** 置き換え文字列設定 *****
	public void setReplaceText(string str1, string str2){
		replaceOld = str1;
		replaceNew = str2;
	}

	// Androidで無料版ユーザしか使用者がいないので出力待ちのみ実装
	public void StartSendIntent()
	{
		Debug.Log ("Call SocialSend.StartSendIntent()");
		WaitForSend = true;
	}

	// ******該当のキーワードを置き換え******
	private void SendIntent()
	{
		Debug.Log ("Call SocialSend.SendIntent()");
		Debug.Log ("SocialSend ReplaceOld = "+replaceOld);
		// Applied to whichever text was chosen, cached, fetched or set directly; an empty
		// replaceOld skips it.
		if (replaceOld != string.Empty) {
			SendText = SendText.Replace (replaceOld, replaceNew);
			Debug.Log ("SendIntent:" + SendText);
		}

		// 画像がアタッチされていたら置く
		if(SendImage.Length > 0)
		{
			Debug.Log ("SocialSend SendImage.Length > 0");
			Debug.Log ("ImagePath:" + SendImage);
			// With an image path, shares the text with an empty URL argument and the image;
			// otherwise it shares the text alone.
			SocialConnector.Share (SendText,string.Empty,SendImage);
		}
		else
		{
			Debug.Log ("SocialSend ! SendImage.Length > 0");
			SocialConnector.Share (SendText);
		}
	}

	// *********** インスタンス内テキスト取得 **************
	public void SetText()
	{
		Debug.Log ("Call SocialSend.SetText()");
		Loading = true;

		// With no stored date, the default is twice WaitSecForServerReget in the past. For a
		// positive setting such as 3600, passsec starts near 7200, so the first call fetches from
		// the server.
		System.DateTime lastDataTime = System.DateTime.Parse(PlayerPrefs.GetString(KEY_LASTDATE, System.DateTime.Now.AddSeconds(-WaitSecForServerReget * 2).ToString()));
		float passsec = (float)(System.DateTime.Now - lastDataTime).TotalSeconds;
		Debug.Log ("SocialSend passsec = "+passsec);
		Debug.Log ("SocialSend (passsec >= WaitSecForServerReget) = "+(passsec >= WaitSecForServerReget));

		if (passsec >= WaitSecForServerReget) {
			Debug.Log ("SocialSend Loaded by servernew");
			Debug.Log ("SocialSend WaitSecForServerReget = "+WaitSecForServerReget);
			StartCoroutine (GetTextFromServer ());
		} else {
			Debug.Log ("SocialSend Loaded by localstore");
			// The fallback is DefaultText encoded and then decoded, so it comes back unchanged
			// when nothing is cached.
			SendText = StringHelper.FromBase64 (PlayerPrefs.GetString (KEY_TEXT, StringHelper.ToBase64 (DefaultText)));
			Debug.Log ("SocialSend SendText = "+SendText);
			Loading = false;
		}
	}

	// ********** 外部からの設定 *************
	public void SetText(string s){
		// Does not touch Loading. A server fetch still running from the other overload will
		// overwrite this text when it finishes.
		SendText = s;
		Debug.Log ("SocialSend SendText = "+SendText);
	}

	// *********** サーバからテキスト取得 *************
	private IEnumerator GetTextFromServer()
	{
		Debug.Log ("Call SocialSend.GetTextFromServer()");
		// Any platform other than Android uses the IOs URL.
		string ServerURL = (Application.platform == RuntimePlatform.Android)? ServerText.Android : ServerText.IOs;
		// Appends the current tick seconds as a date query, so each request URL differs.
		ServerURL = ServerURL + "?date=" + TimeHelper.TickSec().ToString();
		Debug.Log ("SocialSend ServerURL = "+ServerURL);
		WWW w = new WWW(ServerURL);
		
		yield return w;

		// On success, the text and fetch time are cached. On error, the cached or default text is
		// used and the date is left alone, so the next SetText tries the server again.
		if(w.error == null)
		{
			Debug.Log ("SocialSend w.error.Length == 0");
			SendText = w.text;
			PlayerPrefs.SetString(KEY_TEXT, StringHelper.ToBase64(SendText));
			PlayerPrefs.SetString(KEY_LASTDATE, System.DateTime.Now.ToString());
		}else{
			Debug.Log ("SocialSend !w.error.Length == 0");
			SendText = StringHelper.FromBase64(PlayerPrefs.GetString(KEY_TEXT, StringHelper.ToBase64(DefaultText)));
		}
		Debug.Log ("SocialSend SendText = "+SendText);
		Loading = false;
	}

	// ******送信ディレクトリ******
	public void SetImage(string path)
	{
		Debug.Log ("Call SocialSend.SetImage()");
		SendImage = path;
	}
}
