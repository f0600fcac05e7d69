/*
 * Fills the story-replay list with 13 rows and shows the share of completed stages.
 */
using UnityEngine;

public class ComebackStoryController : MonoBehaviour {
	public static ComebackStoryController instance;
	public GameObject CBWinBG;
	public GameObject content;
	public UnityEngine.UI.Text CompLabel;
	public UnityEngine.UI.Text CompNumText;

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		Setup();
	}

	public void Setup(){
		CompLabel.text = TextData.MasterByID(34).text;
		float yPos = 0f;
		float comp = 0f;

		// Rows step 147 units down. A stage counts as complete when stageComp[i] is 1; otherwise
		// its row is masked and given stage -1 so it ignores taps.
		for(int i=0; i<13; i++){
			GameObject obj = UGUITools.LoadAndAddChild(content,"ComebackRow");
			obj.transform.localPosition = new Vector3(34f,yPos,0f);
			yPos -= 147f;
			ComebackStoryItem item = obj.GetComponent<ComebackStoryItem>();

			if(UserData.instance.data.stageComp[i] == 1){
				item.stageNoLabel.text = TextData.MasterByID(33).text.Replace("##n##",(i+1).ToString());
				item.descriptionLabel.text = StageData.MasterByID(i+1).description;
				item.stage = i+1;
				comp += 1f;
			}
			else{
				item.stageNoLabel.text = "????";
				item.descriptionLabel.text = "???????";
				item.stage = -1;
			}
		}
		// The percentage is truncated: 5 of 13 completed gives 38.46, shown as 38%.
		CompNumText.text = ((int)(comp/13f*100f)).ToString() + "%";
	}

	// Update is called once per frame
	void Update () {
	
	}
}
