/*
 * Detail window for an obtained rare character. Setup fills the title, labels, description,
 * sprite, meet count and rarity stars from rareCharData, so the caller must assign rareCharData
 * first. The arrow buttons step to the next or previous obtained character, wrapping around the
 * master list, and then rerun Setup. The detail button opens a further window for the same ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictRareCharWin : MonoBehaviour
{
	public RareCharData rareCharData;
	
	public Image charImg;
	public Text titleText;
	public Text MeetCountText;
	
	public Text RareLabel;
	public Text SouguuLabel;
	public Text KaiLabel;
	
	public Text CloseButtonText;
	public Image[] RareStars;
	public Text Description;
	
	// Use this for initialization
	void Start ()
	{
	}

	public void Setup()
	{
		titleText.text = rareCharData.name;

		RareLabel.text = TextData.MasterByID(28).text;
		SouguuLabel.text = TextData.MasterByID(29).text;
		KaiLabel.text = TextData.MasterByID(30).text;
		Description.text = rareCharData.text;

		// The sprite source matches the dictionary cell: Resources for ID 1 and the chibi bundle
		// for every other ID.
		if(rareCharData.id>1){
			charImg.sprite = Main.instance.assetBundleChibiChar.LoadAsset<Sprite>("mob_3_"+rareCharData.id+"_0");
		}else{
			charImg.sprite = Resources.Load<Sprite>("mob_3_"+rareCharData.id+"_0");
		}
		
		titleText.text = rareCharData.name;

		// The stored value for this ID is shown directly as the meet count.
		MeetCountText.text = UserData.instance.data.gotRareChar[rareCharData.id-1].ToString();

		
		// The loop assumes five star images. The first rare stars use star2 and the rest use
		// star1, so rare 3 gives three star2 followed by two star1.
		for(int i=0;i<5;i++){
			RareStars[i].sprite = Resources.Load<Sprite>("IF_dictionary_star1");
			if(i<rareCharData.rare){
				RareStars[i].sprite = Resources.Load<Sprite>("IF_dictionary_star2");
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void OnClickRButton()
	{
		Debug.Log("-----------RButon--------");

		SoundEffect.Play("se_Button");

		int id = rareCharData.id;
		while (true) {

			id++;
			
			// Moving past the last master ID wraps to 1. The loop stops at the first ID with a
			// positive count, which is the current character again after a full cycle if no other
			// character is obtained.
			if(id == (RareCharData.Masters.Length+1)){
				id = 1;
			}
			if (UserData.instance.data.gotRareChar [id - 1] > 0) {
				rareCharData = RareCharData.MasterByID (id);
				break;
			}
		}
		Setup ();
	}

	public void OnClickLButton()
	{
		SoundEffect.Play("se_Button");

		int id = rareCharData.id;
		while (true) {
			id--;
			
			// Moving down from ID 1 wraps to the last master ID.
			if (id == 0) {
				id = RareCharData.Masters.Length;
			}
			if (UserData.instance.data.gotRareChar [id - 1] > 0) {
				rareCharData = RareCharData.MasterByID (id);
				break;
			}
		}
		Setup ();
	}

	public void OnClickDetail()
	{
		SoundEffect.Play("se_Button");

		GameObject AruAruWinObj = UGUITools.LoadAndAddChild(Main.instance.uiroot, "AruAruWin");

		AruAruWinController AruAruWinController = AruAruWinObj.GetComponent<AruAruWinController>();
		
		AruAruWinController.Show(rareCharData.id);
	}
	
	public void OnClickClose()
	{
		SoundEffect.Play("se_Cancel");

		// Closing destroys the whole window object.
		Destroy(this.gameObject);
	}
}
