using UnityEngine;

public class ClearBonusWinController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SoundEffect.Play("se_Item");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClickButton(){
		SoundEffect.Play("se_Cancel");
		AssetBundleController.instance.UnloadAll();
		Application.LoadLevel("Main");
	}
}
