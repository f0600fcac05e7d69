/*
 * Plays a timed scene with flashing lights. Start fills 22 message texts, loads the background and
 * two character sprites, then calls Show. Show mutes the BGM and starts four coroutines at once: a
 * bouncing character loop, a message scroll, a color cycle and a foreground flicker. FGFlash and
 * FlashRoom loop forever and end only when MsgAnim fades to black, restarts the stage BGM and
 * destroys the object, which stops every coroutine on it. MsgAnim sets the scene length at about
 * 12 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Stage13Host1 : MonoBehaviour, StoryPopAddIn {
	public GameObject[] hostChars, messageObjs;
	public GameObject frontFade;
	public Image BGImage, hostImg, girlImg, FGImage;
	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }
	void Start() {
		Debug.Log (messageObjs[0].transform.GetChild(0).name);
		// messageObjs[i] gets text entry 2200 + i, for i from 0 to 21; each message object needs a
		// Text on its first child.
		messageObjs[0].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2200).text;
		messageObjs[1].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2201).text;
		messageObjs[2].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2202).text;
		messageObjs[3].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2203).text;
		messageObjs[4].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2204).text;
		messageObjs[5].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2205).text;
		messageObjs[6].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2206).text;
		messageObjs[7].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2207).text;
		messageObjs[8].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2208).text;
		messageObjs[9].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2209).text;
		messageObjs[10].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2210).text;
		messageObjs[11].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2211).text;
		messageObjs[12].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2212).text;
		messageObjs[13].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2213).text;
		messageObjs[14].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2214).text;
		messageObjs[15].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2215).text;
		messageObjs[16].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2216).text;
		messageObjs[17].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2217).text;
		messageObjs[18].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2218).text;
		messageObjs[19].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2219).text;
		messageObjs[20].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2220).text;
		messageObjs[21].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(2221).text;

		// The background comes from the gameBg name of the current text-manage entry; the
		// characters come from fixed slots 31 and 22 of the full-character bundle list.
		BGImage.sprite = Main.instance.assetBundleBG.LoadAsset<Sprite>(TextManageData.MasterByID(UserData.instance.data.textManageProgress).gameBg);
		hostImg.sprite = Main.instance.fullcharAssetList[31].LoadAsset<Sprite>("full_char_31_0");
		girlImg.sprite = Main.instance.fullcharAssetList[22].LoadAsset<Sprite>("full_char_22_3");

		// Start calls Show itself, so the scene plays as soon as the object starts.
		Show();
	}
	
	public void Show() {
		BGMManager.instance.Mute();
		StartCoroutine(CharAnim());
		StartCoroutine(MsgAnim());
		StartCoroutine(FlashRoom());
		StartCoroutine(FGFlash());
	}

	IEnumerator FGFlash() {
		// Each blink lasts 0.02 s on and 0.4 s off, about 0.42 s per cycle.
		while (true) {
			FGImage.gameObject.SetActive (true);
			yield return new WaitForSeconds (0.02f);
			FGImage.gameObject.SetActive (false);
			yield return new WaitForSeconds (0.4f);
		}
	}

	IEnumerator FlashRoom() {
		// Six colors, 0.05 s each, give a 0.3 s cycle. The background gets the plain color and
		// both characters get it lightened by an offset of 150.
		while (true) {
			float r = 105;
			float g = 0;
			float b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);

			r = 60;
			g = 60;
			b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);

			r = 0;
			g = 143;
			b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);

			r = 60;
			g = 60;
			b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);

			r = 197;
			g = 0;
			b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);

			r = 60;
			g = 60;
			b = 255;

			BGImage.color = FlashColor(r, g, b, 0);
			hostImg.color = girlImg.color = FlashColor(r, g, b, 150);
			yield return new WaitForSeconds(0.05f);
		}
	}

	Color FlashColor(float r, float g, float b, float offset){
		// Each channel is divided by 255 with alpha left at 1. Example: (105,0,255) with offset
		// 150 gives (1.0, about 0.59, about 1.59); a sum over 255 gives a component above 1.
		return new Color((r + offset) / 255, (g + offset) / 255, (b + offset) / 255);
	}

	IEnumerator CharAnim () {
		// Each of the 30 bounces moves up 50 over 0.15 s, then down 50, with a 0.35 s period,
		// about 10.5 s in all.
		for(int i=0; i<30; i++){
			foreach(GameObject hostChar in hostChars){
				iTween.MoveTo(hostChar, iTween.Hash(
					"y", hostChar.transform.localPosition.y + 50,
					"time", 0.15f,
					"easetype", iTween.EaseType.linear,
					"islocal", true
				));
			}
			yield return new WaitForSeconds(0.15f);

			// The down target is read after the wait, so it is measured from where the up move
			// ended.
			foreach(GameObject hostChar in hostChars){
				iTween.MoveTo(hostChar, iTween.Hash(
					"y", hostChar.transform.localPosition.y - 50,
					"time", 0.15f,
					"easetype", iTween.EaseType.linear,
					"islocal", true
				));
			}
			yield return new WaitForSeconds(0.2f);

		}


		yield return null;
	}

	IEnumerator MsgAnim () {
		// 21 steps move all 22 messages down 140 each, one every 0.55 s, about 11.55 s before the
		// fade.
		for(int i=0; i<21; i++){
			foreach(GameObject msg in messageObjs){
				iTween.MoveTo(msg, iTween.Hash(
					"y", msg.transform.localPosition.y - 140,
					"time", 0.15f,
					"easetype", iTween.EaseType.linear,
					"islocal", true
				));
			}
			yield return new WaitForSeconds(0.55f);
		}


		// 最後はFadeOutして終わり
		FadeUIImage fade = frontFade.GetComponent<FadeUIImage>();
		// The front fade goes from transparent to opaque over 0.5 s, and the wait matches it so
		// the object is destroyed behind a covered screen.
		fade.from = 0f;
		fade.to = 1f;
		fade.tweenDuration = 0.5f;
		fade.Fade();
		yield return new WaitForSeconds(0.5f);

		// Music muted in Show comes back with the BGM of the current text-manage entry just before
		// the object is destroyed.
		BGMManager.instance.playBGM(TextManageData.MasterByID(UserData.instance.data.textManageProgress).bgm);

		Destroy(gameObject);

		yield return null;
	}

	void Update () {
	}
}
