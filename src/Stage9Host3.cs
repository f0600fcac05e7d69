/*
 * Plays a timed add-in scene. Start fills fourteen message labels from text ids 1200 to 1213 and
 * loads a background and two character sprites, then Show mutes the BGM and starts four coroutines
 * side by side. FGFlash and FlashRoom loop without end, blinking a foreground image and cycling
 * tints. CharAnim bobs the host characters and MsgAnim scrolls the messages. When MsgAnim
 * finishes, it fades frontFade to opaque, restarts the BGM for the current progress and destroys
 * the object, which also stops the endless loops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Stage9Host3 : MonoBehaviour, StoryPopAddIn {
	public GameObject[] hostChars;
	public GameObject frontFade;
	public GameObject[] messageObjs;

	public Image BGImage, hostImg, girlImg;
	public Image FGImage;

	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }

	void Start(){
		Debug.Log(messageObjs[0].transform.GetChild(0).name);
		// Entry n of messageObjs gets text id 1200+n. The array needs at least fourteen entries,
		// and each entry needs a first child that carries a Text.
		messageObjs[0].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1200).text;
		messageObjs[1].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1201).text;
		messageObjs[2].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1202).text;
		messageObjs[3].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1203).text;
		messageObjs[4].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1204).text;
		messageObjs[5].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1205).text;
		messageObjs[6].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1206).text;
		messageObjs[7].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1207).text;
		messageObjs[8].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1208).text;
		messageObjs[9].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1209).text;
		messageObjs[10].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1210).text;
		messageObjs[11].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1211).text;
		messageObjs[12].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1212).text;
		messageObjs[13].transform.GetChild(0).GetComponent<Text>().text = TextData.MasterByID(1213).text;

		// The background sprite name comes from the TextManageData row for the user's current
		// textManageProgress.
		BGImage.sprite = Main.instance.assetBundleBG.LoadAsset<Sprite>(TextManageData.MasterByID(UserData.instance.data.textManageProgress).gameBg);
		// Sprites are loaded by fixed list index and asset name, so fullcharAssetList must hold at
		// least 31 bundles.
		hostImg.sprite = Main.instance.fullcharAssetList[30].LoadAsset<Sprite>("full_char_30_0");
		girlImg.sprite = Main.instance.fullcharAssetList[23].LoadAsset<Sprite>("full_char_23_3");

		Show();
	}

	public void Show(){
		// The BGM stays muted until MsgAnim plays it again just before the object is destroyed.
		BGMManager.instance.Mute();
		StartCoroutine(CharAnim());
		StartCoroutine(MsgAnim());
		StartCoroutine(FlashRoom());
		StartCoroutine(FGFlash());
	}

	/// <summary>
	/// One cycle shows the foreground for 0.02 s and hides it for 0.4 s, so it blinks about every
	/// 0.42 s.
	/// </summary>
	IEnumerator FGFlash(){
		while(true){
			FGImage.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.02f);
			FGImage.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.4f);
		}
	}


	/// <summary>
	/// Cycles six tints, each held 0.05 s, which is 0.3 s per loop. The background gets the raw
	/// tint and the two characters a lightened one.
	/// </summary>
	IEnumerator FlashRoom(){
		while(true){
            var r = 105f;
            var g = 0f;
            var b = 255f;
			
            BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
            yield return new WaitForSeconds(0.05f);
            r = 60f;
            g = 60f;
            b = 255f;
			
            BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
            yield return new WaitForSeconds(0.05f);
			
            r = 0f;
            g = 143f;
            b = 255f;
						
            BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
            yield return new WaitForSeconds(0.05f);
			
			r = 60f;
			g = 60f;
			b = 255f;
			
			BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
			yield return new WaitForSeconds(0.05f);
			
			r = 197f;
			g = 0f;
			b = 255f;
			
			BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
			yield return new WaitForSeconds(0.05f);
			
			r = 60f;
			g = 60f;
			b = 255f;
			
			BGImage.color = FlashColor(r,g,b, 0f);
            hostImg.color = girlImg.color = FlashColor(r,g,b, 150f);
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Channels are given on a 0–255 scale and divided by 255, with offset added to each first. For
	/// example, (105,0,255) with offset 150 gives (1.0, 0.59, 1.59), so blue comes out above 1.
	/// </summary>
	Color FlashColor(float r, float g, float b, float offset){
		return new Color( (r+offset)/255, (g+offset)/255, (b+offset)/255 );
	}

	/// <summary>
	/// Each of 20 rounds tweens the hosts up 50 units over 0.15 s, waits 0.15 s, tweens them down
	/// 50 and waits 0.2 s. That is 0.35 s per round, about 7 s in all. Each target y is read from
	/// the position at the moment the tween starts.
	/// </summary>
	IEnumerator CharAnim(){
		int j=0;
		while(j<20){
			foreach(GameObject gobj in hostChars){
				iTween.MoveTo(gobj, iTween.Hash("y", gobj.transform.localPosition.y+50, "time", 0.15f, "islocal", true,
					"easetype", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds(0.15f);	
			foreach(GameObject gobj in hostChars){
				iTween.MoveTo(gobj, iTween.Hash("y", gobj.transform.localPosition.y-50, "time", 0.15f, "islocal", true,
					"easetype", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds(0.2f);	
			j++;
		}
		yield return null;
	}

	/// <summary>
	/// Thirteen steps move every message 140 units down, one step each 0.55 s, about 7.15 s in all.
	/// A 0.5 s fade to opaque follows.
	/// </summary>
	IEnumerator MsgAnim(){
		int i=0;
		while(i<13){
			foreach(GameObject gobj in messageObjs){
				iTween.MoveTo(gobj, iTween.Hash("y", gobj.transform.localPosition.y - 140, "time", 0.15f, "islocal", true,
					"easetype", iTween.EaseType.linear));
			}
			yield return new WaitForSeconds(0.55f);	
			i++;

		}
		// from, to and tweenDuration are set before Fade starts the tween.
		FadeUIImage fade = frontFade.GetComponent<FadeUIImage>();
		fade.from = 0f;
		fade.to = 1f;
		fade.tweenDuration = 0.5f;
		fade.Fade();
		
		
		yield return new WaitForSeconds(0.5f);
		// The BGM is restored before Destroy, because destroying the object ends this coroutine.
		BGMManager.instance.playBGM(TextManageData.MasterByID(UserData.instance.data.textManageProgress).bgm);
		Destroy(gameObject);
		yield return null;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
