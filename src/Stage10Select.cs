/*
 * Add-in for the story popup: Show hides the controller's front fade and tap layers and moves each
 * select object to the end of its parent's children, which draws it on top. JumpStage saves the
 * player's move to a new stage and reloads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage10Select : MonoBehaviour, StoryPopAddIn {
	public GameObject[] selectObjs;
	public string param1 { get; set; }
	public string param2 { get; set; }
	public string param3 { get; set; }
	
	void Start() {
	}

	public void Show() {
		StoryPopupController.instance.frontFade.SetActive (false);
		StoryPopupController.instance.frontTap.SetActive (false);
		foreach (GameObject obj in selectObjs) {
			obj.transform.SetAsLastSibling();
		}
	}

	void Update () {
	}

	public void JumpStage(int stage){
		// stageComp is indexed by stage minus one, and this must run while stage still holds the
		// old value.
		UserData.instance.data.stageComp[UserData.instance.data.stage - 1] = 1;
		Main.instance.SetGotStoryChar();
		UserData.instance.data.currentExp = 0;
		UserData.instance.data.scene = 1;
		// Progress is set to the id of the first text-manage entry for scene 1 of the new stage.
		UserData.instance.data.textManageProgress = TextManageData.GetByStageAndScene (stage, 1) [0].id;
		UserData.instance.data.storyComplete = false;
		UserData.instance.data.stage = stage;
		UserData.Save ();
		// Data is saved and all asset bundles are unloaded before the scene is reloaded.
		AssetBundleController.instance.UnloadAll ();
		Application.LoadLevel ("Main");
	}
}
