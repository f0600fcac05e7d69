/*
 * Runs a story conversation. StartTalk stores mode and stage and starts PreProcess, which sets the
 * background, may fade in from black, and then calls onClick. Each accepted tap either ends the
 * talk, once currentMsgId passes textManageData.end, or runs popupMessage. popupMessage executes
 * the message's StoryScriptData command chain, shows a speech balloon, highlights the speaker,
 * scrolls older balloons and advances currentMsgId. tapFlg is the shared gate: it is set when work
 * starts and cleared 0.3 s after a balloon appears. Mode 1 shows skip and end buttons, passes over
 * script steps marked comebackSkip and ignores BGM commands.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class StoryPopupController : MonoBehaviour {
	
	/// <summary>
	/// onComplete is raised with false when the messages run out or on skip, and with true from the
	/// end button.
	/// </summary>
	public delegate void OnComplete(bool stageLastFlg = false);
	public event OnComplete onComplete;
	private int i;
	
	/// <summary>
	/// Set in Awake, so it points at the controller awakened last. Add-ins reach the controller
	/// through it.
	/// </summary>
	public static StoryPopupController instance;
	public int mode;
	
	public GameObject MessageArea;
	public GameObject CenterAnchor;
	public GameObject UpperAnchor;
	public GameObject msgAnchor;
	public TextManageData textManageData;
	
	/// <summary>
	/// Holds the EventTextData id of the next message to show. It is set to 99999 when the chain
	/// has no next entry, which ends the talk whenever end is below that value.
	/// </summary>
	private int currentMsgId;
	private int currentScriptId; 
	
	private bool endFlg;
	
	/// <summary>
	/// Stays true while the opening fade or a message is being processed, and onClick ignores taps
	/// during that time.
	/// </summary>
	private bool tapFlg;
	public float startDelay = 0.5f;
	public float destroyDelay = 0.5f;

	public GameObject charArea;
	public GameObject frontFade;
	public GameObject frontTap;
	public Image BGImage;
	
	public int stage;
	
	public GameObject skipButton;
	public GameObject endButton;
	public GameObject shareButton;
	
	void Awake() {
		instance = this;
		gameObject.name = "Story";
	}
	
	//***********************************
	// Use this for initialization
	//***********************************
	void Start () {
	}
	
	public void StartTalk (int paramMode, int paramStage) {
		// Does nothing when textManageData is null, so it must be assigned before this call.
		if(textManageData == null) return;
		mode = paramMode;
		stage = paramStage;
		if(mode == 1){
			skipButton.SetActive(true);
			endButton.SetActive(true);
		}
		currentMsgId = textManageData.start;
		if(mode == 0) {
			BGMManager.instance.playBGM(textManageData.bgm);
		}
		StartCoroutine(PreProcess());
	}
	
	IEnumerator PreProcess(){
		tapFlg = true;
		SetBGImage(textManageData.bgimage);
		Debug.Log("Stage:"+stage+"scene:"+textManageData.scene);
		// && binds tighter than ||, so this reads as scene 2, or stage 11 or 12 with scene 1.
		// Those cases start with a clear overlay and no wait. All others fade from black over 3 s
		// before the first message.
		if(textManageData.scene == 2 || (stage == 11 || stage == 12) && textManageData.scene == 1){
			frontFade.GetComponent<Image>().color = new Color(0,0,0,0);
		}else{

			frontFade.GetComponent<Image>().color = new Color(0,0,0,1);
			FadeUIImage fade = frontFade.GetComponent<FadeUIImage>();
			fade.from = 1f;
			fade.to = 0f;
			fade.tweenDuration = 3f;
			fade.Fade();
			yield return new WaitForSeconds(3f);
		}
		// Cleared before onClick, because onClick returns at once while it is set.
		tapFlg = false;
		onClick();
		yield return null;
	}
	
	void Update () {
	
	}
	
	//************************
	// 背景を変更
	//************************
	public void SetBGImage(string spriteName){
		Debug.Log("stage:"+stage+" "+spriteName);
		// Stage 1 loads its backgrounds from Resources; every other stage loads them from the
		// shared BG asset bundle under the same name.
		if(stage == 1){
			BGImage.sprite = Resources.Load<Sprite>(spriteName);
		}else{
			BGImage.sprite = Main.instance.assetBundleBG.LoadAsset<Sprite>(spriteName);
		}
	}
	
	//*******************************************
	// チャット画面がクリックされた時の処理
	//*******************************************
	public void onClick(){
		if(endFlg) return;
		
		if(tapFlg) return;
		tapFlg = true;
		// Ids are compared numerically, so the walk from start to end assumes the ids grow along
		// the chain. The 99999 sentinel also lands here.
		if(currentMsgId > textManageData.end){ // メッセージの最後まで到達
			onComplete(false);
			Destroy(gameObject,destroyDelay);
		}else{						//　メッセージが続いていれば表示
			StartCoroutine(popupMessage());
		}
	}
	
	IEnumerator popupMessage(){
		string popMsgPrefabName = "popYuru";
		// With no text row, the coroutine exits while tapFlg is still set, so onClick keeps
		// ignoring taps.
		if(EventTextData.MasterByID(currentMsgId)==null) yield break;
		int charId = 0;
		
		if(EventTextData.MasterByID(currentMsgId).scriptId > 0){
			StoryScriptData ssData = StoryScriptData.MasterByID(EventTextData.MasterByID(currentMsgId).scriptId);
			
			// Runs one command per frame and follows GetNext until the chain ends or END is
			// reached.
			while(true){
				// In mode 1, every step with a non-empty comebackSkip is passed over before it is
				// run.
				while(mode==1 && ssData != null && ssData.comebackSkip != string.Empty){
					ssData = ssData.GetNext();
				}
				if(ssData == null) break;
				// The script's target is resolved to a charId for this stage. Every character
				// command below matches fullchar objects by that id.
				charId = StageCharData.GetCharId(textManageData.stage,ssData.target).charId;
		
				if(ssData.command == "END") break;
				// フルボディを決められた位置に移動させる
				if(ssData.command == "SET"){
					// SET reuses an existing fullchar with this charId, or loads a new
					// FullCharPrefab under charArea, then places it.
					GameObject fullChar = null;
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							fullChar = charObj;
							break;
						}
					}
					if(fullChar == null){
					
						fullChar = UGUITools.LoadAndAddChild(charArea,"FullCharPrefab");
					}
					float charPos = getCharPosition(ssData.pos,ssData.offset);
					fullChar.GetComponent<FullCharactor>().setChar(stage,charId,ssData.target,charPos);
					ChangeFace();					
				}
				
				// フルボディを決められた位置に移動させる
				if(ssData.command == "MOVE"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							ChangeFace();
							float charPos = getCharPosition(ssData.pos,ssData.offset);
							charObj.GetComponent<FullCharactor>().Move(charPos,ssData.time);
						}
					}
				}				
				// フルボディを退場させる
				if(ssData.command == "REMOVE"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId ){
							ChangeFace();
							float charPos = getCharPosition(ssData.pos,ssData.offset);
							charObj.GetComponent<FullCharactor>().Remove(charPos,ssData.time);
						}
					}
				}				

				// フルボディを決められた位置に移動させる( FADE アニメ付)
				if(ssData.command == "FADEIN"){
					GameObject fullChar = null;
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							fullChar = charObj;
							break;
						}
					}
					if(fullChar == null){
					
						fullChar = UGUITools.LoadAndAddChild(charArea,"FullCharPrefab");
					}
					ChangeFace();
					float charPos = getCharPosition(ssData.pos,ssData.offset);
					
					// Alpha is set to 0 before setChar so the character doesn't show at full
					// opacity. The fade is started but not awaited.
					fullChar.GetComponent<Image>().color = new Color(1,1,1,0);
					fullChar.GetComponent<FullCharactor>().setChar(stage,charId,ssData.target,charPos);
					
					
					FadeUIImage fade = fullChar.GetComponent<FadeUIImage>();
					fade.from = 0f;
					fade.to = 1f;
					fade.tweenDuration = ssData.time;
					fade.Fade();
				}				
			
				// フルボディをフェードアウトさせる
				if(ssData.command == "FADEOUT"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							ChangeFace();
							// Forced opaque first so the fade always starts from alpha 1.
							charObj.GetComponent<Image>().color = new Color(1,1,1,1);
							FadeUIImage fade = charObj.GetComponent<FadeUIImage>();
							fade.from = 1f;
							fade.to = 0f;
							fade.tweenDuration = ssData.time;
							fade.Fade();
						}
					}
				}					
				
				// フルボディを揺らす
				if(ssData.command == "SHAKE"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							ChangeFace();
							charObj.GetComponent<FullCharactor>().Shake(ssData.time);
						}
					}
				}				
				
				// スクリーンを揺らす
				if(ssData.command == "SCR_SHAKE"){
					// Shakes the whole controller for time seconds, then puts back the saved
					// position.
					Vector3 pos = gameObject.transform.localPosition;
					iTween.ShakePosition(gameObject,iTween.Hash("x",20f, "y",20f, "time",ssData.time));
					yield return new WaitForSeconds(ssData.time);
					gameObject.transform.localPosition = pos;
				}
				// スクリーンをフェードイン
				if(ssData.command == "SCR_FADEIN"){
					// A pos value of G hides the message area, the characters, the background and
					// the share button before the overlay clears.
					if(ssData.pos == "G") {
						MessageArea.SetActive(false);
						charArea.SetActive(false);
						BGImage.gameObject.SetActive(false);
						shareButton.SetActive(false);
					}
					FadeUIImage fade = frontFade.GetComponent<FadeUIImage>();
					fade.from = 1f;
					fade.to = 0f;
					fade.tweenDuration = ssData.time;
					fade.Fade();
					yield return new WaitForSeconds(ssData.time);
				
					
				}
				// スクリーンをフェードアウト
				if(ssData.command == "SCR_FADEOUT"){
					FadeUIImage fade = frontFade.GetComponent<FadeUIImage>();
					fade.from = 0f;
					fade.to = 1f;
					fade.tweenDuration = ssData.time;
					fade.Fade();
					yield return new WaitForSeconds(ssData.time);
				}

				// フルボディを拡大・縮小させる
				if(ssData.command == "SCALE"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							ChangeFace();
							// pos and offset go through getCharPosition, so an unmatched pos
							// passes only offset as the scale value.
							charObj.GetComponent<FullCharactor>().Scale(getCharPosition(ssData.pos,ssData.offset),ssData.time);
						}
					}
				}				

				if(ssData.command == "ADDPREFAB"){
					// Loads StoryAddIn/ plus pos under UpperAnchor. The prefab needs a
					// StoryPopAddIn component. The params are copied before Show, and the object
					// is named after pos so DELPREFAB can find it by name.
					GameObject obj = UGUITools.LoadAndAddChild(UpperAnchor , "StoryAddIn/"+ssData.pos);
					obj.transform.localPosition = Vector3.zero;
					obj.GetComponent<StoryPopAddIn>().param1 = ssData.param1;
					obj.GetComponent<StoryPopAddIn>().param2 = ssData.param2;
					obj.GetComponent<StoryPopAddIn>().param3 = ssData.param3;
					obj.GetComponent<StoryPopAddIn>().Show();
					obj.name = ssData.pos;
				}
				
				
				// 背後のパーツ
				if(ssData.command == "ADDPREFAB_CENTER"){
					// Same as ADDPREFAB, but under CenterAnchor.
					GameObject obj = UGUITools.LoadAndAddChild(CenterAnchor , "StoryAddIn/"+ssData.pos);
					obj.transform.localPosition = Vector3.zero;
					obj.GetComponent<StoryPopAddIn>().param1 = ssData.param1;
					obj.GetComponent<StoryPopAddIn>().param2 = ssData.param2;
					obj.GetComponent<StoryPopAddIn>().param3 = ssData.param3;
					obj.GetComponent<StoryPopAddIn>().Show();
					obj.name = ssData.pos;
				}
				
				if(ssData.command == "DELPREFAB"){
					// GameObject.Find returns only an active object whose name matches, which
					// ADDPREFAB set to pos.
					GameObject targetObj = GameObject.Find(ssData.pos);
					if(targetObj != null) Destroy(targetObj);
				}
				
				// SE を再生
				if(ssData.command == "SOUND"){
					// A clip that can't be found in Resources is skipped silently.
					AudioClip audio = Resources.Load(ssData.pos, typeof(AudioClip)) as AudioClip;	
					if (audio != null){			
						Debug.Log("************* SOUND ***************");	 			
						AudioSource.PlayClipAtPoint( audio, Camera.main.gameObject.transform.position );
					}
				}

				// BGM をミュート
				if(ssData.command == "BGMMUTE" && mode == 0){
					// BGM commands act only in mode 0.
					BGMManager.instance.Mute();
				}
				
				// BGM を再生
				if(ssData.command == "BGMPLAY" && mode == 0){
					BGMManager.instance.playBGM(ssData.pos);
				}
				
				// BGを変更
				if(ssData.command == "BGIMAGE"){
					SetBGImage(ssData.pos);
				}
				// キャラを左右反転
				if(ssData.command == "MIRROR"){
					GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
					foreach(GameObject charObj in charObjs){
						if(charObj.GetComponent<FullCharactor>().charId == charId){
							ChangeFace();
							Debug.Log(charObj.transform.rotation.y);
							charObj.transform.Rotate(new Vector3(0,180f,0));
						}
					}
				}
				
				// wait コマンド
				if(ssData.command == "WAIT"){
					yield return new WaitForSeconds(ssData.time);
				}
				
				// PAUSE の間は次のスクリプトに進まない
				if(ssData.command != "PAUSE" ){
					ssData = ssData.GetNext();
				}
				yield return null;
			}
		}
	
		ChangeFace();
		GameObject popObj = UGUITools.LoadAndAddChild(msgAnchor , popMsgPrefabName);
		popObj.GetComponent<SPMsgController>().msgTextObj.text = EventTextData.MasterByID(currentMsgId).eventText;
		// An empty text still applies its script. Its balloon is dropped, the id advances and
		// onClick is called again after 0.3 s, so script-only messages run without a tap.
		if(EventTextData.MasterByID(currentMsgId).eventText == string.Empty){
			yield return new WaitForSeconds(0.3f);
			tapFlg = false;
			//次のメッセージを表示するのに必要
			EventTextData next = EventTextData.MasterByID(currentMsgId).GetNext();
			if(next != null){
				currentMsgId = EventTextData.MasterByID(currentMsgId).GetNext().id;
			}else{
				currentMsgId = 99999;
			}
			Destroy(popObj);
			onClick();
			yield break;
		}else{
			SoundEffect.Play("se_text");
		}
		//********************************
		// ホストキャラ以外をグレーにする
		//********************************
		GameObject[] charObjs2 = GameObject.FindGameObjectsWithTag("fullchar");
		foreach(GameObject charObj in charObjs2){
			int cid = -1;
			// A talker of -1 keeps every character bright. Any other negative value leaves cid at
			// -1, so no charId matches and all are dimmed.
			if(EventTextData.MasterByID(currentMsgId).eventTalker >= 0)
				cid = StageCharData.GetCharId(textManageData.stage,EventTextData.MasterByID(currentMsgId).eventTalker).charId;
			if(charObj.GetComponent<FullCharactor>().charId == cid || EventTextData.MasterByID(currentMsgId).eventTalker == -1){
				charObj.GetComponent<Image>().color = new Color(1,1,1,1);
				charObj.transform.SetAsLastSibling();
				Debug.Log("cid:"+cid);
				Debug.Log(charObj.ToString());
				// Waits until the speaker has no iTween component, so the hop doesn't fight a
				// running tween. This holds up the whole coroutine.
				while(true){
					if(charObj.GetComponent<iTween>() == null){
						break;
					}
					yield return null;
				}
				StartCoroutine(charPopup(charObj));
				
			}else{
				// Characters that aren't speaking are dimmed to 60% brightness.
				charObj.GetComponent<Image>().color = new Color(0.6f,0.6f,0.6f,1);
			}
		}
		
		// 吹き出しの色を変更
		string balloonPrefix = "L";
		// speechBalloon values 1 to 4 select the suffixes R, L2, R2 and N. A value of 0 or any
		// other keeps L.
		if(EventTextData.MasterByID(currentMsgId).speechBalloon == 1){
			balloonPrefix = "R";
		}else if(EventTextData.MasterByID(currentMsgId).speechBalloon == 2){
			balloonPrefix = "L2";
		}else if(EventTextData.MasterByID(currentMsgId).speechBalloon == 3){
			balloonPrefix = "R2";
		}else if(EventTextData.MasterByID(currentMsgId).speechBalloon == 4){
			balloonPrefix = "N";
		}
		Color popColor = new Color(1,1,1);
		// Only balloonColor values 0 and 1 tint the balloon; every other value leaves it white.
		switch(EventTextData.MasterByID(currentMsgId).balloonColor){
			case 0:popColor = new Color(0.73333335f, 0.6f, 1.0f);break;
			case 1:popColor = new Color(1.0f, 0.6666667f, 0.8666667f);break;
			case 2:break;			
			case 3:break;			
		}
		
		popObj.GetComponent<SPMsgController>().SetImage("IF_fukidashi_"+ balloonPrefix, popColor ); 
		
		// Waits for LoadHeight so the text rect height below is settled.
		yield return StartCoroutine( popObj.GetComponent<SPMsgController>().LoadHeight());
		//高さを代入して他メッセージを移動
		popObj.transform.localPosition = new Vector3(0, popObj.GetComponent<SPMsgController>().msgTextObj.rectTransform.rect.height + 60, 0);
		i++;
		
        GameObject[] spMsgObjs = GameObject.FindGameObjectsWithTag("sp_msg");
        // Every balloon already tagged sp_msg is grayed and scrolled by the same height plus 60.
        // The new balloon gets the tag after this, so the next message moves it too.
        foreach(GameObject spMsgObj in spMsgObjs){
        	if(spMsgObj != popObj){
        		spMsgObj.GetComponent<SPMsgController>().SetGray();
        	}
        	SPMsgController spMsg = spMsgObj.GetComponent<SPMsgController>();
        	spMsg.scroll(popObj.GetComponent<SPMsgController>().msgTextObj.rectTransform.rect.height + 60);
        }
        popObj.tag = "sp_msg";
		EventTextData next2 = EventTextData.MasterByID(currentMsgId).GetNext();
		if(next2 != null){
			currentMsgId = EventTextData.MasterByID(currentMsgId).GetNext().id;
		}else{
			currentMsgId = 99999;
		}
		yield return new WaitForSeconds(0.3f);
		tapFlg = false;
		yield return null;
	}
	
	//********************
	// Face変更処理
	//*******************
	private void ChangeFace(){
		// faceList is keyed by targetId, not charId, and applies the current message's faces to
		// every matching fullchar.
		if(EventTextData.MasterByID(currentMsgId).faceList != null){
			foreach(int key in EventTextData.MasterByID(currentMsgId).faceList.Keys){
				GameObject[] charObjs = GameObject.FindGameObjectsWithTag("fullchar");
				foreach(GameObject charObj in charObjs){
					if(charObj.GetComponent<FullCharactor>().targetId == key){
						charObj.GetComponent<FullCharactor>().ChangeFace( stage, EventTextData.MasterByID(currentMsgId).faceList[key] );
					}
				}
			}
		}		
	}

	/// <summary>
	/// The character hops up 10, 18, then 25 units and back down over about 0.11 s (five waits of
	/// 0.018 s plus one of 0.02 s). z is set to 0 at each step.
	/// </summary>
	IEnumerator charPopup(GameObject charObj){
			float orgx = charObj.transform.localPosition.x;
			float orgy = charObj.transform.localPosition.y;
			yield return new WaitForSeconds(0.018f);
			charObj.transform.localPosition = new Vector3(orgx,orgy+10f,0);
			yield return new WaitForSeconds(0.018f);
			charObj.transform.localPosition = new Vector3(orgx,orgy+18f,0);
			yield return new WaitForSeconds(0.018f);
			charObj.transform.localPosition = new Vector3(orgx,orgy+25f,0);
			yield return new WaitForSeconds(0.02f);
			charObj.transform.localPosition = new Vector3(orgx,orgy+18f,0);			
			yield return new WaitForSeconds(0.018f);
			charObj.transform.localPosition = new Vector3(orgx,orgy+10f,0);
			yield return new WaitForSeconds(0.018f);
			charObj.transform.localPosition = new Vector3(orgx,orgy,0);
			yield return null;
	}
	
	float getCharPosition(string posStr, float offset){
		// L is -200, LL is -900, R is 200, RR is 900, and C or any other value is 0, with offset
		// added. For example, R with offset 30 gives 230.
		float charPos = 0;
		if(posStr == "L") {
			charPos = -200f;
		}else if(posStr == "LL"){
			charPos = -900f;
		}else if(posStr == "R"){
			charPos = 200f;
		}else if(posStr == "RR"){
			charPos = 900f;
		}else if(posStr == "C"){
			charPos = 0f;
		}
		return charPos + offset;
	}
	
	//************************
	// SKIP ボタン
	//************************
	public void OnSkipButtonClick(){
		// The button is hidden, onComplete is raised with false, and the object is destroyed after
		// destroyDelay.
		skipButton.SetActive(false);
		
		
		onComplete(false);
		Destroy(gameObject,destroyDelay);
	}
	
	//************************
	// 最後のメッセージ表示の際の ENDボタン
	//************************
	public void OnEndButtonClick(){
		onComplete(true);
		// The overlay snaps to black at once, so nothing shows through during the destroy delay.
		frontFade.GetComponent<Image>().color = new Color(0,0,0,1);
		Destroy(gameObject,destroyDelay);
	}
	
	public void OnClickShareButton(){
		// Stage and scrMode are set before SSStart starts the capture.
		Screenshot.instance.stage = stage;
		Screenshot.instance.scrMode = 1;
		Screenshot.instance.SSStart();
	}
}
