/*
 * Builds the dictionary screen. The tab index chooses the item prefab and how many master entries
 * to show, completion percentages come from the user's obtained arrays, and items are laid out
 * three to a row. Setup destroys previously tagged items before rebuilding, which lets ChangeTab
 * call it again after switching tabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class DictController : MonoBehaviour
{
	public GameObject DictContent;
	public Image BGIamge;
	public Text[]	tabsText;

	public Text StoryComp;
	public Text AruaruComp;

	private int tabIndex;
	
	// Use this for initialization
	void Start ()
	{
		Setup();
	}
	
	public void Setup()
	{
		Debug.Log (TextData.MasterByID(31).text);

		GameObjectHelper.DestroyByTag("dictitem");
		
		tabsText[0].text = TextData.MasterByID(31).text;
		tabsText[1].text = TextData.MasterByID (32).text;

		string dictItemName = string.Empty;
		int countMaxInCurrentTab = 0;

		// A tab index other than 0 or 1 leaves the prefab name empty and the count at zero, so
		// only one empty row is created.
		if(tabIndex == 0){
			dictItemName = "DictItemStory";
			countMaxInCurrentTab = StoryCharData.Masters.Length;
		}else if(tabIndex == 1){
			dictItemName = "DictItemAruAru";
			countMaxInCurrentTab = RareCharData.Masters.Length;
		}

		BGIamge.sprite = Resources.Load<Sprite>("IF_dictionary_tab"+tabIndex+"_back");

		int gotStoryCharComp = 0;
		foreach(int id in UserData.instance.data.gotStoryChar){
			if(id > 0){
				gotStoryCharComp ++;
			}
		}
		// Entries above zero are divided by the array length and the result is truncated; for
		// example, 2 of 3 gives 66%.
		StoryComp.text = (int)((float)gotStoryCharComp/(float)(UserData.instance.data.gotStoryChar.Length) * 100) + "%";

		int gotRareCharComp = 0;
		foreach(int id in UserData.instance.data.gotRareChar){
			if(id > 0){
				gotRareCharComp ++;
			}
		}
		AruaruComp.text = (int)((float)gotRareCharComp/(float)(UserData.instance.data.gotRareChar.Length) * 100) + "%";

		int col = 0;
		GameObject row = UGUITools.LoadAndAddChild(DictContent,"DictRow");

		for(int i=0;i<countMaxInCurrentTab;i++){
			// A new row starts after every third item: col runs 0, 1, 2 and then resets.
			if(col > 2){
				col = 0;
				row = UGUITools.LoadAndAddChild(DictContent,"DictRow");
			}
			
			GameObject item = UGUITools.LoadAndAddChild(row,dictItemName);
			if (tabIndex == 0) {
				// Master IDs are 1-based, so loop index 0 maps to ID 1.
				int id = i + 1;
				item.GetComponent<DictItemStory>().storyCharData = StoryCharData.MasterByID(id);

				item.GetComponent<DictItemStory>().Setup(id, "mob_3_" + id);

			} else if (tabIndex == 1) {
				int id = i + 1;
				item.GetComponent<DictItemAruAru>().rareCharData = RareCharData.MasterByID(id);

				item.GetComponent<DictItemAruAru>().Setup(id, "mob_3_" + id);
			}

			// With col at 0, 1 and 2 this gives x = -182, 0 and 182, so the three items sit
			// centred in the row.
			item.transform.localPosition = new Vector3((col-1) * 182,0,0);
			
			col ++;
		}	
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void ChangeTab(int index)
	{
		SoundEffect.Play("se_Button");

		tabIndex = index;
		
		Setup();
	}
}
