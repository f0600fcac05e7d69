/*
 * Debug overlay with buttons that edit saved progress and a bar that shows the frame rate. Update
 * counts frames and, once per accumulated second, publishes lastFps, average, maximum and minimum;
 * OnGUI draws the FPS and average. userData is set only in Start, so the buttons and Update rely
 * on UserData.instance existing by then.
 */
using UnityEngine;
using System;

[Serializable]
public class DebugWindow : MonoBehaviour {
	private int fps = 0;
	private int lastFps = 0;
	private int checksec = 0;
	private int avg = 0;
	private int sum = 0;
	private int max = 0;
	private int min = 0;
	private int score = 0;
	private float lastCheck = 0f;
	private int stage = 1;

	private UserData userData;
	public GameObject menuObj;
	public UnityEngine.UI.Text StageLabel;
	private bool dispFlg;
	public int tutoProgress;
	
	public static DebugWindow instance;
	
	void Awake(){
		instance = this;
	}
	void Start() {
		userData = UserData.instance;
		lastCheck = 0f;
	}

	/// <summary>
	/// Clears saved data, held bundles and the download cache, and calls deleteData on
	/// ParseController.
	/// </summary>
	public void ResetButtonOnClick(){
		UserData.ResetData();
		AssetBundleController.instance.UnloadAll();
		Caching.CleanCache();
		ParseController.instance.deleteData();
	}
	public void MenuOnClick(){
		dispFlg = !dispFlg;
		menuObj.SetActive(dispFlg);
	}
	public void ItemButtonOnClick(){
		userData.data.itemNum ++;
		Main.instance.UpdateExpArea();
	}
	public void upbuttonOnClick(){
		userData.data.currentExp ++;
		Main.instance.UpdateExpArea();
		Main.instance.CheckExp();
	}
	public void StageChange(int val){
		if(val == 0){
			stage ++;
		}
		else{
			stage --;
		}
		StageLabel.text = stage.ToString();
	}

	public void JumpStage(){
		AssetBundleController.instance.UnloadAll();
		userData.data.stage = stage;
		userData.data.scene = 1;
		userData.data.currentExp = 0;
		// Sets progress to the first text entry of scene 1 of the chosen stage; stages above 1
		// also mark the tutorial finished.
		userData.data.textManageProgress = TextManageData.GetByStageAndScene(stage,1)[0].id;
		userData.data.storyComplete = false;
		if(userData.data.stage > 1){
			userData.data.tutoProgress = TutoData.TutoStage.END;
		}
		UserData.Save();
		Application.LoadLevel("Main");
	}
	void Update() {
		fps++;

		lastCheck += Time.deltaTime;
		if(lastCheck >= 1.0f) {
			// Subtracting one second keeps the overshoot, so frames are counted over even
			// one-second windows.
			lastCheck--;
			lastFps = fps;
			fps = 0;
			if (checksec > 0) {
				sum += lastFps;
				checksec++;
				avg = Mathf.RoundToInt((float)sum / (float)checksec);
				max = Mathf.Max(lastFps, max);
				min = Mathf.Min(lastFps, min);
				
				// score captures the sum once, after more than 60 seconds have been measured.
				if (checksec > 60 && score == 0) {
					score = sum;
				}
			} else {
				checksec++;
				avg = lastFps;
				max = lastFps;
				min = lastFps;
			}
		}
		tutoProgress = userData.data.tutoProgress;
	}
	
	void OnGUI() {
		GUI.Box(new Rect(0, 0, Screen.width, 40), string.Empty);
		
		GUI.skin.label.fontSize = Mathf.CeilToInt(Screen.height * 0.02f);
		GUI.skin.button.fontSize = Mathf.CeilToInt(Screen.height * 0.02f);
		GUILayout.BeginArea(new Rect(0, 0, Screen.width, 40));
		GUI.color = new Color(0,0,1);
		GUILayout.Label("FPS: " + lastFps + ", Avg: " + avg);
		GUILayout.EndArea();
	}
}
