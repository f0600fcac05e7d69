/*
 * Downloads asset bundles for backgrounds, sound, chibi characters and full-size characters,
 * stores them on Main.instance, and releases them all in UnloadAll. Each download waits through
 * ResponceCheckForTimeOutWWW, which polls every frame up to a timeout. An error or an unfinished
 * request then counts as failure: downloading is cleared, isError is set and
 * ConnectionFailedProcess runs. That method shows one dialog at a time, guarded by errorMsgFlg,
 * and on confirmation it unloads everything, clears the flags and reloads the Main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetBundleController : MonoBehaviour
{
	public static AssetBundleController instance;

	public AssetBundle LastLoadFullchar;

	public bool downloading = false;
	public bool isError = false;
	public bool errorMsgFlg = false;
	private string OSName = String.Empty;

    void Awake()
    {
        instance = this;
		// Path segment inserted into every bundle URL.
		OSName = "android";
    }

	/// <summary>
	/// Unload(true) also destroys objects loaded from each bundle; the character dictionary is
	/// replaced so stale keys do not survive.
	/// </summary>
	public void UnloadAll(){
		if(Main.instance.assetBundleBG != null){
			Main.instance.assetBundleBG.Unload(true);
		}
		foreach(KeyValuePair<int,AssetBundle> pair in Main.instance.fullcharAssetList){
			if(pair.Value != null){
				pair.Value.Unload(true);
			}
		}
		Main.instance.fullcharAssetList = new Dictionary<int, AssetBundle>();

		if(Main.instance.assetBundleChibiChar != null){
			Main.instance.assetBundleChibiChar.Unload(true);
		}
		if(Main.instance.assetBundleSound != null){
			Main.instance.assetBundleSound.Unload(true);
		}
	}
	public IEnumerator ChibiCharLoad(){
		if(Main.instance.assetBundleChibiChar == null){
			using (WWW www = WWW.LoadFromCacheOrDownload("https://res.gamestudio.example/gkgirl/assets/" + OSName + "/chibichar?" + TimeHelper.TickSec(), 1)){
				yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 10.0f));
				
				// A timed-out request still has isDone false, so it lands here as well.
				if (www.error != null || !www.isDone){
					Debug.Log("error 3");
					downloading = false;
					isError = true;
					ConnectionFailedProcess();
					yield break;
				}
				
				if (www.isDone){
					Main.instance.assetBundleChibiChar =  www.assetBundle;
				}	
			}
		}
		Debug.Log("-------- AssetBundle Download End 3 --------");
	}

	/// <summary>
	/// With direct set, the bundle is kept only in LastLoadFullchar and is not added to
	/// fullcharAssetList under charId.
	/// </summary>
	public IEnumerator LoadFullcharAssetBundle(int charId, bool direct = false){
		Debug.Log("bbbbbbbbbbbbbbbbbbbbbb" + charId);
		downloading = true;
		using (WWW www = WWW.LoadFromCacheOrDownload("https://res.gamestudio.example/gkgirl/assets/" + OSName + "/fullchar_" 
			                                             + charId + "?" +  TimeHelper.TickSec(), 1)){
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 10.0f));	
			if (www.error != null || !www.isDone){
				Debug.Log("full_char_" + charId +" load error ");
				Debug.Log(www.error);
				downloading = false;
				isError = true;
				ConnectionFailedProcess();
				yield break;
			}
			
			if (www.isDone){
				Debug.Log(www.assetBundle.ToString());
				if(!direct){
					Main.instance.fullcharAssetList[charId] = www.assetBundle;
				}
				LastLoadFullchar = www.assetBundle;
				Debug.Log("*********************** loaded" + charId);
			}
		}
		downloading = false;
		yield return null;
	}
	
	/// <summary>
	/// Skips any bundle already held on Main; the sound bundle gets a 20-second timeout instead of
	/// 10.
	/// </summary>
	public IEnumerator Load()
	{
		Debug.Log("-------- AssetBundle Download Start --------");
		downloading = true;
		float startTime = Time.time;

		if(Main.instance.assetBundleBG == null)
		{
			Debug.Log("OSName:" + OSName);
			using (WWW www = WWW.LoadFromCacheOrDownload("https://res.gamestudio.example/gkgirl/assets/" + OSName + "/bgimage?" + TimeHelper.TickSec(), 1)){
				yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 10.0f));

				if (www.error != null || !www.isDone){
					Debug.Log(www.error);
					downloading = false;
					isError = true;
					ConnectionFailedProcess();
					yield break;
				}
				
				if (www.isDone){
					Main.instance.assetBundleBG =  www.assetBundle;
				}	
			}
		}
		Debug.Log("-------- AssetBundle Download End 1 --------");
		if(Main.instance.assetBundleSound == null){
			Debug.Log("OS:" + OSName);
			using (WWW www = WWW.LoadFromCacheOrDownload("https://res.gamestudio.example/gkgirl/assets/" + OSName + "/sound?" + TimeHelper.TickSec(), 1)){
				yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, 20.0f));
				
				if (www.error != null || !www.isDone){
					Debug.Log("error 5");
					downloading = false;
					isError = true;
					ConnectionFailedProcess();
					yield break;
				}
				
				if (www.isDone){
					Main.instance.assetBundleSound =  www.assetBundle;
				}	
			}
		}
		Debug.Log("-------- AssetBundle Download End 5 --------");
		downloading = false;
		yield return null;
	}
	/// <summary>
	/// On timeout the request is left unfinished, so the caller's !isDone check also fails; the
	/// second ConnectionFailedProcess call then returns early because errorMsgFlg is already set.
	/// </summary>
	private IEnumerator ResponceCheckForTimeOutWWW (WWW www, float timeout) {
		float requestTime = Time.time;
		while (false == www.isDone){
			if(Time.time - requestTime < timeout){
				yield return null;
			}
			else{
				Debug.LogWarning("TimeOut");
				ConnectionFailedProcess();
				isError = true;
				break;
			}
		}
		yield return null;
	}
	/// <summary>
	/// Returns at once while a failure dialog is open, so several failing downloads produce a
	/// single dialog.
	/// </summary>
	public void ConnectionFailedProcess(){
		if(errorMsgFlg){
			return ;
		}
		else{
			errorMsgFlg = true;
		}
		DialogManager.Instance.SetLabel("Ok","Cancel","Close");
		DialogManager.Instance.ShowSubmitDialog(TextData.MasterByID(2400).text,(result) => {
			Debug.Log("Connection Failed Msg");
			// Reset before reloading the scene so the next load starts with no bundles held and no
			// error pending.
			UnloadAll();
			isError = false;
			downloading = false;
			errorMsgFlg = false;
			Application.LoadLevel("Main");
		});
	}
}
