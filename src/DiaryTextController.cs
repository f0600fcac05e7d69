/*
 * Shows the diary entry for the user's current stage, with its text and an image picked by the
 * entry's image number. Closing the diary advances the stage and loads the Title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiaryTextController : MonoBehaviour {
	
	public Text diaryText;
	public Image diaryImage;

	// Use this for initialization
	void Start () {
		DiaryTextData.LoadMasters();
		diaryText.text = DiaryTextData.MasterByID(UserData.instance.data.stage).text;
		diaryImage.sprite = Resources.Load<Sprite>("Menhera_IF_Event_0"+DiaryTextData.MasterByID(UserData.instance.data.stage).imageNum);
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void onClickClose()
	{
		// The stage cycles 1 → 2 → 1: below 2 it is incremented, otherwise it is reset to 1.
		if(UserData.instance.data.stage < 2){
			UserData.instance.data.stage++;
		}else{
			UserData.instance.data.stage = 1;
		}
		Application.LoadLevel ("Title");
	}
}
