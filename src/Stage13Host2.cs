/*
 * Plays a timed story interlude. On Start it fills a column of message labels from text records
 * 2300–2318 and loads the background, host and girl sprites. Show then mutes the music and starts
 * four coroutines that run side by side: CharAnim bounces the host figures, FlashRoom cycles tints
 * over the three images, FGFlash blinks a foreground image and MsgAnim scrolls the messages. Only
 * MsgAnim ends. After its last step it fades a front panel to black, plays the music named by the
 * current progress record and destroys the GameObject, which also stops the endless loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Stage13Host2 : MonoBehaviour, StoryPopAddIn
{
	public string param1 {
		get;
		set;
	}

	public string param2 {
		get;
		set;
	}

	public	string param3 {
		get;
		set;
	}

	public GameObject[] hostChars;
	public GameObject frontFade;
	public GameObject[] messageObjs;

	public Image BGImage;
	public Image hostImg;
	public Image girlImg;
	public Image FGImage;

	/// <summary>
	/// Needs messageObjs to hold at least 19 entries, each with a first child carrying a Text. A
	/// shorter array throws here, and Show is never reached. Entry i gets record 2300 + i.
	/// </summary>
	void Start()
	{
		Debug.Log (messageObjs [0].transform.GetChild (0).name);
		messageObjs [0].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2300).text;
		messageObjs [1].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2301).text;
		messageObjs [2].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2302).text;
		messageObjs [3].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2303).text;
		messageObjs [4].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2304).text;
		messageObjs [5].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2305).text;
		messageObjs [6].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2306).text;
		messageObjs [7].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2307).text;
		messageObjs [8].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2308).text;
		messageObjs [9].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2309).text;
		messageObjs [10].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2310).text;
		messageObjs [11].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2311).text;
		messageObjs [12].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2312).text;
		messageObjs [13].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2313).text;
		messageObjs [14].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2314).text;
		messageObjs [15].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2315).text;
		messageObjs [16].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2316).text;
		messageObjs [17].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2317).text;
		messageObjs [18].transform.GetChild (0).GetComponent<Text> ().text = TextData.MasterByID (2318).text;


		// The background comes from the record for the player's current textManageProgress, the
		// same record MsgAnim reads for the closing music.
		BGImage.sprite = Main.instance.assetBundleBG.LoadAsset<Sprite> (TextManageData.MasterByID(UserData.instance.data.textManageProgress).gameBg);
		hostImg.sprite = Main.instance.fullcharAssetList [30].LoadAsset<Sprite> ("full_char_"+  30+ "_0");
		girlImg.sprite = Main.instance.fullcharAssetList [23].LoadAsset<Sprite> ("full_char_"+  23+ "_3");

		Show();
	}

	/// <summary>
	/// Public and unguarded, so a second call starts a second copy of every coroutine.
	/// </summary>
	public void Show()
	{

		BGMManager.instance.Mute();

		StartCoroutine (CharAnim ());
		StartCoroutine (MsgAnim ());
		StartCoroutine (FlashRoom ());

		StartCoroutine (FGFlash ());
	}

	IEnumerator FGFlash()
	{
		// One cycle takes 0.42 s: the foreground shows for 0.02 s, then hides for 0.4 s.
		while (true) {
			FGImage.gameObject.SetActive (true);

			yield return new WaitForSeconds (0.02f);
			FGImage.gameObject.SetActive (false);

			yield return new WaitForSeconds (0.4f);
		}
	}

	IEnumerator FlashRoom()
	{
		// Six steps of 0.05 s give a 0.3 s cycle, and the 60, 60, 255 colour comes back between
		// each of the other three.
		while (true) {
			float r = 105;
			float g = 0;
			float b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
			r = 60;
			g = 60;
			b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
			r = 0;
			g = 143;
			b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
			r = 60;
			g = 60;
			b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
			r = 197;
			g = 0;
			b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
			r = 60;
			g = 60;
			b = 255;
			BGImage.color = FlashColor (r, g, b, 0);
			hostImg.color = FlashColor (r, g, b, 150);
			girlImg.color = FlashColor (r, g, b, 150);

			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// Adds offset to every channel, then scales 0–255 down to 0–1, with alpha left at 1. With r =
	/// 105, offset 0 gives about 0.41 and offset 150 gives 255 / 255 = 1.0, so the characters come
	/// out paler than the background.
	/// </summary>
	Color FlashColor(float r, float g, float b, float offset)
	{
		return new Color ((r + offset)/ 255, (g + offset) / 255, (b + offset)/ 255);

	}

	IEnumerator CharAnim()
	{
		// 30 cycles of 0.35 s take 10.5 s. MsgAnim destroys the object after 18 × 0.55 s plus a
		// 0.5 s fade (10.4 s), so this loop never finishes on its own.
		int count = 30;

		for (int i = 0; i < count; i++) {
			// Each target is the figure's current local y plus 50, so where it lands depends on
			// where it stood when the tween began.
			foreach (GameObject hostChar in hostChars) {
				// up
				Hashtable moveArgs = iTween.Hash ("y", hostChar.transform.localPosition.y + 50f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.spring);
				iTween.MoveTo (hostChar, moveArgs);
			}

			yield return new WaitForSeconds (0.15f);

			foreach (GameObject hostChar in hostChars) {
				// down
				Hashtable moveArgs = iTween.Hash ("y", hostChar.transform.localPosition.y - 50f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.spring);
				iTween.MoveTo (hostChar, moveArgs);
			}

			// 0.2 s instead of 0.15 s lets the down tween settle before the next up target is
			// read.
			yield return new WaitForSeconds (0.2f);
		}

		yield return null;
	}

	IEnumerator MsgAnim()
	{
		int count = 18;

		// Each step moves every message down 140 units, so 18 steps shift each one 2520 units.
		for (int i = 0; i < count; i++) {
			foreach (GameObject msg in messageObjs) {
				Hashtable moveArgs = iTween.Hash ("y", msg.transform.localPosition.y - 140f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.spring);
				iTween.MoveTo (msg, moveArgs);
			}
			yield return new WaitForSeconds (0.55f);
		}

		//fade to black
		FadeUIImage fade = frontFade.GetComponent<FadeUIImage> ();
		// Fades the front panel from clear to opaque over 0.5 s.
		fade.from = 0f;
		fade.to = 1f;
		fade.tweenDuration = 0.5f;
		fade.Fade ();

		// Waiting out the whole fade keeps the music change and the teardown behind a black
		// screen.
		yield return new WaitForSeconds (0.5f);
		BGMManager.instance.playBGM (TextManageData.MasterByID(UserData.instance.data.textManageProgress).bgm);
		// Destroying the GameObject ends this coroutine and the three others.
		Destroy (this.gameObject);

		yield return null;
	}

	void Update()
	{
	}


}
