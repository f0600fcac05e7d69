/*
 * Replays a completed stage's story when its row is tapped. OnClick loads the stage's text entries
 * and starts PlayStory, which fades the screen, reloads that stage's character bundles and opens a
 * story popup for the current entry. OnComplete then either plays the next entry through
 * CompleteCo or, after the last one, restores the current stage's characters in BackToStageCo.
 * tapDisableFlg blocks new taps while a playback is being set up and is cleared when a popup
 * completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComebackStoryItem : MonoBehaviour {
	public int stage;
	public UnityEngine.UI.Text stageNoLabel;
	public UnityEngine.UI.Text descriptionLabel;

	public bool tapDisableFlg = false;

	TextManageData[] textManage;
	int manageCount = 0;

	// Use this for initialization
	void Start () {
		tapDisableFlg = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick(){
		if(tapDisableFlg){
			return;
		}
		else if(stage == -1){
			return;
		}
		tapDisableFlg = true;
		manageCount = 0;
		textManage = TextManageData.GetByStage(stage);
		StartCoroutine(PlayStory());
	}

	/// <summary>
	/// The half-second wait matches the fade length, so the screen is covered before bundles are
	/// unloaded.
	/// </summary>
	IEnumerator PlayStory () {
		FadeUIImage fade = Main.instance.frontFadeMain.GetComponent<FadeUIImage>();
		Main.instance.frontFadeMain.GetComponent<UnityEngine.UI.Image>().color = new Color(0f,0f,0f,0f);
		
		Main.instance.frontFadeMain.SetActive(true);
		Main.instance.frontFadeMain.transform.SetAsLastSibling();
		fade.Fade(0f,1f,0.5f);
		
		yield return new WaitForSeconds(0.5f);

		foreach(KeyValuePair<int,AssetBundle> pair in Main.instance.fullcharAssetList){
			if(pair.Value != null){
				pair.Value.Unload(true);
			}
		}

		StageCharData[] stageCharArray = StageCharData.GetByStage(stage);
		foreach(StageCharData stageChar in stageCharArray){
			Debug.Log("****** Loading Stage Char charId=" + stageChar.id);
			// Each load runs to completion before the next starts; an error from any of them stops
			// playback before the popup is created.
			yield return StartCoroutine(AssetBundleController.instance.LoadFullcharAssetBundle(stageChar.charId));

			Debug.Log("****** Loaded charId=" + stageChar.id);
		}
		Debug.Log("****** Complete FullChar Image Load");

		if(AssetBundleController.instance.isError) yield break;

		GameObject obj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "StoryPrefab");
		obj.transform.localPosition  = Vector3.zero;

		StoryPopupController story = obj.GetComponent<StoryPopupController>();
		
		story.onComplete += OnComplete;
		
		story.textManageData = textManage[manageCount];
		ComebackStoryController.instance.CBWinBG.SetActive(true);
		
		story.StartTalk(1,stage);
		yield return null;
	}

	void OnComplete(bool stageLastFlg){
		tapDisableFlg = false;
		Main.instance.frontFadeMain.SetActive(false);
		// stageLastFlg from the popup skips any remaining entries.
		if(stageLastFlg){
			StartCoroutine(BackToStageCo());
		}
		else{
			StartCoroutine(CompleteCo());
		}
	}

	IEnumerator  BackToStageCo(){
		foreach(KeyValuePair<int,AssetBundle> pair in Main.instance.fullcharAssetList){
			if(pair.Value != null){
				pair.Value.Unload(true);
			}
		}
		Main.instance.fullcharAssetList = new Dictionary<int, AssetBundle>();

		StageCharData[] stageCharArray = StageCharData.GetByStage(UserData.instance.data.stage);
		foreach(StageCharData stageChar in stageCharArray){
			Debug.Log("****** Loading Stage Char charId=" + stageChar.id);
			yield return StartCoroutine(AssetBundleController.instance.LoadFullcharAssetBundle(stageChar.charId));

			Debug.Log("****** Loaded charId=" + stageChar.id);
		}
		Debug.Log("****** Complete FullChar Image Load");
		ComebackStoryController.instance.CBWinBG.SetActive(false);
	}

	IEnumerator CompleteCo(){
		Debug.Log("manageCount:" + manageCount + "  len" + textManage.Length);
		// Example: with 3 entries, entries 0, 1 and 2 play in turn, and the third completion
		// restores the stage characters.
		if(manageCount < textManage.Length-1){
			while(true){
				// Waits for the previous popup, found by the name Story, to disappear before
				// opening the next one.
				if(GameObject.Find("Story") == null){
					break;
				}
				else{
					yield return null;
				}
			}
			manageCount++;
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(PlayStory());
			
		}
		else{
			StartCoroutine(BackToStageCo());
		}

		yield return null;
	}
}
